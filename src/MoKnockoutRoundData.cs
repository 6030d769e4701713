/*
 * Shows one two-leg knockout tie as a home row and an away row. Each row is filled from the
 * first-leg result and an optional second-leg result. UpdateData stores both results and makes the
 * per-leg click areas visible only for finished legs. It then marks which row is home and lets
 * each row work out its own scores, highlighting and winner flag, which feed the winner label.
 * ClearData resets the rows and forgets the results before reuse. Clicking a leg area passes that
 * leg's result to matchClickDelegate, and clicking a team row opens the manager popup for that
 * row's CSN.
 */
using System;
using UnityEngine;

public class MoKnockoutRoundData : MonoBehaviour
{
	[System.Serializable]
	public class MoKnockoutTeam
	{
		public UILabel teamName;
		public UITexture teamEmblem;
		public UISprite btnImage;
		public UISprite btnImageClicked;
        public UIEventListener btnEvent;
		public UILabel score1;
		public UILabel score2;
		public UISprite score1Bg;
		public UISprite score2Bg;
        public UISprite spriteWin;

		bool isHome = false;
		bool isWinner = false;

		/// <summary>
		/// CSN of the team shown, kept for OnClick; zero after ClearData.
		/// </summary>
		int nCSN = 0;

		public bool IsHome { set { isHome = value; } }
		public bool IsWinner { get {return isWinner;}}

