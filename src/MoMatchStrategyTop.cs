/*
 * Fills the top bar of the strategy screen with each team's name, emblem and remaining
 * substitutions, plus the live score, match time and shootout score. On enable it fills both team
 * briefs from the simulation's match data and subscribes to the match manager's simulation
 * broadcast, and each broadcast updates the match brief. On disable it unsubscribes.
 */
using UnityEngine;
using System;
using F1SimulationEngine;
public class MoMatchStrategyTop : LocalStringTableAdapter
{
    [Serializable]
    public class TeamBrief
    {
        [SerializeField]
        UILabel _teamName;
        [SerializeField]
        SmallEmblemUi emblem;
        [SerializeField]
        UILabel _subCount;
        [SerializeField]
        UISprite[] _subIconS;
        [SerializeField]
        string _subIconActivSprite;

        /// <summary>
        /// The substitution count is clamped between 0 and the number of icons; that many leading
        /// icons get the active sprite and the rest get player_gray. Example: 2 cards with 3 icons
        /// lights two and grays one, and the label shows 2.
        /// </summary>
        public void Apply(CMatchDataTeam team, string _subCountFormat)
        {
            _teamName.ShortenText(team.StrTeamName, "...");
            emblem.id = team.TeamEmblem;

            int subCount = Mathf.Min(Mathf.Max(0, team.nSubstitutionCard), _subIconS.Length);
            for(int eachIndex = 0; eachIndex < subCount; ++eachIndex)
            {
                _subIconS[eachIndex].spriteName = _subIconActivSprite;
            }

            for(int eachIndex = subCount; eachIndex < _subIconS.Length; ++eachIndex)
            {
                _subIconS[eachIndex].spriteName = "player_gray";                
            }

            _subCount.text = string.Format(_subCountFormat, subCount);
        }
    }    

    [Serializable]
    public class MatchBrief
    {
        [SerializeField]
        UILabel _homeScore;
        [SerializeField]
        UILabel _awayScore;
        [SerializeField]
        UILabel _matchTime;
        [SerializeField]
        PKScore _pkScore;

        public int homeScore
        {
            set { _homeScore.text = value.ToString(); }
        }
        public int awayScore
        {
            set { _awayScore.text = value.ToString(); }
        }
        public int matchTime
        {
            // Appends an apostrophe to the minute, so 67 shows as 67'.
            set { _matchTime.text = string.Format("{0}'", value); }
        }
        public void SetPk(int _home, int _away)
        {
            _pkScore.SetPKGoal((byte) _home, (byte) _away, false);
        }
    }

    [SerializeField]
    TeamBrief   homeBrief;
    [SerializeField]
    TeamBrief   awayBrief;
    [SerializeField]
    MatchBrief  matchBrief;

    void OnEnable()
    {
        var matchScreenMgr  = MoMatchScreenManager.instance;
        var matchData       = matchScreenMgr.m_SimulationManager.MatchData;    // force access

        // LocalString(0) is the format string for the substitution label, filled with the clamped
        // count in TeamBrief.Apply.
        var teamSubCountFormat   = LocalString(0);

		homeBrief.Apply(matchData.HomeInfo, teamSubCountFormat);
        awayBrief.Apply(matchData.AwayInfo, teamSubCountFormat);

        // Registered here and removed in OnDisable, so each enabled period holds one subscription.
        matchScreenMgr.JoinAndGetSimulBroadcast(_OnBroadcast);		
	}

    void OnDisable()
    {
        MoMatchScreenManager.instance.OnSimulBraodcast -= _OnBroadcast;
    }

    void _OnBroadcast(int time, EventNode node, MatchContext ball, MatchStatistics homeGoal, MatchStatistics awayGoal, bool isHome)
    {
		matchBrief.homeScore 	= homeGoal.Goal;
		matchBrief.awayScore 	= awayGoal.Goal;
		matchBrief.matchTime 	= time;
		matchBrief.SetPk(homeGoal.ShootoutGoal, awayGoal.ShootoutGoal);
	}
}
