/*
 * Shows a player's tendency badge in the formation view, then passes the player on so a tooltip
 * can be set up.
 */
using UnityEngine;

public class MainSquadFormationInfo : MonoBehaviour
{

	[SerializeField]
	private UISprite spriteTendency;

	public void SetPlayerData( PlayerInfo pInfo )
	{
		// Only four grades set a sprite; any other value leaves the previous sprite name in place.
		switch ( (Constant.TENDENCY_GRADE)pInfo.nTendency )
		{
		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_OFFENSIVE1:
			spriteTendency.spriteName = "formation_D_offensive";
			break;
		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_OFFENSIVE2:
			spriteTendency.spriteName = "formation_D_very offensive";
			break;
		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_DEFENSIVE1:
			spriteTendency.spriteName = "formation_D_defensive";
			break;
		case Constant.TENDENCY_GRADE.TENDENCY_GRADE_DEFENSIVE2:
			spriteTendency.spriteName = "formation_D_very defensive";
			break;
		}

		// Zero hides the badge. Any other value shows it, even a grade that no case above matched.
		if(pInfo.nTendency != 0)
		{
			spriteTendency.gameObject.SetActive ( true );
		}
		else
		{
			spriteTendency.gameObject.SetActive ( false );
		}

		// DontRequireReceiver means no error is raised when no component handles the tooltip
		// message.
		gameObject.SendMessage( "SetTooltipData", pInfo, SendMessageOptions.DontRequireReceiver );
	}
}
