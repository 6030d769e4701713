/*
 * Shows an item's price in one of two mutually exclusive layouts. Discounted items show the
 * original cost, the discount, the final cost and the percentage, with every cost-type sprite set.
 * Other items show a single cost and sprite.
 */
using UnityEngine;

public class ShopUIBuyPopupCost : MonoBehaviour 
{
    public GameObject object_cost;
    public UISprite sprite_costType;
    public UILabel label_cost;    

    public GameObject object_cost_discount;
    public UISprite[] sprite_discount_costType;
    public UILabel label_discount_cost;                 //현재 htm 
    public UILabel label_discount_discount;             //할인금액
    public UILabel label_discount_totalCost;            //할인 적용 후 htm
    public UILabel label_discount_percentage;

    public void SetCost(ItemInfo _itemInfo)
    {
        if (_itemInfo.IsDiscountItem() == true)
        {
            object_cost.SetActive(false);
            object_cost_discount.SetActive(true);

            for (int i = 0; i < sprite_discount_costType.Length; ++i)
            {
                sprite_discount_costType[i].spriteName = _itemInfo.GetCostTypeSpriteName();
                sprite_discount_costType[i].MakePixelPerfect();
            }

            // The second argument is false here and true for the total, which is the same call the
            // non-discounted layout uses for its single cost.
            label_discount_cost.text = _itemInfo.GetCostLabel(false, false);
            label_discount_discount.text = _itemInfo.GetDiscountCostLabel();
            label_discount_totalCost.text = _itemInfo.GetCostLabel(false, true);
            // A discount percentage of 20 shows "20%".
            label_discount_percentage.text = string.Format("{0}%", _itemInfo.nDiscountPercentage);
        }
        else
        {
            object_cost.SetActive(true);
            object_cost_discount.SetActive(false);
            sprite_costType.spriteName = _itemInfo.GetCostTypeSpriteName();
            sprite_costType.MakePixelPerfect();
            label_cost.text = _itemInfo.GetCostLabel(false, true);
        }
    }
}
