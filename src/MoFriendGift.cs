/*
 * Shows one selectable gift choice in the gift popup: Start fills in the name and icon from itemId
 * and hides the selection highlight, and MoFriendGiftPopup calls SetState to turn the highlight on
 * or off.
 */
using UnityEngine;

public class MoFriendGift : MonoBehaviour 
{
    public int itemId;
    public UITexture textureItem;
    public UISprite bgSelected;
    public UILabel labelItemName;

    void Start()
    {
        bgSelected.gameObject.SetActive(false);

        // This one item id takes the FP gift path: its name comes from GiftData and its icon is
        // built from a fixed id instead of itemId. All other ids take their name string id from
        // ShopManager.
        if(itemId == 130001)
        {
            labelItemName.text = GiftData.GetGiftName(Constant.GIFT_TYPE.E_GIFT_TYPE_FP, itemId);
            MoItemUi.Build(textureItem, -3000);
        }
        else
        {
            labelItemName.stringId = Singleton<ShopManager>.UniqueInstance.GetItemInfo(itemId).nNameStringId;
            MoItemUi.Build(textureItem, itemId);
        }
    }

    public void SetState(bool bSelected)
    {
        bgSelected.gameObject.SetActive(bSelected);
    }
}
