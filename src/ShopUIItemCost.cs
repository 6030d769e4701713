/*
 * Shows an item's price and currency icon, plus a discount arrow and percent badge when ItemInfo
 * reports a discount. With a discount, the gray left label holds the list price nPrice and the
 * right label holds GetCost(). Without one, the left label shows nPrice in white and the right
 * label is blank. Example: an nDiscountPercentage of 20 shows "20%".
 */
using UnityEngine;

public class ShopUIItemCost : MonoBehaviour
{
	public UISprite				sprite_costType;
	public UILabel				label_cost_left;
	public UILabel				label_cost_right;
	public GameObject			object_discountArrow;
	public GameObject			object_discount;
	public UILabel				label_discount;
	
	public void SetItemCost(int _nItemId)
	{
		ItemInfo itemInfo = ShopManager.UniqueInstance.GetItemInfo(_nItemId);
		if (itemInfo != null)
		{
			sprite_costType.spriteName = itemInfo.GetCostTypeSpriteName();
			sprite_costType.MakePixelPerfect();

			if (itemInfo.IsDiscountItem())
			{
				label_cost_left.text = Util.GetCostLabelString(itemInfo.nPrice);
				label_cost_left.color = FontManager.FontColor.mediumGray;

				label_cost_right.text = Util.GetCostLabelString(itemInfo.GetCost());
				
				object_discountArrow.SetActive(true);
			}
			else
			{
				label_cost_left.text = Util.GetCostLabelString(itemInfo.nPrice);
				label_cost_left.color = FontManager.FontColor.white;
				label_cost_right.text = string.Empty;
				
				object_discountArrow.SetActive(false);
			}
			
			if (itemInfo.IsDiscountItem())
			{
				object_discount.SetActive(true);
				label_discount.text = string.Format("{0}%", itemInfo.nDiscountPercentage);
			}
			else
			{
				object_discount.SetActive(false);
			}
		}
	}
}
