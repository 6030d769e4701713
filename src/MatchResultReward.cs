/*
 * Fills the match result screen from the shared `recordInfo` held by the `UserManager` singleton.
 * `Awake` hides the list, formation and highlight panels. `Start` then runs
 * `InitializeMatchResult`, which fills the top banner (names, team stat, goals, emblems, flags,
 * shootout goals, result sprites), sets up the buttons and the PvE or PvP reward panel, copies
 * statistics and highlights, and builds both player lists. `SetActiveMatchResult` later reveals
 * the detailed panels and turns this reward object off. `matchMgr.IsPvE` selects the branch in the
 * banner, button and reward steps.
 */
using UnityEngine;

public class MatchResultReward : MonoBehaviour
{
	/// <summary>
	/// Supplies `IsPvE` and `nPvEDifficult` for the PvE branches; `CreateMatchPlayer` does nothing
	/// while this is null.
	/// </summary>
	public MatchSceneManager	matchMgr;

	public UILabel				labelMyTeamName;
	public UILabel				labelMyTeamScore;		// 내 팀 점수
	public UILabel				labelMyName;
	public UILabel				labelOprnentTeamName;
	public UILabel				labelOprnentTeamScore;	// 상대 팀 점수
	public UILabel				labelOprnentName;
	public UILabel				labelMyScore;			// 내 점수
	public UILabel				labelOprnentScore;		// 상대 점수
	public UISprite				spriteMyResult;			// 내 결과 이미지
	public UISprite				spriteOprnentResult;	// 상대 결과 이미지

	public UITexture			texHomeEmblem;
	public FlagUi				texHomeFlag;			// 홈 팀 국기
	public UITexture			texAwayEmblem;
	public FlagUi				texAwayFlag;			// 어웨이 팀 국기
	public StatisticsUpdater	statsticsMatchResult;
	public HighlightAttacher	highLightAttacher;		// 하이라이트
	public UIGrid				gridMatchResult;
	public PKScore				PKScore;
	
	public MatchResult_Player_UI_Controller HomePlayerUIController;
	public MatchResult_Player_UI_Controller AwayPlayerUIController;
	public GameObject			goButtons;
	bool						bWinner = false;
	public GameObject			goPvEReward;
	public GameObject			goPvPReward;

	public GameObject			goMatchHomeList;
	public GameObject			goMatchAwayList;
	public GameObject			goMatchHomeFormation;
	public GameObject			goMatchAwayFormation;
	public GameObject			goMatchHighlight;
	public GameObject			goMatchStatistics;
	public GameObject			goPvEBar;
	public PvEDifficultBar		difficultBar;
	public GameObject			goHomeTS;

	void 	Start ()
	{
		InitializeMatchResult();
	}

	/// <summary>
	/// Awake runs before Start, so these panels are hidden before the result is filled in. The
	/// statistics panel is not hidden here, yet `SetActiveMatchResult` still activates it.
	/// </summary>
	void Awake()
	{
		goMatchHomeList.SetActive(false);
		goMatchAwayList.SetActive(false);
		goMatchHomeFormation.SetActive(false);
		goMatchAwayFormation.SetActive(false);
		goMatchHighlight.SetActive(false);
	}

	// Update is called once per frame
	void 	Update ()
	{
	}

	/// <summary>
	/// Hands over from this reward view to the detailed views: every panel is switched on, then
	/// this object itself is deactivated, which also stops its own callbacks.
	/// </summary>
	public void SetActiveMatchResult()
	{
		goMatchHomeList.SetActive(true);
		goMatchAwayList.SetActive(true);
		goMatchHomeFormation.SetActive(true);
		goMatchAwayFormation.SetActive(true);
		goMatchHighlight.SetActive(true);
		goMatchStatistics.SetActive(true);
		gameObject.SetActive(false);
	}


	/// <summary>
	/// Every step reads the same `recordInfo`. `CheckButton` also moves the PvE state on, through
	/// `GoBackToTour` or `ExitTour`, each time this runs.
	/// </summary>
	public void InitializeMatchResult()
	{
		SetTopUserInfo();
		CheckButton();
		CheckReward();
		CopyStatistics();
		CopyHighLight();
		CreateMatchPlayer();
	}

