/*
 * Passes the player straight to the serialized attribute setter; correctionPos is not used here.
 */
using UnityEngine;

public class TooltipResetAttributePoint : MonoBehaviour
{
	[SerializeField] PlayerAttributeSetter attributeSetter;
	public TooltipCorrectionPos correctionPos;

	public void SetTooltipData(PlayerInfo playerInfo)
	{
		attributeSetter.Set(playerInfo);
	}
}
