/*
 * Fills a fixed set of home-tab slots, in shuffled order, with items on sale in the HOME tab that
 * are hot, or new when eSaleType is NEW. Awake and MakeHomeItemList build the id list the same way
 * from ShopManager's item table. OnEnable shuffles the list and fills the slots, and RefreshUI
 * rebuilds the list and, if the object is active, refills the slots at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopUIHomeHotItemController : MonoBehaviour
{
	public ShopUIItem[] aShopUIItem;
	public ItemInfo.E_SALE_TYPE eSaleType = ItemInfo.E_SALE_TYPE.HOT;
	private List<int> aItemId = new List<int>();
	
	void Awake()
	{
		foreach (KeyValuePair<int, ItemInfo> kvp in ShopManager.UniqueInstance.m_mItemInfo)
		{
			ItemInfo itemInfo = kvp.Value;
			if (itemInfo.IsSaleItem(ShopUIController.E_TAB_TYPE_DETAIL.HOME))
			{
				if ((eSaleType == ItemInfo.E_SALE_TYPE.HOT && itemInfo.IsHotItem())
					|| (eSaleType == ItemInfo.E_SALE_TYPE.NEW && itemInfo.IsNewItem()))
				{
					aItemId.Add(itemInfo.nItemId);
				}
			}
		}
	}
	
	public void RefreshUI()
	{
		MakeHomeItemList();
		if (NGUITools.GetActive(gameObject))
			OnEnable();
	}
	
	private void MakeHomeItemList()
	{
		aItemId.Clear();

		foreach (KeyValuePair<int, ItemInfo> kvp in ShopManager.UniqueInstance.m_mItemInfo)
		{
			ItemInfo itemInfo = kvp.Value;
			if (itemInfo.IsSaleItem(ShopUIController.E_TAB_TYPE_DETAIL.HOME))
			{
				if ((eSaleType == ItemInfo.E_SALE_TYPE.HOT && itemInfo.IsHotItem())
					|| (eSaleType == ItemInfo.E_SALE_TYPE.NEW && itemInfo.IsNewItem()))
				{
					aItemId.Add(itemInfo.nItemId);
				}
			}
		}
	}

	void OnEnable()
	{
		Debug.Log(string.Format("[ShopUIHomeHotItemController::OnEnable] aItemId.Count[{0}]", aItemId.Count));
		// Ten random pair swaps give a shuffled order; swapping an index with itself leaves the
		// list unchanged, and an empty list skips the loop.
		for (int i=0; i<10 && aItemId.Count > 0; ++i)
		{
			int nFisrt = NGUITools.RandomRange(0, aItemId.Count - 1);
			int nSecond = NGUITools.RandomRange(0, aItemId.Count - 1);
			
			int nTemp = aItemId[nFisrt];
			aItemId[nFisrt] = aItemId[nSecond];
			aItemId[nSecond] = nTemp;
		}
		
		// Fills as many slots as there are matching items; any extra slots are left as they are.
		for (int i=0; i<aShopUIItem.Length && i<aItemId.Count; ++i)
		{
			aShopUIItem[i].InitShopItem(aItemId[i]);
		}
	}
}
