/*
 * Copies a player's league totals from leagueStatLeague into six labels: appearances, yellow
 * cards, red cards, goals, assists and MOM awards. Each label's text is also sent as its tooltip.
 * The form label always gets the fixed text "0-0-0-0-0", whatever the player.
 */
using UnityEngine;

/// <summary>
/// 통계 정보에 표시될 데이터
/// </summary>
public class PlayerListItemDataStatistics : MonoBehaviour {
	public UILabel	LabelMP;
	public UILabel	LabelYC;
	public UILabel	LabelRC;
	public UILabel	LabelG;
	public UILabel	LabelA;
	public UILabel	LabelMOM;
	public UILabel	LabelForm;
	
	private void Start () {
	
	}
	
	private void Update () {
	
	}
	
	/// <summary>
	// populated에 player 정보를 텍스트에 표시해주기 위한 함수
	/// </summary>
	public void Set(PlayerInfo pInfo)
	{
        // All seven labels must be assigned, since none is null-checked before use.
        LabelMP.text	= pInfo.leagueStatLeague.nTotalAppearances.ToString();
		LabelMP.SendMessage("SetTooltipData", LabelMP.text, SendMessageOptions.DontRequireReceiver);
        LabelYC.text	= pInfo.leagueStatLeague.nTotalYellowCard.ToString();
		LabelYC.SendMessage("SetTooltipData", LabelYC.text, SendMessageOptions.DontRequireReceiver);
        LabelRC.text	= pInfo.leagueStatLeague.nTotalRedCard.ToString();
		LabelRC.SendMessage("SetTooltipData", LabelRC.text, SendMessageOptions.DontRequireReceiver);
        LabelG.text		= pInfo.leagueStatLeague.nTotalGoal.ToString();
		LabelG.SendMessage("SetTooltipData", LabelG.text, SendMessageOptions.DontRequireReceiver);
        LabelA.text		= pInfo.leagueStatLeague.nTotalAssist.ToString();
		LabelA.SendMessage("SetTooltipData", LabelA.text, SendMessageOptions.DontRequireReceiver);
        LabelMOM.text	= pInfo.leagueStatLeague.nTotalMOM.ToString();
		LabelMOM.SendMessage("SetTooltipData", LabelMOM.text, SendMessageOptions.DontRequireReceiver);
		// Form does not come from pInfo; every row shows the same string.
		LabelForm.text	= "0-0-0-0-0";
		LabelForm.SendMessage("SetTooltipData", LabelForm.text, SendMessageOptions.DontRequireReceiver);
	}
}// end class PlayerListItemDataStatistics
