/*
 * Shows the match result popup using the match record held by the UserManager singleton.
 * InitializeMatchResultPopup looks up the highlight list and both player grids by child path. It
 * then fills the header, statistics, highlights and player lists in that order. The lookups come
 * first because CopyHighLight and CreateMatchPlayer use the fields they assign. All data is read
 * from recordInfo, which is split into home and away team records.
 */
using UnityEngine;
using F1SimulationEngine;

public class MatchResultPopupMgr : MonoBehaviour
{
	public UILabel labelMyTeamName;
	public UILabel labelMyTeamScore;
	public UILabel labelMyName;
	public UILabel labelOprnentTeamName;
	public UILabel labelOprnentTeamScore;
	public UILabel labelOprnentName;
	public UILabel labelMyScore;
	public UILabel labelOprnentScore;
	public UISprite spriteMyResult;
	public UISprite spriteOprnentResult;
	
	public StatisticsUpdater statsticsMatchResult;
	public HighlightAttacher highLightAttacher;
	public UIGrid gridMatchResult;
	
	public MatchResult_Player_UI_Controller HomePlayerUIController;
	public MatchResult_Player_UI_Controller AwayPlayerUIController;
	
    public UITexture		texHomeEmblem;
    public FlagUi			texHomeFlag;
	
    public UITexture		texAwayEmblem;
    public FlagUi			texAwayFlag;
	
