/*
 * Builds up to object_checkBox.Length quantity options for the buy popup. A limited item gets only
 * itself. Any other item gets every non-limited shop item with the same category, item code and
 * priority, itself included. Each visible box shows a count, a cost and a cost-type sprite, and
 * the first box starts checked. OnActivate refreshes the popup with the option at each checked
 * box's index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopUIBuyPopupCheckBox : MonoBehaviour 
{
    public ShopUIBuyPopup uiBuyPopup;       //공통 BuyPopup

    public GameObject[] object_checkBox;    //CheckBox갯수(3개)
    public UILabel[] label_count;           //가격정책에 따른 수량
    public UISprite[] sprite_costType;      //가격정책에 따른 재화type
    public UILabel[] label_cost;            //가격정책에 따른 재화표시
    /// <summary>
    /// Entry i belongs to checkbox i; OnActivate relies on this to map a checked box to an item id.
    /// </summary>
    private List<ItemInfo> aItemInfo = new List<ItemInfo>();//원본 item리스트

    public void SetCheckBox(int _nItemId)
    {
        // Cleared first, so an unknown item id leaves an empty list and every box is hidden.
        aItemInfo.Clear();

        ItemInfo kInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(_nItemId);
        if (kInfo != null)
        {
            if (kInfo.IsLimitedItem() == true)
            {
                aItemInfo.Add(kInfo);
            }
            else
            {
                // List order is the iteration order of m_mItemInfo, so the original item is not
                // necessarily first.
                foreach (KeyValuePair<int, ItemInfo> KeyVal in Singleton<ShopManager>.UniqueInstance.m_mItemInfo)
                {
                    ItemInfo kSubInfo = KeyVal.Value;
                    if (kSubInfo.IsLimitedItem() == false &&
                        kSubInfo.eCategoryType == kInfo.eCategoryType &&
                        kSubInfo.eItemCode == kInfo.eItemCode &&
                        kSubInfo.nPriority == kInfo.nPriority)
                    {
                        aItemInfo.Add(kSubInfo);
                    }
                }
            }
        }

        // Matches beyond the number of boxes are not shown, and boxes beyond the number of matches
        // are hidden.
        for (int i = 0; i < object_checkBox.Length; ++i)
        {
            if (i < aItemInfo.Count)
            {
                object_checkBox[i].SetActive(true);
                label_count[i].text = aItemInfo[i].nCount.ToString("N0");
                label_cost[i].text = aItemInfo[i].GetCostLabel(false, true);
                sprite_costType[i].spriteName = aItemInfo[i].GetCostTypeSpriteName();
                sprite_costType[i].MakePixelPerfect();
            }
            else
            {
                object_checkBox[i].SetActive(false);
            }            
        }

        //첫째 버튼으로 초기화
        object_checkBox[0].gameObject.GetComponentInChildren<UICheckbox>().isChecked = true;
    }

    /// <summary>
    /// Only a true activation does anything. Every checked box triggers its own refresh, so if
    /// several are checked, the last one wins.
    /// </summary>
    void OnActivate(bool isActive)
    {
        if (isActive == true)
        {
            for (int i = 0; i < object_checkBox.Length; ++i)
            {
                UICheckbox kBox = object_checkBox[i].gameObject.GetComponentInChildren<UICheckbox>();
                if (kBox != null && kBox.isChecked == true)
                {
                    //Refresh
                    uiBuyPopup.RefreshItemInfo(aItemInfo[i].nItemId);
                }
            }
        }
    }
}
