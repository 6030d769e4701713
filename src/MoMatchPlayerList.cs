/*
 * Holds the home and away player lists for the match screen, one MoMatchTeam each. Each team
 * creates a row per non-bench player and indexes the rows twice, by player ID and by serial.
 * Stamina updates arrive keyed by serial, and highlights are routed by player ID to the team named
 * in the highlight. SetEndMatch rebuilds both lists in result form only once per component
 * lifetime.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using F1SimulationEngine;
public class MoMatchPlayerList : MonoBehaviour {
	[Serializable]
	public class MoMatchTeam {
		public UIGrid grid;
		public GameObject playerPrefab;
		public GameObject endPlayerPrefab;
		public GameObject columns;
		public GameObject columnsEndMatch;
		public UILabel conditionColumn;
		
		/// <summary>
		/// The same rows are indexed two ways. matchPlayerList is keyed by player ID for
		/// highlights, and playerSrlList is keyed by serial for stamina updates.
		/// </summary>
		private Dictionary<int, MoMatchPlayer> matchPlayerList = new Dictionary<int, MoMatchPlayer>();
		private Dictionary<long, MoMatchPlayer> playerSrlList = new Dictionary<long, MoMatchPlayer>( );
		
		public void SetPlayerList(Dictionary<long, F1SimulationEngine.CMatchPlayer>.ValueCollection playerCollection, bool _isPve, bool _isEnd = false) {
			List<CMatchPlayer> playerList = new List<CMatchPlayer>(playerCollection);
			playerList.Sort ();
			ClearPlayerList ();
			
			// The header set is chosen for live or end mode, and the condition header text is
			// picked by PvE versus PvP.
			columns.SetActive (!_isEnd);
			columnsEndMatch.SetActive (_isEnd);
			if (!_isEnd)
				conditionColumn.stringId = _isPve ? 250070 : 250024;
			
			float incY = 0;
			GameObject p = _isEnd ? endPlayerPrefab : playerPrefab;
			for (int i=0; i<playerList.Count; ++i) {
				CMatchPlayer player = playerList[i];
				if(player.m_nPosition < 24) { 
					GameObject instance = (GameObject)Instantiate(p);
					
					instance.transform.parent = grid.transform;
					instance.transform.localPosition = new Vector3(0, incY, 0);
					instance.transform.localScale = Vector3.one;
					instance.SetActive(true);
					
					// The zero-padded index keeps name order equal to sorted order. Bench players
					// are skipped, so the numbers can have gaps.
					instance.name = i.ToString("D2");
					
					incY -= grid.cellHeight;
					
					MoMatchPlayer script = instance.GetComponent<MoMatchPlayer>();
					script.SetMatchPlayerInfo (player, _isPve, _isEnd);
					matchPlayerList[player.m_nPlayerID] = script;
					playerSrlList[ player.m_nPlayerSrl ] = script;
				}
			}
		}
		
		public void UpdateMatchPlayerList(F1SimulationEngine.MatchContext context) {
			foreach(KeyValuePair<long, short> kv in context.mStaminaMap) {
				long playerSrl = kv.Key;
				MoMatchPlayer matchPlayer = null;
				if( playerSrlList.TryGetValue(playerSrl, out matchPlayer) ) {
					// Map values are divided by 100 and truncated into the 0–100 slider scale, so
					// 8550 becomes 85.
					matchPlayer.UpdateStamina( (byte)( kv.Value / 100.0f ) );
				}
			}
		}
		
		public void SetHighlight(MatchHighlight info, F1SimulationEngine.CMatchPlayer playerInfo) {
			MoMatchPlayer matchPlayer;
			if(matchPlayerList.TryGetValue(info.nPlayerID, out matchPlayer)) {
				matchPlayer.UpdateMatchPlayer(info, playerInfo);
			}
		}
		
		public void ClearPlayerList() {
			// Rows are destroyed through the ID map only, and then both maps are emptied.
			foreach(KeyValuePair<int, MoMatchPlayer> kv in matchPlayerList) {
				Destroy (kv.Value.gameObject);
			}
			matchPlayerList.Clear();
			playerSrlList.Clear ();
		}
	}
	
	public MoMatchTeam home;
	public MoMatchTeam away;
	private bool isEndMatch;
	
	void Awake() {
		isEndMatch = false;
	}
	
	public void SetMatchData(F1SimulationEngine.CMatchData matchData, bool isPve) {
		home.SetPlayerList (matchData.HomeInfo.squad.Values, isPve, false);
		away.SetPlayerList (matchData.AwayInfo.squad.Values, isPve, false);
	}
	
	public void UpdateMatch(F1SimulationEngine.MatchContext context) {
		home.UpdateMatchPlayerList(context);
		away.UpdateMatchPlayerList(context);
	}
	
	public void AddHighlight(MatchHighlight info, F1SimulationEngine.CMatchPlayer player) {
		if(info.IsHomeTeam) {
			home.SetHighlight(info, player);
		} else {
			away.SetHighlight(info, player);
		}
	}
	
	public void SetEndMatch(MatchRecord _matchRecord, bool isPve) {
		// The flag is only reset in Awake, so later calls return without rebuilding.
		if(isEndMatch)
			return;
		isEndMatch = true;
		home.SetPlayerList (_matchRecord.sHomeTeamRecord.squad.Values, isPve, true);
		away.SetPlayerList (_matchRecord.sAwayTeamRecord.squad.Values, isPve, true);
	}
}
