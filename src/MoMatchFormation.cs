/*
 * Fills the home and away formation boards, either from live match data or from a finished match
 * record. The squads are copied out of their dictionaries into lists, because the team component
 * sorts them in place. The isEndMatch flag passed down controls whether role markers are shown.
 */
using UnityEngine;
using System.Collections.Generic;
using F1SimulationEngine;

public class MoMatchFormation : MonoBehaviour {
	public MoMatchFormationTeam home;
	public MoMatchFormationTeam away;
	
	public void SetMatchData(F1SimulationEngine.CMatchData matchData) {
		List<CMatchPlayer> _lHomePlayers = new List<CMatchPlayer> (matchData.HomeInfo.squad.Values);
		List<CMatchPlayer> _lAwayPlayers = new List<CMatchPlayer>(matchData.AwayInfo.squad.Values );

		home.SetPlayerUI (_lHomePlayers, false);
		away.SetPlayerUI (_lAwayPlayers, false);
	}
	
	/// <summary>
	/// The record path passes true, which hides role markers, and then refreshes every piece's
	/// rating label.
	/// </summary>
	public void SetMatchRecord(MatchRecord _record) {
		List<CMatchPlayer> _lHomePlayers = new List<CMatchPlayer>(_record.sHomeTeamRecord.squad.Values );
		List<CMatchPlayer> _lAwayPlayers = new List<CMatchPlayer>(_record.sAwayTeamRecord.squad.Values );

		home.SetPlayerUI (_lHomePlayers, true);
		away.SetPlayerUI (_lAwayPlayers, true);

		UpdateEvaluation ();
	}
	
	public void UpdateEvaluation() {
		home.UpdateEvaluation ();
		away.UpdateEvaluation ();
	}
}