		/// <summary>
		/// Hides scores, emblem and win mark and rebinds the handlers; the button sprite is only
		/// changed for cup and champions types, so other types keep the sprite they had.
		/// </summary>
		public void ClearData(Constant.LEAGUE_TYPE leagueType)
		{
			nCSN = 0;
			teamName.text = string.Empty;
			teamEmblem.gameObject.SetActive(false);
			score1.gameObject.SetActive(false);
			score2.gameObject.SetActive(false);
			score1Bg.gameObject.SetActive(false);
			score2Bg.gameObject.SetActive(false);
            if (spriteWin != null)
                spriteWin.gameObject.SetActive(false);

			if(leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
			{
				btnImage.spriteName = "knockout_name_green";
			}
			else if(leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
			{
				btnImage.spriteName = "knockout_name_blue";
			}
			btnImageClicked.gameObject.SetActive(false);
			// Handlers are assigned, not added, so repeated ClearData calls leave one callback
			// each.
			btnEvent.onPress = OnBtnPressed;
			btnEvent.onClick = OnClick;
		}

		/// <summary>
		/// result1 must not be null, while result2 may be null when there is no second leg. score1
		/// is this team's goals in leg one and score2 its goals in leg two, where the sides swap.
		/// </summary>
		public void SetData(SingleLeague result1, SingleLeague result2)
		{
			string name;
			uint emblem;
			// -1 stands for no second leg and makes score2 hide below.
			int tempGoalCount1 = -1;
			int tempGoalCount2 = -1;
			KnockoutResultType team1ResultType = KnockoutResultType.NONE; ;
			KnockoutResultType team2ResultType = KnockoutResultType.NONE;; 

			// Scores and result types are only used for finished legs; an unfinished leg keeps
			// NONE, which maps to an empty background sprite name.
			bool isShowScore1 = result1.eMatchState == MATCHSTATE.MATCH_FINISHED;
			bool isShowScore2 = (result2 != null && result2.eMatchState == MATCHSTATE.MATCH_FINISHED);

			if(isHome)
			{
				nCSN = result1.homeUser.nCSN;
				name = result1.homeUser.strTeamName;
				emblem = result1.homeUser.nTeamEmblem;
				tempGoalCount1 = result1.nHomeGoal;
				// The home side of leg one plays away in leg two, so its second score is
				// result2.nAwayGoal.
				tempGoalCount2 = (result2 != null) ? result2.nAwayGoal : -1;
				if(isShowScore1)
					team1ResultType = GetResultType(result1.nHomeGoal, result1.nAwayGoal);
				if(isShowScore2)
					team2ResultType = GetResultType(result2.nAwayGoal, result2.nHomeGoal);
			}
			else
			{
				nCSN = result1.awayUser.nCSN;
				name = result1.awayUser.strTeamName;
				emblem = result1.awayUser.nTeamEmblem;
				tempGoalCount1 = result1.nAwayGoal;
				tempGoalCount2 = (result2 != null) ? result2.nHomeGoal : -1;
				if(isShowScore1)
					team1ResultType = GetResultType(result1.nAwayGoal, result1.nHomeGoal);
				if(isShowScore2)
					team2ResultType = GetResultType(result2.nHomeGoal, result2.nAwayGoal);
			}
	
			teamName.text = name;
			SmallEmblemUi.Build(teamEmblem, (int)emblem, null);
			score1.text = tempGoalCount1.ToString();
			score1.gameObject.SetActive(isShowScore1);
			if(tempGoalCount2 != -1)
			{
				score2.text = tempGoalCount2.ToString();
				score2.gameObject.SetActive(isShowScore2);
			}
			else
			{
				score2.gameObject.SetActive(false);	
			}

			// Matching is by team name, not CSN: only a row whose name equals the user's team name
			// gets yellow text and the win/draw/lose backgrounds.
			if(name == Singleton<UserManager>.UniqueInstance.UserInfo.StrTeamName)
			{
				teamName.color = new Color(1f, 1f, 0f);
				score1Bg.spriteName = GetScoreBgSpriteName(team1ResultType);
				score2Bg.spriteName = GetScoreBgSpriteName(team2ResultType);
				score1Bg.gameObject.SetActive(isShowScore1);
				score2Bg.gameObject.SetActive(isShowScore2);
			}
			else
			{
				teamName.color = new Color(1f, 1f, 1f);
				score1Bg.gameObject.SetActive(false);
				score2Bg.gameObject.SetActive(false);
			}

            // The winner is decided only once leg two is finished, by aggregate goals. If leg one
            // ends 2-1 and leg two ends 1-2 (home goals first), the home total is 2+2=4 and the
            // away total is 1+1=2, so home wins. Because the test is >=, an equal aggregate goes
            // to the home row.
            if (isShowScore2)
            {
                if ((result1.nHomeGoal + result2.nAwayGoal) >= (result1.nAwayGoal + result2.nHomeGoal))
                {
                    isWinner = isHome ? true : false;
                }
                else
                {
                    isWinner = !isHome ? true : false;
                }
                if (spriteWin != null)
                    spriteWin.gameObject.SetActive(isWinner);
            }
            else
            {
                isWinner = false;
                if (spriteWin != null)
                    spriteWin.gameObject.SetActive(false);
            }
		}

		enum KnockoutResultType
		{
			NONE = 0,
			LOSE,
			DRAW,
			WIN
		}

		/// <summary>
		/// Compares from this team's side: 3-1 gives WIN, 1-1 gives DRAW, 0-2 gives LOSE.
		/// </summary>
		KnockoutResultType GetResultType(int myGoal, int otherGoal)
		{
			return (KnockoutResultType)((myGoal > otherGoal) ? (int)KnockoutResultType.WIN 
			               				: (myGoal == otherGoal) ? (int)KnockoutResultType.DRAW 
			               				: (int)KnockoutResultType.LOSE);
		}

		string GetScoreBgSpriteName(KnockoutResultType type)
		{
			switch(type)
			{
			case KnockoutResultType.WIN: 
				return "knockout_win";
			case KnockoutResultType.DRAW: 
				return "knockout_draw";
			case KnockoutResultType.LOSE: 
				return "knockout_lose";
			default: return string.Empty;
			}
		}

		/// <summary>
		/// Shows the pressed overlay only while the button is held down.
		/// </summary>
		void OnBtnPressed(GameObject go, bool state)
		{
			btnImageClicked.gameObject.SetActive(state);
		}

		void OnClick(GameObject go)
		{
			MoManagerInfoPopup.RequestShow(nCSN);
		}		
	}
	
	public MoKnockoutTeam away;
	public MoKnockoutTeam home;
    public UILabel winner;

	public UIEventListener matchListener1;
	public UIEventListener matchListener2;
	/// <summary>
	/// Receives result1 or result2 when the matching finished-leg area is clicked; nothing is
	/// called while it is null.
	/// </summary>
	public System.Action<SingleLeague> matchClickDelegate;

	/// <summary>
	/// Results from the last UpdateData, read by the leg click handlers; null after ClearData.
	/// </summary>
	SingleLeague result1;
	SingleLeague result2;

	void Awake()
	{
		matchListener1.onClick = OnMatch1_Click;
		matchListener2.onClick = OnMatch2_Click;
	}

	public void UpdateData(SingleLeague _result1, SingleLeague _result2)
	{
		result1 = _result1;
		result2 = _result2;
		
		// A leg area is clickable only when its result exists and the match is finished.
		matchListener1.gameObject.SetActive(result1 != null && result1.eMatchState == MATCHSTATE.MATCH_FINISHED);
		matchListener2.gameObject.SetActive(result2 != null && result2.eMatchState == MATCHSTATE.MATCH_FINISHED);
		
		// Must come before SetData, which reads IsHome to pick the side.
		home.IsHome = true;
		away.IsHome = false;
		
		home.SetData(_result1, _result2);
		away.SetData(_result1, _result2);

        // When leg two is finished exactly one row reports a winner; otherwise neither does and
        // the label keeps its previous text.
        if (winner != null)
        {
            if (home.IsWinner) {
                winner.text = home.teamName.text;
            }
            if (away.IsWinner) {
                winner.text = away.teamName.text;
            }
		}
	}

	void OnMatch1_Click(GameObject _go)
	{
		if( matchClickDelegate != null)
			matchClickDelegate(result1);
	}

	void OnMatch2_Click(GameObject _go)
	{
		if( matchClickDelegate != null)
			matchClickDelegate(result2);
	}

	/// <summary>
	/// Forgets both results and hides the leg areas first, so no stale result can be sent from a
	/// click.
	/// </summary>
	public void ClearData(Constant.LEAGUE_TYPE leagueType)
	{
		result1 = result2 = null;
		matchListener1.gameObject.SetActive(false);
		matchListener2.gameObject.SetActive(false);

		away.ClearData(leagueType);
		home.ClearData(leagueType);
	}
}
