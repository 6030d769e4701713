/*
 * Fills a slot-extension display, embedded as a serialized field. It shows the team's current and
 * next reserve slot counts and the shop cost of the item with id itemId.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MoExtendSlotUi
{
    public const int itemId = 100001;
    [SerializeField] private UISprite costType;
    [SerializeField] private UILabel costValue;

	[SerializeField] private UILabel nowSlot;
	[SerializeField] private UILabel afterSlot;

	/// <summary>
	/// Each label or sprite is optional and is skipped when unassigned, and a missing team or shop
	/// item leaves its part unchanged. Numbers use "N0", so 1234 shows as 1,234 under an English
	/// culture.
	/// </summary>
	public void Refresh()
    {
		// TeamInfo
		var teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		if (teamInfo != null)
		{
			if (nowSlot != null)
			{
				nowSlot.text = teamInfo.GetCurReserveSlotCount().ToString("N0");
			}
			if (afterSlot != null)
			{
				afterSlot.text = teamInfo.GetNextReserveSlotCount().ToString("N0");
			}
		}

        // Shop
		var itemInfo = GetItemInfo();
        if (itemInfo != null)
        {
            if (costType != null)
            {
                costType.spriteName = itemInfo.GetCostTypeSpriteName();
                costType.MakePixelPerfect();
            }
            if (costValue != null)
            {
                costValue.text = itemInfo.GetCost().ToString("N0");
            }
        }
    }

	public static ItemInfo GetItemInfo()
	{
		return Singleton<ShopManager>.UniqueInstance.GetItemInfo(itemId);
    }
}
