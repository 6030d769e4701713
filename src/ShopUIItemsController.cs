/*
 * Lists the items on sale in a given tab for the items panel, nine per page. InitShopItem collects
 * and sorts the items and sets the page count; a page number then arrives in OnClickPageButton,
 * which fills the slots for that page.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopUIItemsController : MonoBehaviour
{
	private const int ITEM_COUNT_PER_PAGE = 9;
	public ShopUIItem[] aShopUIItem;
	public PageUIController pageController;
	List<int> aPriority = new List<int>();
	List<ItemInfo> aShopItemInfo = new List<ItemInfo>();
		
	public void InitShopItem(ShopUIController.E_TAB_TYPE_DETAIL _type)
	{
		Debug.Log(string.Format("[ShopUIItemsController::InitShopItem] _type[{0}]", _type));
		aPriority.Clear();
		aShopItemInfo.Clear();
		
		foreach(KeyValuePair<int, ItemInfo> kvp in ShopManager.UniqueInstance.m_mItemInfo)
		{
			ItemInfo itemInfo = kvp.Value;
			if (itemInfo.IsSaleItem(_type))
			{
				if (itemInfo.IsLimitedItem())
				{
					aShopItemInfo.Add(itemInfo);
				}
				else
				{
					// Limited items are always listed. Among the rest, only the first item met for
					// each nPriority value is kept, so items that share a priority show once.
					if (aPriority.Contains(itemInfo.nPriority) == false)
					{
						aPriority.Add(itemInfo.nPriority);
						aShopItemInfo.Add(itemInfo);
					}
				}
			}
		}
		
		aShopItemInfo.Sort();
		
		// Pages = (count - 1) / 9 + 1 with integer division: 0 or 9 items give 1 page, and 10
		// items give 2.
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
			// Pages start at 1, so on page 2 slot 0 shows index 9; slots past the end of the list
			// are hidden.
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
