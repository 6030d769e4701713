/*
 * Fills the cup rules panel once in Awake with the cup reward description, three grade prizes and
 * seven step prizes. Each prize is scaled by the user's league level, truncated to an int and
 * shown with thousands separators.
 */
using UnityEngine;

public class RankingCupRuleSetter : MonoBehaviour {

	public UILabel RuleLabel;
		
	public UILabel Grade1stLabel;
	public UILabel Grade2stLabel;
	public UILabel Grade3stLabel;
	
	public UILabel PreliminaryLabel;
	public UILabel QualificationLabel;
	public UILabel PlayoffLabel;
	public UILabel Top16Label;
	public UILabel Top8Label;
	public UILabel SemiFinalLabel;
	public UILabel FinalLabel;
	public UILabel[] ArrayStepLabel;
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
	
    void Awake()
	{		
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		
		// This order must match lStepPrize indices 0..6, which the loop below reads by position.
		this.ArrayStepLabel = new UILabel[]{this.PreliminaryLabel, this.QualificationLabel, this.PlayoffLabel,
											this.Top16Label, this.Top8Label, this.SemiFinalLabel, this.FinalLabel};
		
		TFLeagueReward LeagueReward = Singleton<TFPermanentData>.UniqueInstance.GetLeagueReward(Constant.LEAGUE_TYPE.LEAGUETYPE_CUP);
		
		this.RuleLabel.text = LeagueReward.strDesc;
		
		float fLeagueLevelPercent = userInfo.LeagueLevel;
		// The scale factor is 1 + (LeagueLevel - 1) * 0.1. At level 1 it is 1.0, and at level 3 it
		// is 1.2, so 10000 becomes 12000. The int cast drops any fraction.
		int n1st = (int)(LeagueReward.lGradePrize[0] * (1.0f + (fLeagueLevelPercent-1.0f) * 0.1f) );
		int n2st = (int)(LeagueReward.lGradePrize[1] * (1.0f + (fLeagueLevelPercent-1.0f) * 0.1f) );
		int n3st = (int)(LeagueReward.lGradePrize[2] * (1.0f + (fLeagueLevelPercent-1.0f) * 0.1f) );
		
		this.Grade1stLabel.text = n1st.ToString("#,##0");
		this.Grade2stLabel.text = n2st.ToString("#,##0");
		this.Grade3stLabel.text = n3st.ToString("#,##0");
		
		// Reads exactly seven step prizes, one for each label.
		for(int i=0; i<7; i++)
		{
			int nPrize = (int)(LeagueReward.lStepPrize[i]  * (1.0f + (fLeagueLevelPercent-1.0f) * 0.1f));
			ArrayStepLabel[i].text = nPrize.ToString("#,##0");
		}
	}
}
