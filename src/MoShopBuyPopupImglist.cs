/*
 * Buy popup variant with a scrollable description and an extra content list. Player packs fill the
 * player list from the item code, and packages fill the package list from the item id. Each branch
 * hides the other list; other categories leave both lists as they are.
 */
using UnityEngine;

public class MoShopBuyPopupImglist : MoShopBuyPopup
{
	[SerializeField]
	private MoShopUIBuyPopupPlayerPack		goPlayerList;

	[SerializeField]
	private MoShopUIBuyPopupPackage			goPackageList;

	[SerializeField]
	private UIScrollBar						functionScrollbar;	// 기능 설명 스크롤바

	public override void InitItemInfo(int _nItemId)
	{
		// The base call shows the popup and builds the rows, and through the override below it
		// refreshes the item. The item is looked up again afterwards for the list choice.
		base.InitItemInfo(_nItemId);

		ItemInfo pItemInfo	= Singleton<ShopManager>.UniqueInstance.GetItemInfo(_nItemId);
		if (pItemInfo == null)
		{
			F1Logger.Logger.LogWarning("MoShopBuyPopupImglist - ItemInfo is Null");
			return;
		}

		if (pItemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.PLAYER_PACK)
		{
			goPackageList.gameObject.SetActive(false);
			goPlayerList.Initinfo((int)pItemInfo.eItemCode) ;
		}
		else if (pItemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.PACKAGE)
		{
			goPlayerList.gameObject.SetActive(false);
			goPackageList.Initinfo(_nItemId) ;
		}
	}	
	
	/// <summary>
	/// Unlike the base version, this does not move the description by line count.
	/// </summary>
	public override void RefreshItemInfo(int _nItemId)
	{
		nItemId		= _nItemId;

		ItemInfo pItemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nItemId);
		if (pItemInfo != null)
		{
			uiItem.InitShopItem(pItemInfo);
			labelFunction.stringId = pItemInfo.nLongDescStringId;
			// Scrolls the description back to the top for each newly shown variant.
			functionScrollbar.scrollValue	= 0;

			labelExpirationDate.text = string.Format("{0:yyyy/MM/dd} ~ {1:yyyy/MM/dd}", pItemInfo.stUseStartDate, pItemInfo.stUseEndDate);
			popupCost.SetCost( pItemInfo );
		}
	}
}
