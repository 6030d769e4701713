/*
 * Fills one reward slot on the result screen from an item ID and a quantity. It shows either the
 * item icon with an "x N" label, for example "x 3", or the empty-slot sprite.
 */
using UnityEngine;

public class MatchResultItem : MonoBehaviour
{
	public UISprite spriteItem;

	public UISprite spriteNoItem;

	public UILabel labelItemName;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetRewardItemInfo(int _nItemID, int _nQuantity)
	{
		// A zero in either argument means no reward, so the slot shows the placeholder.
		if (_nItemID == 0 || _nQuantity == 0)
		{
			this.labelItemName.text = string.Empty;
			this.spriteItem.gameObject.SetActive(false);
			this.spriteNoItem.gameObject.SetActive(true);
		}
		else
		{
			ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(_nItemID);
			if (itemInfo == null)
			{
				// Returns without touching the sprites, so the slot keeps whatever it showed
				// before.
				F1Logger.Logger.LogWarning("MatchResultItem Item is Null!");
				return;
			}
			this.spriteItem.spriteName = itemInfo.sIconFileName;
			this.labelItemName.text = Util.GetCombineString(new string[]
			{
				"x ",
				_nQuantity.ToString()
			});
			this.spriteItem.gameObject.SetActive(true);
			this.spriteNoItem.gameObject.SetActive(false);
		}
	}
}
