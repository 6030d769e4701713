/*
 * Fills a match-summary panel: per-side team and manager details, the score with win, draw or lose
 * marks, a man-of-the-match brief and a highlight list. ApplyMatchRecord sets both sides, rebuilds
 * the highlight list and sets the score. OnEnable refits the man-of-the-match header each time the
 * panel appears.
 */
using System.Collections.Generic;
using UnityEngine;

using F1SimulationEngine;

public class MoMatchResultHilight : MonoBehaviour
{
	#region Inner Class
    [System.Serializable]
    public class TeamInfo
    {
        public UILabel teamName;
        public UILabel teamStat;
        public UITexture teamEmblem;
        public UILabel userName;
        public UITexture userPhoto;
        public UITexture userNationality;

        /// <summary>
        /// MoMatchResult에서 Apply
        /// </summary>
        /// <param name="_team">Home or Away</param>
        public void Apply(MatchRecordTeam _team)
        {
            BaseManagerInfo baseManagerInfo = _team.managerInfo;
            teamName.text = baseManagerInfo.StrTeamName;
            teamStat.text = baseManagerInfo.TeamStatForDisplay.ToString();
            teamEmblem.gameObject.SetActive(false);
            MediumEmblemUi.Build(teamEmblem, baseManagerInfo.TeamEmblem, null);
            userName.text = baseManagerInfo.StrManagerName;
            userNationality.gameObject.SetActive(false);
            userNationality.gameObject.SetActive(false);
            MoFlagUi.Build(userNationality, baseManagerInfo.Nationality, null);
        }
    }

    [System.Serializable]
    public class ScoreBoard
    {
        public UILabel homeGoal;
        public UISprite homeWinOrLose;
        public UILabel awayGoal;
        public UISprite awayWinOrLose;

        /// <summary>
        /// 2 to 1 marks home win and away lose; 1 to 1 marks both draw; 0 to 2 the reverse.
        /// MakePixelPerfect then resizes each sprite to its new image.
        /// </summary>
        public void Apply(int _homeGoal, int _awayGoal)
        {
            homeGoal.text = _homeGoal.ToString();
            awayGoal.text = _awayGoal.ToString();

            if (_homeGoal > _awayGoal)
            {
                homeWinOrLose.spriteName = "win";
                awayWinOrLose.spriteName = "lose";
            }
            else if (_homeGoal == _awayGoal)
            {
                homeWinOrLose.spriteName = "draw";
                awayWinOrLose.spriteName = "draw";
            }
            else
            {
                homeWinOrLose.spriteName = "lose";
                awayWinOrLose.spriteName = "win";
            }
            homeWinOrLose.MakePixelPerfect();
            awayWinOrLose.MakePixelPerfect();
        }
    }

	[System.Serializable]
	public class MatchBrief
	{
        public HorizontalLayout leagueLayout;
        public UISprite leagueMarker;
        public UILabel leagueName;
        public UILabel finishTime;

        public UILabel momLabel;
		public HorizontalLayout momHeaderLayout;
		public UILabel momTeamName;
		public MoRole momRole;
		public UILabel momName;
		public GameObject momValueS;

		/// <summary>
		/// Rendered width above which the man-of-the-match label is cut down.
		/// </summary>
		public int momLabelWidthLimit = 255;

		public void Reposition()
		{
			// Rendered width is relativeSize times scale: 10 at scale 30 gives 300, over 255, so
			// the text is shortened with a trailing ellipsis.
			float momRealLabelWidth = momLabel.relativeSize.x * momLabel.transform.localScale.x;
			if (momRealLabelWidth > momLabelWidthLimit - float.Epsilon)
			{
				string currentText = momLabel.text;
				momLabel.lineWidth = momLabelWidthLimit;
				Debug.Log(momLabel.text);
				Debug.Log(momLabel.processedText);
				Util.ShortenLabelText(momLabel, currentText, "...");
			}

			// Runs after any shortening so the header lays out with the final label width.
			momHeaderLayout.Reposition();
		}

		public void ApplyMom(MatchRecordTeam _team, CMatchPlayer _player)
		{
			// Without a player, the value group is hidden and the name fields keep their old text.
			if (_player == null)
			{
				momValueS.SetActive(false);
				return;
			}
			else
				momValueS.SetActive(true);

			TFPlayer info = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(_player.m_nPlayerID);

			momTeamName.text = _team.managerInfo.StrTeamName;
			momRole.SetPosition((Position)_player.m_nPosition);
			// Shows the last name, shortened with an ellipsis to fit its label.
			Util.ShortenLabelText(momName, info.caConstAttr.sLastName, "...");
		}
	}

    public TeamInfo homeTeamInfo;

    public TeamInfo awayTeamInfo;

    public ScoreBoard scoreBoard;

	public MatchBrief matchBrief;
	
	public MoBroadcastHighlight highlight;
	#endregion

	void OnEnable()
	{
		matchBrief.Reposition();
	}
	
    public void ApplyMatchRecord(MatchRecord matchRecordd)
    {
		//	홈, 어웨이 정보를 업데이트
        homeTeamInfo.Apply(matchRecordd.sHomeTeamRecord);
        awayTeamInfo.Apply(matchRecordd.sAwayTeamRecord);

		//	하이라이트 내용을 지우고
        this.highlight.ClearHighlight();
		List<MatchHighlight> highlight = matchRecordd.highlight;
		// A null list leaves the highlight view empty.
		if (highlight != null)
			for (int i = 0; i < highlight.Count; i++)
				this.highlight.AddHighlight(highlight[i]);

		scoreBoard.Apply(matchRecordd.sHomeTeamRecord.statistics.Goal, matchRecordd.sAwayTeamRecord.statistics.Goal);
	}
}
