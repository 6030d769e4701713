/*
 * Builds a list of item ids on sale in the home tab that match eSaleType (hot or new). Each time
 * the object is enabled, it shuffles that list and fills the tiles in the new order.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoShopHomeItemUI : MonoBehaviour
{
	public MoShopItem[]					aShopUIItem;
	public ItemInfo.E_SALE_TYPE			eSaleType		= ItemInfo.E_SALE_TYPE.HOT;
	/// <summary>
	/// Shuffled in place, so the order carries over from one enable to the next.
	/// </summary>
	private List<int>					aItemId			= new List<int>();

	void Awake()
	{
		MakeHomeItemList();
	}

	void MakeHomeItemList()
	{
		aItemId.Clear();

		foreach (var data in Singleton<ShopManager>.UniqueInstance.m_mItemInfo)
		{
			ItemInfo pInfo = data.Value;
			if (pInfo.IsSaleItem( ShopUIController.E_TAB_TYPE_DETAIL.HOME ))
			{
				if ((eSaleType == ItemInfo.E_SALE_TYPE.HOT && pInfo.IsHotItem()) || (eSaleType == ItemInfo.E_SALE_TYPE.NEW && pInfo.IsNewItem()))
				{
					aItemId.Add(pInfo.nItemId);
				}
			}
		}
	}

	public void RefreshUI()
	{
		MakeHomeItemList();
		// Unity does not call OnEnable again on an object that is already active, so it is called
		// by hand to show the rebuilt list.
		if( NGUITools.GetActive(gameObject) )
			OnEnable();
	}
	
	void OnEnable()
	{
		Debug.Log(string.Format("[ShopUIHomeHotItemController::OnEnable] aItemId.Count[{0}]", aItemId.Count));
		// Ten random swaps mix the order; an empty list skips the shuffle.
		for (int i = 0; i < 10 && aItemId.Count > 0; ++i)
		{
			int i1 = NGUITools.RandomRange(0, aItemId.Count - 1);
			int i2 = NGUITools.RandomRange(0, aItemId.Count - 1);

			int i3 = aItemId[i1];
			aItemId[i1] = aItemId[i2];
			aItemId[i2] = i3;
		}

		// Fills as many tiles as there are item IDs.
		for (int i = 0; i < aShopUIItem.Length && i < aItemId.Count; ++i)
		{
			Debug.Log("------ " + aItemId[i]);
			// Tiles past the item count keep whatever they showed before.
			aShopUIItem[i].InitShopItem(aItemId[i]);
		}
	}
}