    public PKScore			PKScore;
	
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}
	
	public void InitializeMatchResultPopup()
	{
		// The FindChild paths must match the popup's hierarchy; a missing child gives null, and
		// GetComponent on it throws.
		highLightAttacher = gameObject.transform.FindChild("Highlight").GetComponent<HighlightAttacher>();
		HomePlayerUIController = gameObject.transform.FindChild("MatchResult_UI_Home/PlayerList_Slider/Grid").GetComponent<MatchResult_Player_UI_Controller>();
		AwayPlayerUIController = gameObject.transform.FindChild("MatchResult_UI_Away/PlayerList_Slider/Grid").GetComponent<MatchResult_Player_UI_Controller>();
		
        SetTopUserInfo();
        CopyStatistics();
        CopyHighLight();
        CreateMatchPlayer();
	}
	
	private void SetTexture(UITexture _UITexObj, Texture _Tex)
	{
		_UITexObj.gameObject.SetActive(true);
		_UITexObj.mainTexture = _Tex;
	}
	
	/// <summary>
	/// Home values go to the "My" labels and away values to the "Oprnent" labels; the helper
	/// shortens names using "..." as the suffix.
	/// </summary>
	public void SetTopUserInfo()
	{	
		BaseManagerInfo homeManagerInfo = Singleton<UserManager>.UniqueInstance.recordInfo.sHomeTeamRecord.managerInfo;
		Util.ShortenLabelText(labelMyTeamName, homeManagerInfo.StrTeamName, "...");
		
		labelMyTeamScore.text = homeManagerInfo.TeamStatForDisplay.ToString();

		Util.ShortenLabelText(labelMyName, homeManagerInfo.StrManagerName, "...");

		labelMyScore.text = Singleton<UserManager>.UniqueInstance.recordInfo.sHomeTeamRecord.statistics.Goal.ToString();
		
        // An emblem of 0 is replaced with 1 before building, and the change is written back into
        // the record's manager info.
        if (homeManagerInfo.TeamEmblem == 0) homeManagerInfo.TeamEmblem = 1;
        SmallEmblemUi.Build(texHomeEmblem, homeManagerInfo.TeamEmblem);
        texHomeFlag.id = homeManagerInfo.Nationality;
		texHomeFlag.gameObject.SetActive(true);
		
		BaseManagerInfo awayManagerInfo = Singleton<UserManager>.UniqueInstance.recordInfo.sAwayTeamRecord.managerInfo;
		Util.ShortenLabelText(labelOprnentTeamName, awayManagerInfo.StrTeamName, "...");
		labelOprnentTeamScore.text = awayManagerInfo.TeamStatForDisplay.ToString();
		Util.ShortenLabelText(labelOprnentName, awayManagerInfo.StrManagerName, "...");
		labelOprnentScore.text = Singleton<UserManager>.UniqueInstance.recordInfo.sAwayTeamRecord.statistics.Goal.ToString();
		
        if (awayManagerInfo.TeamEmblem == 0) awayManagerInfo.TeamEmblem = 1;
        SmallEmblemUi.Build(texAwayEmblem, awayManagerInfo.TeamEmblem);
        texAwayFlag.id = awayManagerInfo.Nationality;
		texAwayFlag.gameObject.SetActive(true);

        // The shootout goals of both sides go to the PK display, with false as its third argument.
        byte tMyShootoutGoal = Singleton<UserManager>.UniqueInstance.recordInfo.sHomeTeamRecord.statistics.ShootoutGoal;
        byte tOprnentShootoutGoal = Singleton<UserManager>.UniqueInstance.recordInfo.sAwayTeamRecord.statistics.ShootoutGoal;
        PKScore.SetPKGoal(tMyShootoutGoal, tOprnentShootoutGoal, false);

		// The win, lose or draw sprites are chosen from the home side's view; an outcome other
		// than these three leaves both sprite names unchanged.
		MatchReward.Outcome result = Singleton<UserManager>.UniqueInstance.recordInfo.WhoisWinner();
		if(result == MatchReward.Outcome.HOMEWIN)
		{
			spriteMyResult.spriteName = "win";
			spriteOprnentResult.spriteName = "lose";
		}
		else if(result == MatchReward.Outcome.DRAW)
		{
			spriteMyResult.spriteName = "draw";
			spriteOprnentResult.spriteName = "draw";
		}
		else if(result == MatchReward.Outcome.AWAYWIN)
		{
			spriteMyResult.spriteName = "lose";
			spriteOprnentResult.spriteName = "win";			
		}

		// Called after the names change so that each sprite is sized to the one just chosen.
		spriteMyResult.MakePixelPerfect();
		spriteOprnentResult.MakePixelPerfect();
	}
	
	public void CopyStatistics()
	{
		MatchRecord recordInfo = Singleton<UserManager>.UniqueInstance.recordInfo;
        statsticsMatchResult.UpdateStatistics(recordInfo.sHomeTeamRecord.statistics, recordInfo.sAwayTeamRecord.statistics);
	}
	
	public void CopyHighLight()
	{
		MatchRecord recordInfo = Singleton<UserManager>.UniqueInstance.recordInfo;
		
		// Old highlights are removed first so that reopening the popup does not pile up entries;
		// the new ones are added in record order.
		highLightAttacher.RemoveHighLight();
		for (int i = 0; i < recordInfo.highlight.Count; ++i)
		{
			highLightAttacher.AddHighlight(recordInfo.highlight[i]);
		}	
	}
	
	public void CreateMatchPlayer()
	{
		// The source used for both teams depends only on the home squad: any players there means
		// engine players for both sides, otherwise both sides use the stored record players.
		if (Singleton<UserManager>.UniqueInstance.recordInfo.sHomeTeamRecord.squad.Count != 0)
		{
			HomePlayerUIController.SetPlayerUIMatchPlayer(Singleton<UserManager>.UniqueInstance.recordInfo.sHomeTeamRecord.squad);
			AwayPlayerUIController.SetPlayerUIMatchPlayer(Singleton<UserManager>.UniqueInstance.recordInfo.sAwayTeamRecord.squad);
		}
		else
		{
			HomePlayerUIController.SetPlayerUIMatchRecord(Singleton<UserManager>.UniqueInstance.recordInfo.sHomeTeamRecord.mRecordPlayer);
			AwayPlayerUIController.SetPlayerUIMatchRecord(Singleton<UserManager>.UniqueInstance.recordInfo.sAwayTeamRecord.mRecordPlayer);
		}
    }
}