	// UI Texture 처리를 위해서는 UI를 활성화 시키는 코드가 꼭 필요하다.
	void SetTexture(UITexture _UITexObj, Texture _Tex) 
	{
		_UITexObj.gameObject.SetActive(true);
		_UITexObj.mainTexture = _Tex;
	}

	public void SetTopUserInfo()
	{
		// 왼쪽 자신의 정보
		BaseManagerInfo BaseInfo = Singleton<UserManager>.UniqueInstance.recordInfo.sHomeTeamRecord.managerInfo;
		Util.ShortenLabelText(labelMyTeamName, BaseInfo.StrTeamName, "...");
		labelMyTeamScore.text = BaseInfo.TeamStatForDisplay.ToString();
		Util.ShortenLabelText(labelMyName, BaseInfo.StrManagerName, "...");
		labelMyScore.text = Singleton<UserManager>.UniqueInstance.recordInfo.sHomeTeamRecord.statistics.Goal.ToString();

		// A zero emblem is replaced by 1 and written back into the shared `managerInfo`, so the
		// record keeps the substituted value.
		if(BaseInfo.TeamEmblem == 0)
		{
			BaseInfo.TeamEmblem = 1;
		}
		// 엠블럼 세팅
		SmallEmblemUi.Build(texHomeEmblem, BaseInfo.TeamEmblem);

		// The PvE bar is shown only when all three references are assigned. In that case the
		// team-stat label is blanked and the home TS object hidden, so the bar takes its place.
		if(matchMgr.IsPvE == true && goPvEBar != null && difficultBar != null && goHomeTS != null)
		{
			goPvEBar.SetActive(true);
			difficultBar.SetDifficult(matchMgr.nPvEDifficult);
			labelMyTeamScore.text = string.Empty;
			goHomeTS.SetActive(false);
		}

		// 국기 세팅
		int nFlagConversion = BaseInfo.Nationality;
        // 간헐적인 Crash 관련 체크 코드
        if (200 <= nFlagConversion && 206 >= nFlagConversion)
        {
            // Home nationality values 200 through 206 inclusive are sent to the flag as 0; any
            // other value passes through unchanged.
            nFlagConversion = 0;
        }
        texHomeFlag.id = nFlagConversion;
        texHomeFlag.gameObject.SetActive(true);

		// 오른쪽 상대의 정보
		BaseManagerInfo BaseInfo2 = Singleton<UserManager>.UniqueInstance.recordInfo.sAwayTeamRecord.managerInfo;
		Util.ShortenLabelText(labelOprnentTeamName, BaseInfo2.StrTeamName, "...");
		labelOprnentTeamScore.text = BaseInfo2.TeamStatForDisplay.ToString();
		Util.ShortenLabelText(labelOprnentName, BaseInfo2.StrManagerName , "...");
		labelOprnentScore.text = Singleton<UserManager>.UniqueInstance.recordInfo.sAwayTeamRecord.statistics.Goal.ToString();


		// 엠블럼 세팅
		if(BaseInfo2.TeamEmblem == 0)
		{
			BaseInfo2.TeamEmblem = 1;
		}
		SmallEmblemUi.Build(texAwayEmblem, BaseInfo2.TeamEmblem);
		// 국기 세팅
		texAwayFlag.id = BaseInfo2.Nationality;
        // The away flag takes `Nationality` as it is, without the 200–206 remapping applied to the
        // home flag.
        texAwayFlag.gameObject.SetActive(true);

		// 양팀의 PK수 
		byte PKScoreMine = Singleton<UserManager>.UniqueInstance.recordInfo.sHomeTeamRecord.statistics.ShootoutGoal;
		byte PKScoreOppnent = Singleton<UserManager>.UniqueInstance.recordInfo.sAwayTeamRecord.statistics.ShootoutGoal;

		this.PKScore.SetPKGoal(PKScoreMine, PKScoreOppnent);


		// If `outcome` matches none of the three branches, both result sprites keep whatever names
		// they already had.
		MatchReward.Outcome outcome = Singleton<UserManager>.UniqueInstance.recordInfo.WhoisWinner();
		
		if (outcome == MatchReward.Outcome.HOMEWIN)		//	승
		{
			this.spriteMyResult.spriteName = "win";
			this.spriteOprnentResult.spriteName = "lose";
		}		
		else if (outcome == MatchReward.Outcome.DRAW)		//	무
		{
			this.spriteMyResult.spriteName = "draw";
			this.spriteOprnentResult.spriteName = "draw";
		}
		else if ( outcome == MatchReward.Outcome.AWAYWIN)		//	패
		{
			this.spriteMyResult.spriteName = "lose";
			this.spriteOprnentResult.spriteName = "win";
		}

		// `MakePixelPerfect` resizes each sprite to the native size of its newly assigned sprite
		// name.
		this.spriteMyResult.MakePixelPerfect();
		this.spriteOprnentResult.MakePixelPerfect();
	}
	
