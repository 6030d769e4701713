/*
 * Shows the reward for an invite milestone and closes by destroying itself. Set maps the gift type
 * to a shop item ID, a count and a fixed message, then fills the icon, name and count from the
 * shop's item info. It returns false when the type is not handled, the count is zero or no item
 * info exists.
 */
using UnityEngine;

public class InviteEventRewardPopup : MonoBehaviour {
	public UISprite itemSprite;
	public UILabel itemName;
	public UILabel itemCount;
	public UILabel labelInvitedCount;
	public HorizontalLayout itemLayout;
	public VerticalLayout bottomLayout;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void Close()
	{
		GameObject.Destroy(gameObject);
	}

  public bool Set(Constant.GIFT_TYPE giftType, int nRewardItemID, int nRewardCount)
	{
    // Unhandled gift types leave these at zero, and the check below turns that into a false
    // return.
    int nGiftItemID = 0;
    int nRewardCnt = 0;
    // Zero means the item's own name string is used. Only the point branch sets an override.
    int nRewardNameStringId = 0;
		if(giftType == Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM)
		{
      nGiftItemID = nRewardItemID;
      nRewardCnt = nRewardCount;
      labelInvitedCount.text = "You invited 10 friends. Check your gift box.";
		}
		else if(giftType == Constant.GIFT_TYPE.E_GIFT_TYPE_CASH)
		{
			// cash
      nGiftItemID = (int)ShopManager.eCash.eCash_Ruby;
      nRewardCnt = nRewardCount;
      nRewardNameStringId = 0;
      labelInvitedCount.text = "You invited 30 friends. Check your gift box.";
		}
		else if (giftType == Constant.GIFT_TYPE.E_GIFT_TYPE_POINT)
		{
			// pointtype
      nGiftItemID = (int)ShopManager.eCash.eCash_Coin;
      nRewardCnt = nRewardCount;
      nRewardNameStringId = 200013;
      labelInvitedCount.text = "You invited 20 friends. Check your gift box.";
    }

    if (nGiftItemID == 0 || nRewardCnt == 0)
    {
      return false;
    }

		ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nGiftItemID);
		if(itemInfo == null)
			return false;

    // For a point reward the name becomes string 200013 instead of the coin item's own name
    // string.
    itemName.stringId = nRewardNameStringId == 0 ? itemInfo.nNameStringId : nRewardNameStringId;
		itemSprite.spriteName = itemInfo.sIconFileName;
		// The count has no digit grouping, so 1500 shows as x1500.
		itemCount.text = "x" + nRewardCnt.ToString();
		itemLayout.repositionNow = true;
		bottomLayout.repositionNow = true;

		return true;
	}

}
