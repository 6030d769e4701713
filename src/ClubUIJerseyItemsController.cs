/*
 * Fills the three shop slots of the club popup with sale items for the jersey or emblem tab, and
 * opens buy and info popups for a slot. InitShopItem sets the background, looks up the user's
 * owned-item FreeData, and collects every sale item for the tab from ShopManager. It sorts them
 * and passes them to ShowItem, which places items the user does not own first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class ClubUIJerseyItemsController : MonoBehaviour
{

    /// <summary>
    /// The number of aShopUIItem entries that ShowItem fills.
    /// </summary>
    const int ITEM_COUNT_MAX = 3;
	
    public ShopUIItem[] aShopUIItem;

	public ShopUIJerseyInfoPopup jerseyInfoPopup;

	public UISprite spriteCenterBG;

    /// <summary>
    /// Kept between calls, so when the lookup returns null the FreeData from an earlier call stays
    /// in use.
    /// </summary>
    private FreeData nowFreeData;

    private List<ItemInfo> aShopItemInfo = new List<ItemInfo>();

    public void InitPopup(Constant.CLUBPOPUP ePopupType)
    {
        switch (ePopupType)
        {
            case Constant.CLUBPOPUP.CLUB_EMBLEM:
                // The emblem and home popups use the same background sprite.
                spriteCenterBG.spriteName = "Home Jersey_bg";
                break;
            case Constant.CLUBPOPUP.CLUB_HOME:
                spriteCenterBG.spriteName = "Home Jersey_bg";
                break;
            case Constant.CLUBPOPUP.CLUB_AWAY:
                spriteCenterBG.spriteName = "away Jersey_bg";
                break;
        }
    }

	public void		InitShopItem(ShopUIController.E_TAB_TYPE_DETAIL _type, Constant.CLUBPOPUP ePopup)
	{
        Debug.Log(string.Format("[ShopUIJerseyItemsController::InitShopItem] _type[{0}]", _type));
        InitPopup(ePopup);
		// Stays NONE when the tab is neither jersey nor emblem.
		FreeData.E_ID _freeDataEID = FreeData.E_ID.NONE;

		if(_type == ShopUIController.E_TAB_TYPE_DETAIL.JERSEY)
		{
			_freeDataEID = FreeData.E_ID.JERSEY_INVENTORY;
		}
		else if(_type == ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM)
		{
			_freeDataEID = FreeData.E_ID.EMBLEM_INVENTORY;
		}

        FreeData ItemFreeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(_freeDataEID);
        if (ItemFreeData != null)
        {
            nowFreeData = ItemFreeData;
        }

        aShopItemInfo.Clear();
        foreach (KeyValuePair<int, ItemInfo> pair in Singleton<ShopManager>.UniqueInstance.m_mItemInfo)
        {
            ItemInfo itemInfo = pair.Value;
            if (itemInfo.IsSaleItem(_type))
            {
                aShopItemInfo.Add(itemInfo);

            }
        }

        // Sorts using ItemInfo's default comparison.
        aShopItemInfo.Sort();

        OnClickPageButton();
	}

    void OnClickPageButton()
    {
        ShowItem();
    }

    void ShowItem()
    {
        int itemit = 0;
        int counter = 0;
        // Without owned-item data, up to the first three sale items are shown.
        if (nowFreeData == null)
        {
            for (int i = 0; i < ITEM_COUNT_MAX && i < aShopItemInfo.Count; ++i)
            {
                aShopUIItem[counter].gameObject.SetActive(true);
                aShopUIItem[counter].InitShopItem(aShopItemInfo[itemit].nItemId);
                ++counter; ++itemit;
            }
        }
        else
        {
            // The owned jersey or emblem ids come from the FreeData string argument, parsed into
            // integers.
            List<int> FreeDataMyJerseyEmblem = nowFreeData.GetStrArgToIntArray();

            // itemit advances once on every pass, owned or not, so it always equals i.
            for (int i = 0; i < aShopItemInfo.Count; ++i)
            {
                if (counter >= ITEM_COUNT_MAX)
                {
                    break;
                }

                bool bIsOwned = false;

                for (int j = 0; j < FreeDataMyJerseyEmblem.Count; ++j)
                {
                    // Items are matched by nJerseyEmblemId, not by nItemId.
                    if (aShopItemInfo[itemit].nJerseyEmblemId == FreeDataMyJerseyEmblem[j])
                    {
                        ++itemit;
                        bIsOwned = true;
                        break;
                    }
                }

                if (bIsOwned)
                    continue;

                aShopUIItem[counter].gameObject.SetActive(true);
                aShopUIItem[counter].InitShopItem(aShopItemInfo[itemit].nItemId);
                ++counter; ++itemit;
            }

            // For example, five sorted items with indexes 0 and 2 owned fill the slots with items
            // 1, 3 and 4. If only one unowned item was found, counter is 1 and the loop below
            // fills slots 1 and 2 from indexes 1 and 2, whether or not those items are owned.
            if (counter < ITEM_COUNT_MAX)
            {

                for (int i = counter; i < (aShopItemInfo.Count) && counter < ITEM_COUNT_MAX; ++i)
                {
                    aShopUIItem[counter].gameObject.SetActive(true);
                    aShopUIItem[counter].InitShopItem(aShopItemInfo[i].nItemId);
                    ++counter;
                }
            }
        }
    }


    public void OpenBuyPopup(int _nItemId)
    {        
        // A new buy popup is created on every call.
        GameObject obj = Instantiate(Resources.Load("Prefabs/ShopUIBuyPopup")) as GameObject;
        obj.GetComponent<ShopUIBuyPopup>().InitItemInfo(_nItemId);
    }

    public void OpenInfoPopup(int _nItemId)
    {
        // The info popup is one existing instance, reused and initialized again for each item.
        jerseyInfoPopup.gameObject.SetActive(true);
        jerseyInfoPopup.InitItemInfo(_nItemId);
    }
}