	/// <summary>
	/// In PvE, `InitButtons` receives 1 on a home win and 2 otherwise; PvP always sends 1.
	/// `SendMessage` reaches every component on `goButtons` that has an `InitButtons` method.
	/// </summary>
	public void CheckButton()
	{
		PVEInfo pve = Singleton<UserManager>.UniqueInstance.PveInfo;
		if (matchMgr.IsPvE == true)
		{
			// EliteMatch 승리
			if ( Singleton<UserManager>.UniqueInstance.recordInfo.WhoisWinner() == MatchReward.Outcome.HOMEWIN )
			{
				int ContientID = Singleton<UserManager>.UniqueInstance.PveInfo.SelectedContientId;
				// The `ContainsKey` check avoids a `KeyNotFoundException` when the selected
				// continent has no cleared-tour entry. `nJustClearStageID` is set only when that
				// entry equals the selected stage.
				if (pve.dictClearTourMap.ContainsKey(ContientID))
				{
					if( pve.dictClearTourMap[ContientID] == pve.GetSelectedStageID() )
					{
						pve.nJustClearStageID = pve.GetSelectedStageID();
					}
				}
				// 승리팝업 버튼 초기화
				goButtons.SendMessage("InitButtons", (byte)1);
			}
			else
			{
				// 패배팝업 버튼 초기화
				goButtons.SendMessage("InitButtons", (byte)2);
			}
			// Runs after the buttons are set, whether the PvE match was won or lost.
			pve.GoBackToTour();
		}
		else
		{
			goButtons.SendMessage("InitButtons", (byte)1);
			pve.ExitTour();
		}
	}
	
	public void CheckReward()
	{
		if(matchMgr.IsPvE == true)
		{
			// Activating the panel before use lets Unity run its `Awake` (on first activation)
			// before `InitRewardData` is called.
			goPvEReward.SetActive(true);
			MatchResultPvEReward scriptPvE = goPvEReward.GetComponent<MatchResultPvEReward>();
			scriptPvE.InitRewardData();
			scriptPvE.SetRewardPvEInfo();
			// The prize section is shown only when the reward panel's own scene manager reports a
			// nonzero cash reward.
			scriptPvE.SetPrizeActive(scriptPvE.matchSceneMgr.rewardInfo.nCash != 0);
		}
		else
		{
			goPvPReward.SetActive(true);
			MatchResultPvPReward	scriptPvP = goPvPReward.GetComponent<MatchResultPvPReward>();
			scriptPvP.InitRewardData();
		}
	}
	
	public void CopyStatistics()
	{
		MatchRecord record = Singleton<UserManager>.UniqueInstance.recordInfo;
		statsticsMatchResult.UpdateStatistics(record.sHomeTeamRecord.statistics, record.sAwayTeamRecord.statistics);
	}
	
	public void CopyHighLight()
	{
		MatchRecord record = Singleton<UserManager>.UniqueInstance.recordInfo;
		// Highlights are added in record order; an empty list adds nothing.
		for (int i = 0; i < record.highlight.Count; i++)
		{
			highLightAttacher.AddHighlight(record.highlight[i]);
		}
	}

	public void CreateMatchPlayer()
	{
		if( matchMgr != null )
		{
			// 양쪽 선수 리스트 만들기
			HomePlayerUIController.SetPlayerUIMatchPlayer(Singleton<UserManager>.UniqueInstance.recordInfo.sHomeTeamRecord.squad);
			AwayPlayerUIController.SetPlayerUIMatchPlayer(Singleton<UserManager>.UniqueInstance.recordInfo.sAwayTeamRecord.squad);
		}
	}
}
