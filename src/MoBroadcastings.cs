/*
 * Drives the match broadcast screen: it shows live commentary, the clock, the score and the ball
 * position while a match is simulated, then switches to a result layout. Activate (or
 * ActivateAsPopup) must run first, because it stores isPve and league, which SetEndMatch and
 * SetEndMatchAsPopup read later. During play, Print is called once per simulated event and
 * AddHighlight for each highlight. SetEndMatch then turns the same widgets into a result view. The
 * two private layout methods are the only place where the top offset and the visibility of the
 * in-match and end-match widgets are switched as a group.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using F1SimulationEngine;


public class MoBroadcastings : MonoBehaviour {
	private const Constant.MATCH_HOMEAWAY_TYPE _HOME_ = Constant.MATCH_HOMEAWAY_TYPE.MATCH_POSITION_HOME;
	private const Constant.MATCH_HOMEAWAY_TYPE _AWAY_ = Constant.MATCH_HOMEAWAY_TYPE.MATCH_POSITION_AWAY;
	private const Constant.MATCH_HOMEAWAY_TYPE _HOME_OR_AWAY = Constant.MATCH_HOMEAWAY_TYPE.MATCH_POSITION_NONE;
	
	public GameObject topRoot;
	public WinOrLose winOrLose;
	public MoMatchTeamSetter homeTeam;
	public MoMatchTeamSetter awayTeam;
	public MatchScoreBoard scoreboard;
	public PKScore pkScoreBoard;
	public MatchTimer matchTimer;
	public GameObject fieldRoot;
	public MoBallUpdater ballUpdater;
	public MoMatchResultBrief resultBrief;
	public MoBroadcastMessageView messageView;
	public MoBroadcastHighlight highlight;

	public bool isPve { get; protected set; }
	public SingleLeague league { get; protected set; }

	/// <summary>
	/// Local Y of topRoot while the match runs; it moves to topYEndMatch (208) once the result
	/// layout is shown.
	/// </summary>
	float topYInMatch = 268;
	float topYEndMatch = 208;

	/// <summary>
	/// Resets the screen for a live match: the score goes to 0:0, the clock to 0 and the in-match
	/// layout is applied. Both team panels are hidden at this point.
	/// </summary>
	public void Activate(bool isPve, SingleLeague league) {
		this.isPve = isPve;
		this.league = league;
		gameObject.SetActive(true);
		scoreboard.SetScore (0, 0);
		matchTimer.time = 0;
		_LayoutAsInMatch ();
		homeTeam.Hide ();
		awayTeam.Hide ();
	}
	
	/// <summary>
	/// Called per simulation event. The main scoreboard always gets the regular goals. The penalty
	/// board is refreshed only when the event node is the penalty shootout, so earlier events never
	/// touch it.
	/// </summary>
	public void Print (int simulTime, F1SimulationEngine.EventNode node, F1SimulationEngine.MatchContext context, int homeGoal, int awayGoal, int homeGoalPk, int awayGoalPk , bool isHome) {
		matchTimer.time = simulTime;
		messageView.ChangeCommentary (simulTime, node.Text, isHome, true);
		UpdateBall (context, isHome);

		scoreboard.SetScore (homeGoal, awayGoal);

		if (node.Id == F1SimulationEngine.EventNodeID.eEventPenaltyShootout) {
			pkScoreBoard.SetPKGoal ((byte)homeGoalPk, (byte)awayGoalPk, true);
		}
	}

	public void AddHighlight(MatchHighlight info) {
		highlight.AddHighlight (info);
	}

	public void SetMatchData(F1SimulationEngine.CMatchData data, string _strHomeFacebookID, string _strAwayFacebookID, Texture _awayTexture) {
		homeTeam.Set (data.HomeInfo, Constant.MATCH_HOMEAWAY_TYPE.MATCH_POSITION_HOME, _strHomeFacebookID, null);
		awayTeam.Set (data.AwayInfo, Constant.MATCH_HOMEAWAY_TYPE.MATCH_POSITION_AWAY, _strAwayFacebookID, _awayTexture);
	}

	/// <summary>
	/// The end music and the result effect are started before the layout switch. The effect channel
	/// is stopped first so that live match effects do not overlap the result sound.
	/// </summary>
	public void SetEndMatch(MatchRecord _matchRecord)
	{
        MonoSingleton<SoundManager>.UniqueInstance.PlaySound(Sound.E_TYPE.BGM, Sound.E_AUDIOCLIP_TYPE.BGM_Match_Result, false);

        MonoSingleton<SoundManager>.UniqueInstance.StopEffectSound();
        MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.SFX_Match_Result, false);
        _LayoutAsEndMatch ();

		byte a = _matchRecord.sHomeTeamRecord.statistics.Goal;
		byte b = _matchRecord.sHomeTeamRecord.statistics.ShootoutGoal;
		byte c = _matchRecord.sAwayTeamRecord.statistics.Goal;
		byte d = _matchRecord.sAwayTeamRecord.statistics.ShootoutGoal;

		// The main scoreboard shows regular goals only, while win/lose counts shootout goals too.
		// For example, home 1+4 and away 1+3 shows 1:1 with home marked "win".
		scoreboard.SetScore (a, c);
		winOrLose.Activate(a + b, c + d);
		pkScoreBoard.SetPKGoal(b, d, false);

		resultBrief.gameObject.SetActive (true);
		// Picks the summary source from the isPve flag that Activate or ActivateAsPopup stored.
		// The PvP branch reads league, so that must have been set too.
		if(isPve) {
			resultBrief.Pve (Singleton<UserManager>.UniqueInstance.PveInfo);
		} else {
			resultBrief.Pvp (league);
		}
		resultBrief.MatchRecord (_matchRecord);

		highlight.ResetHilightPosition ();
	}

	/* For Posting (Results and Highlights) */
	public void ActivateAsPopup(bool isPve, SingleLeague league) {
		this.isPve = isPve;
		this.league = league;
		gameObject.SetActive(true);
		_LayoutAsEndMatch ();
		highlight.ResetHilightPosition ();
		highlight.ClearHighlight ();
		homeTeam.gameObject.SetActive (false);
		awayTeam.gameObject.SetActive (false);
		scoreboard.SetScore (0, 0);
		winOrLose.parent.SetActive (false);
		resultBrief.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Runs the full SetEndMatch first and then shows the team panels again, which ActivateAsPopup
	/// had hidden. It fills them from the record and league users. The stored highlights are then
	/// replayed, and the scroll position is reset once after all have been added.
	/// </summary>
	public void SetEndMatchAsPopup(MatchRecord record) {
		SetEndMatch (record);
		
		homeTeam.gameObject.SetActive (true);
		awayTeam.gameObject.SetActive (true);
		homeTeam.Set (
			record.sHomeTeamRecord,
			Constant.MATCH_HOMEAWAY_TYPE.MATCH_POSITION_HOME,
			league.homeUser.strFacebookID
			);
		awayTeam.Set (
			record.sAwayTeamRecord,
			Constant.MATCH_HOMEAWAY_TYPE.MATCH_POSITION_AWAY,
			league.awayUser.strFacebookID
			);

		List<MatchHighlight> hilights = record.highlight;
		if (hilights != null) {
			for (int i = 0; i < hilights.Count; i ++) {
				highlight.AddHighlight (hilights[i]);
			}
		}
		highlight.ResetHilightPosition ();
	}

	/// <summary>
	/// The away side's view is mirrored along the field length. For example, if realField were 100,
	/// a ball at Y 30 draws at 30 for home and at 70 for away. Only the Y coordinate is used, and
	/// it becomes the bar position.
	/// </summary>
	void UpdateBall(F1SimulationEngine.MatchContext ball, bool isHome) {
		F1SimulationEngine.Vector2 vector = F1SimulationEngine.Vector2.zero;
		
		if(isHome) {
			vector.X = ball.Pos.Y;
		} else {
			vector.X = ballUpdater.realField - ball.Pos.Y;
		}
		
		ballUpdater.Set (vector.X, true);
	}

	void _LayoutAsInMatch () {
		topRoot.transform.SetLocalPositionY (topYInMatch);
		winOrLose.parent.SetActive (false);
		matchTimer.visible = true;
		fieldRoot.SetActive (true);
		resultBrief.visible = false;
		highlight.LayoutInMatch ();
		messageView.ExpandView (false);
		messageView.gameObject.SetActive (true);
	}
	void _LayoutAsEndMatch () {
		topRoot.transform.SetLocalPositionY (topYEndMatch);
		winOrLose.parent.SetActive (true);
		matchTimer.visible = false;
		fieldRoot.SetActive (false);
		resultBrief.visible = true;
		highlight.LayoutEndMatch ();
		messageView.ExpandView (false);
		messageView.gameObject.SetActive (false);
	}

	/// <summary>
	/// Inspector context-menu entries that preview each layout in the editor without running a
	/// match.
	/// </summary>
	[ContextMenu ("End Game")]
	void _ShowAsEndMatch () {
		_LayoutAsEndMatch ();
 	}

	[ContextMenu ("In Game")]
	void _ShowAsInMatch () {
		_LayoutAsInMatch ();
	}

	[Serializable]
	public class WinOrLose {
		public GameObject parent;
		public UISprite home;
		public UISprite away;
		
		/// <summary>
		/// Decides the result from the goal difference alone. A positive difference gives home
		/// "win", a negative one gives away "win", and zero gives both "draw". The sprites are
		/// resized to their native pixel size after the swap.
		/// </summary>
		public void Activate(int _homeGoal, int _awayGoal) {
			parent.SetActive(true);
			int diff = _homeGoal - _awayGoal;
			if(diff > 0) {
				home.spriteName = "win";
				away.spriteName = "lose";
			} else if (diff < 0) {
				home.spriteName = "lose";
				away.spriteName = "win";
			} else {
				home.spriteName = "draw";
				away.spriteName = "draw";
			}
			home.MakePixelPerfect ();
			away.MakePixelPerfect ();
		}
	}

	[Serializable]
	public class MatchTimer {
		public UILabel label;
		public GameObject root;
		public bool visible {
			get { 
				return root.activeSelf; 
			}
			set { 
				root.SetActive(value); 
			}
		}
		/// <summary>
		/// Write-only. The minute gets a trailing apostrophe, so 45 displays as "45'".
		/// </summary>
		public int time {
			set { 
				label.text = value.ToString() + (char)0x27; // '
			}
		}
	}
	
	[Serializable]
	public class MatchScoreBoard {
		public UILabel homeScore;
		public UILabel awayScore;
		
		public void SetScore(int home, int away) {
			homeScore.text = home.ToString();
			awayScore.text = away.ToString();
		}
	}
}
