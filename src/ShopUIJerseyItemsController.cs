/*
 * Lists every item on sale in the jersey or emblem tab, six per page, sorted by ItemInfo's own
 * ordering and with no priority filtering. Example: 13 items give (13 - 1) / 6 + 1 = 3 pages, and
 * page 3 fills slot 0 with index 12 and hides the remaining slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopUIJerseyItemsController : MonoBehaviour
{
	private const int ITEM_COUNT_PER_PAGE = 6;
	public ShopUIItem[] aShopUIItem;
	public PageUIController pageController;

	private List<ItemInfo> aShopItemInfo = new List<ItemInfo>();
		
	public void InitShopItem(ShopUIController.E_TAB_TYPE_DETAIL _type)
	{
		Debug.Log(string.Format("[ShopUIJerseyItemsController::InitShopItem] _type[{0}]", _type));
		aShopItemInfo.Clear();
		
		foreach(KeyValuePair<int, ItemInfo> kvp in ShopManager.UniqueInstance.m_mItemInfo)
		{
			ItemInfo itemInfo = kvp.Value;
			if (itemInfo.IsSaleItem(_type))
			{
				aShopItemInfo.Add(itemInfo);
			}
		}
		
		aShopItemInfo.Sort();
		
		pageController.InitPage((aShopItemInfo.Count - 1) / ITEM_COUNT_PER_PAGE + 1, true);
	}
	
	void OnClickPageButton(int _nPage)
	{
		ShowItem(_nPage);
	}
	
	void ShowItem(int _nPage)
	{
		for (int i=0; i<aShopUIItem.Length; ++i)
		{
			int nArrayPos = i + (_nPage - 1) * ITEM_COUNT_PER_PAGE;
			if (nArrayPos < aShopItemInfo.Count)
			{
				aShopUIItem[i].gameObject.SetActive(true);
				aShopUIItem[i].InitShopItem(aShopItemInfo[nArrayPos].nItemId);
			}
			else
			{
				aShopUIItem[i].gameObject.SetActive(false);
			}
		}
	}
}
