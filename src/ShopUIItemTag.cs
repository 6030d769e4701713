/*
 * Shows an item's tag sprite and text when ItemInfo.GetTagInfo supplies one, and hides the tag for
 * untagged or unknown items.
 */
using UnityEngine;

public class ShopUIItemTag : MonoBehaviour
{
	public UISprite			sprite_tag;
	public UILabel			label_tag;
	
	public void SetTagInfo(int _nItemId)
	{
		ItemInfo itemInfo = ShopManager.UniqueInstance.GetItemInfo(_nItemId);
		if (itemInfo != null)
		{
			string tagSpriteName = string.Empty;
			int tagStringId = 0;
			if (itemInfo.GetTagInfo(ref tagSpriteName, ref tagStringId))
			{				
				this.gameObject.SetActive(true);
				
				sprite_tag.spriteName = tagSpriteName;
				label_tag.stringId = tagStringId;
			}
			else
			{
				this.gameObject.SetActive(false);
			}
		}
		else
		{
				this.gameObject.SetActive(false);
		}
	}
}
