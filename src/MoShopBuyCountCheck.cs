/*
 * One quantity option row in the buy popup. Set shows the variant's count, cost and currency
 * sprite and remembers the popup. Set must run before the row is activated, because OnActivate
 * calls back into that popup.
 */
using UnityEngine;

public class MoShopBuyCountCheck : MonoBehaviour
{
	public UICheckbox		checkBox;
	public UILabel			labelCount;
	public UILabel			labelPrice;
	public UISprite			spriteType;

	private MoShopBuyPopup	popup;
	private int 			nItemId;

	public void Set(ItemInfo itemInfo, MoShopBuyPopup _popup)
	{
		popup		= _popup;
		nItemId		= itemInfo.nItemId;

		labelCount.text		= itemInfo.nCount.ToString("N0");
		labelPrice.text		= itemInfo.GetCost().ToString("N0");

		spriteType.spriteName	= itemInfo.GetCostTypeSpriteName();
		spriteType.MakePixelPerfect();
	}

	private void OnActivate(bool isActive)
	{
		// Deactivation is ignored, so only the newly selected row refreshes the popup.
		if (!isActive)
			return;

		popup.RefreshItemInfo(nItemId);
	}
}
