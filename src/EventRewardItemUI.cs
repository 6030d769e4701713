/*
 * Shows one reward in a slot. For the four currency gift types it swaps the item ID for the shop's
 * currency ID, then fills the name label, the item widget id and the count label, and re-lays out
 * the slot. The bool argument only decides whether the count gets an "x" prefix.
 */
using UnityEngine;

public class EventRewardItemUI : MonoBehaviour
{
  const int nWinningCoinID = 110100;

  public UISprite itemSprite;
  public MoItemUi itemUi;
  public UILabel labelCount;
  public UILabel labelItemName;
  public HorizontalLayout itemLayout;

  public void Set(Constant.GIFT_TYPE eType, int nItemID, int nCnt, bool fUseX)
  {
    // Gift types other than these four keep the ID that was passed in, so an item reward looks up
    // its own shop entry.
    switch (eType)
    {
      case Constant.GIFT_TYPE.E_GIFT_TYPE_CASH:
        {
          nItemID = (int)ShopManager.eCash.eCash_Ruby;
          break;
        }
      case Constant.GIFT_TYPE.E_GIFT_TYPE_POINT:
        {
          nItemID = (int)ShopManager.eCash.eCash_Coin;
          break;
        }
      case Constant.GIFT_TYPE.E_GIFT_TYPE_FP:
        {
          nItemID = (int)ShopManager.eCash.eCash_FP;
          break;
        }
      case Constant.GIFT_TYPE.E_GIFT_TYPE_ENERGY:
        {
          nItemID = (int)ShopManager.eCash.eCash_Energy;
          break;
        }
    }

    labelItemName.text = GiftData.GetGiftName(eType, nItemID);

    ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nItemID);
    if(itemInfo == null)
    {
      F1Logger.Logger.Log(string.Format("ItemInfo Null, ItemId {0}", nItemID));
    }

    // The item widget is left inactive here; only its id is set.
    itemUi.gameObject.SetActive(false);
    itemUi.id = nItemID;
    // Only the item whose ID equals nWinningCoinID gets its texture scaled to 200 by 200. Other
    // items keep whatever scale the texture already has.
    if(itemInfo != null && itemInfo.nItemId == nWinningCoinID)
    {
      itemUi.uiTexture.cachedTransform.localScale = new Vector3(200f, 200f, 1f);
    }
    // N0 groups digits and drops decimals. With fUseX true, 12345 shows as x12,345 under a culture
    // that uses commas.
    labelCount.text = fUseX ? "x" + nCnt.ToString("N0") : nCnt.ToString("N0");

    if (itemLayout != null)
      itemLayout.Reposition();
  }
}
