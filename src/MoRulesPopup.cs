/*
 * Fills a rules popup's title and body by league type and shows it; OnClose hides it again.
 */
using UnityEngine;

public class MoRulesPopup : MonoBehaviour 
{
	public UILabel titleLabel;
	public UILabel ruleLabel;

	void OnClose()
	{
		gameObject.SetActive(false);
	}

	public void OnShowRules(Constant.LEAGUE_TYPE leagueType)
	{
		// Any other league type leaves the previous text in place but still shows the popup.
		switch(leagueType)
		{
		case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL:
			titleLabel.stringId = 190028;
			ruleLabel.stringId	= 190031;
			break;
		case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP:
			titleLabel.stringId = 190029;
			ruleLabel.stringId	= 190032;
			break;
		case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS:
			titleLabel.stringId = 190030;
			ruleLabel.stringId	= 190033;
			break;
		}

		gameObject.SetActive(true);
	}
}
