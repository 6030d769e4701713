/*
 * Fills the normal-league rules panel once in Awake with the reward description, eight grade
 * prizes and a per-match prize taken from lStepPrize[0]. Every amount is scaled by 1 +
 * (LeagueLevel - 1) * 0.1, truncated to an int and formatted with thousands separators. For
 * example, level 5 gives a factor of 1.4, so 2500 becomes 3500.
 */
using UnityEngine;

public class RankingLeagueRuleSetter : MonoBehaviour {

	public UILabel RuleLabel;
		
	public UILabel Grade1stLabel;
	public UILabel Grade2stLabel;
	public UILabel Grade3stLabel;
	public UILabel Grade4stLabel;
	public UILabel Grade5stLabel;
	public UILabel Grade6stLabel;
	public UILabel Grade7stLabel;
	public UILabel Grade8stLabel;
	
	public UILabel[] ArrayGradeLabel;
	
	public UILabel PrizePerMatchLabel;
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
	
    void Awake()
	{		
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		
		this.ArrayGradeLabel = new UILabel[]{this.Grade1stLabel, this.Grade2stLabel, this.Grade3stLabel, this.Grade4stLabel,
										this.Grade5stLabel, this.Grade6stLabel, this.Grade7stLabel, this.Grade8stLabel};
		
		TFLeagueReward LeagueReward = Singleton<TFPermanentData>.UniqueInstance.GetLeagueReward(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL);
		
		this.RuleLabel.text = LeagueReward.strDesc;
		
		float fLeagueLevelPercent = userInfo.LeagueLevel;
		// Reads exactly eight grade prizes, so lGradePrize needs at least eight entries, in the
		// same order as ArrayGradeLabel.
		for(int i=0; i<8; i++)
		{
			int nPrize = (int)(LeagueReward.lGradePrize[i] * (1.0f + (fLeagueLevelPercent-1.0f) * 0.1f) );
			this.ArrayGradeLabel[i].text = nPrize.ToString("#,##0");
		}
		
		int nPrizePerMatch = (int)(LeagueReward.lStepPrize[0]  * (1.0f + (fLeagueLevelPercent-1.0f) * 0.1f));
		this.PrizePerMatchLabel.text = nPrizePerMatch.ToString("#,##0");
	}
}
