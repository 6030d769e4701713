/*
 * Shows the predicted recycle result: a role and a quality range, such as "3~7" for beginQuality 3
 * and endQuality 7.
 */
using UnityEngine;

public class MoRecycleOutputSlot : TradeRecycle_PlayerOutputSlotBase
{
	[SerializeField]
	MoPreferedRole preferPosition;
	[SerializeField]
	UILabel recycleQuality;

	public override void SetEmpty()
	{
		// Only the two widgets are hidden; nothing stored is cleared.
		preferPosition.gameObject.SetActive(false);
		recycleQuality.gameObject.SetActive(false);
	}

	/// <summary>
	/// Position.END means an unknown position; the role widget shows it with the "?" look.
	/// </summary>
	public override void SetPlayerInfo(Position position, int beginQuality, int endQuality)
	{
		if (position != Position.END)
		{
			preferPosition.gameObject.SetActive(true);
			preferPosition.SetPosition(position);
		}
		else
		{
			preferPosition.gameObject.SetActive(true);
			preferPosition.label.text = "?";
			preferPosition.background.spriteName = "pre_position_recycle";
		}

		recycleQuality.gameObject.SetActive(true);
		recycleQuality.text = string.Format("{0}~{1}", beginQuality, endQuality);
	}
}
