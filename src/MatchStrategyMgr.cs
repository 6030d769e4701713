/*
 * Manages the in-match strategy screen. GetCMatchPlayer rebuilds UserManager's TeamInfo from the
 * live simulation: players, cards, stamina, injuries, formation, auto-subs and orders. It stores a
 * clone of the formation as the origin copy that later edits are compared against. OpenStrategy
 * runs that rebuild, resets the squad and formation controllers, and shows both teams'
 * substitution cards. IsChangable and IsInactivePlayer decide, from the simulation's player states
 * and card states, which swaps the UI may allow. CheckSubstitutionCount counts the edited
 * substitutions against the cards left before MatchStrategyApply sends them.
 */
using System.Collections.Generic;
using Constant;
using F1SimulationEngine;
using UnityEngine;

public class MatchStrategyMgr : MonoBehaviour
{
	/// <summary>
	/// Position values at or above 24 are bench slots; values below 24 are on the pitch.
	/// </summary>
	private const int SUB_POSITION_START = 24;

	public MatchStrategyClose strategyClose;

	public GameObject goApply;
	public GameObject goInit;
	public GameObject goSquad_UI_Controller;
	public GameObject goFormation_UI_Controller;
	public bool bChagned;
	public GameObject goButtonPanel;

	public MatchStrategyCount strategyCount;
	/// <summary>
	/// Default card counts; the displayed counts come from the match data in OpenStrategy.
	/// </summary>
	public byte nMySubCardCount = 3;
	public byte nOpponentSubCardCount = 3;

	/// <summary>
	/// The team data is rebuilt before the controllers reset, so the controllers read the current
	/// match state.
	/// </summary>
	public void OpenStrategy()
	{
		GetCMatchPlayer();

		strategyClose.OpenStrategy();

		SquadPlayer_UI_Controller pSquadCtrl = goSquad_UI_Controller.GetComponent<SquadPlayer_UI_Controller>();
		if (pSquadCtrl != null)
		{
			pSquadCtrl.Reset();
		}

		SquadFormationSelectController pFormationCtrl = goFormation_UI_Controller.GetComponent<SquadFormationSelectController>();
		if (pFormationCtrl != null)
		{
			pFormationCtrl.OnResetAllFormation();
		}

		MatchSceneManager pMatchMgr = GameObject.Find("MatchSceneManager").GetComponent<MatchSceneManager>();
		SimulationManager kMan = pMatchMgr.m_SimulationManager;
		CMatchDataTeam TeamInfo = kMan.MatchData.HomeInfo;
		CMatchDataTeam OpponentTeamInfo = kMan.MatchData.AwayInfo;

		// Home data always goes in the first slot and away data in the second, whichever side the
		// user manages.
		strategyCount.SetSubstituteTeamName(TeamInfo.StrTeamName, OpponentTeamInfo.StrTeamName);
		strategyCount.SetSubstituteCount(TeamInfo.nSubstitutionCard, OpponentTeamInfo.nSubstitutionCard);
	}

	/// <summary>
	/// Hides this screen and shows the button panel again.
	/// </summary>
	public void CloseStrategy()
	{
		strategyClose.CloseStrategy();

		gameObject.SetActive(false);
		goButtonPanel.SetActive(true);
	}

	/// <summary>
	/// Replaces the shared TeamInfo with a new one. Any edits held in the previous instance are
	/// discarded.
	/// </summary>
	public void GetCMatchPlayer()
	{
		TeamInfo pTeamInfo = new TeamInfo(Singleton<UserManager>.UniqueInstance.UserInfo);
		Singleton<UserManager>.UniqueInstance.TeamInfo = pTeamInfo;

		List<PlayerInfo> pList = pTeamInfo.m_lPlayerList;

		MatchSceneManager pMatchMgr = GameObject.Find("MatchSceneManager").GetComponent<MatchSceneManager>();
		SimulationManager kMan = pMatchMgr.m_SimulationManager;

		int nCsn = Singleton<UserManager>.UniqueInstance.UserInfo.CSN;

		Dictionary<long, CMatchPlayer> CurrentMatchSquad = kMan.MatchData.GetSquad(nCsn);

		MatchContext cxt = kMan.resultContext[pMatchMgr.displayIterator];

		// Starts the current formation slot fresh and clears its order before filling them from
		// the squad.
		pTeamInfo.m_aFormation[pTeamInfo.pUserInfo.nCurrentFormationNum] = new TeamInfo.CFormation(pTeamInfo);

		pTeamInfo.m_aOrder[pTeamInfo.pUserInfo.nCurrentFormationNum].Init();

		int nIndex = 0;
		// Formation slots are filled in the squad dictionary's enumeration order, one per player,
		// starting at index 0.
		foreach (KeyValuePair<long, CMatchPlayer> pair in CurrentMatchSquad)
		{
			CMatchPlayer pMatchplayer = pair.Value;
			PlayerInfo pPlayerInfo = new PlayerInfo(pMatchplayer);

			// League type 0 writes the league stats, 1 the cup, 2 the champions stats, 3 the
			// friendly and 4 PvE. Any other value records no card.
			if (pMatchMgr.nLeagueType == 0)
			{
				SetLeagueTypeCard(ref pPlayerInfo.leagueStatLeague, cxt, pMatchplayer);
			}
			else if (pMatchMgr.nLeagueType == 1)
			{
				SetLeagueTypeCard(ref pPlayerInfo.leagueStatCup, cxt, pMatchplayer);
			}
			else if (pMatchMgr.nLeagueType == 2)
			{
				SetLeagueTypeCard(ref pPlayerInfo.leagueStatChamps, cxt, pMatchplayer);
			}
			else if (pMatchMgr.nLeagueType == 4)
			{
				SetLeagueTypeCard(ref pPlayerInfo.leagueStatPvE, cxt, pMatchplayer);
			}
			else if (pMatchMgr.nLeagueType == 3)
			{
				SetLeagueTypeCard(ref pPlayerInfo.leagueStatFriendly, cxt, pMatchplayer);
			}

			short sCurStamina = 0;
			if (cxt.mStaminaMap.TryGetValue(pair.Key, out sCurStamina))
			{
				// The stored stamina is divided by 100 and truncated. For example, 8750 becomes
				// 87.
				pPlayerInfo.nStamina = (byte)(sCurStamina / 100.0f);
			}

			Injury pPlayerInjury = default(Injury);
			if (cxt.mInjuryMap.TryGetValue(pair.Key, out pPlayerInjury))
			{
				pPlayerInfo.AddInjuryDays(pPlayerInjury);
			}

			pTeamInfo.m_aFormation[pTeamInfo.pUserInfo.nCurrentFormationNum].m_anFormationPlayerSrl[nIndex] = pPlayerInfo.nPlayerSrl;
			pTeamInfo.m_aFormation[pTeamInfo.pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[nIndex++] = (byte)pMatchplayer.m_nPosition;

			pPlayerInfo.pTeamInfo = pTeamInfo;

			pList.Add(pPlayerInfo);
		}

		// Sorting happens after all players are added, so it doesn't change the formation slot
		// order above.
		pList.Sort();

		// Auto-subs, orders and the formation ID come from whichever side has the user's CSN as
		// its home team CSN.
		if (kMan.HomeTeamCSN == nCsn)
		{
			UpdateAutosubInfo(kMan.MatchData.HomeInfo.AutoSubSlotPlayer);
			UpdateOrderInfo(kMan.MatchData.HomeInfo.TeamOrder);
			UpdateAutosubOrderInfo(kMan.MatchData.HomeInfo.AutoSubOrderPlayerSrl);
			pTeamInfo.m_aFormation[pTeamInfo.pUserInfo.nCurrentFormationNum].m_nFormationID = kMan.MatchData.HomeInfo.nformation;
		}
		else
		{
			UpdateAutosubInfo(kMan.MatchData.AwayInfo.AutoSubSlotPlayer);
			UpdateOrderInfo(kMan.MatchData.AwayInfo.TeamOrder);
			UpdateAutosubOrderInfo(kMan.MatchData.AwayInfo.AutoSubOrderPlayerSrl);
			pTeamInfo.m_aFormation[pTeamInfo.pUserInfo.nCurrentFormationNum].m_nFormationID = kMan.MatchData.AwayInfo.nformation;
		}

		// This clone is the origin copy, and MatchStrategyApply reads its values when building the
		// packet.
		pTeamInfo.m_aOriginFormation[pTeamInfo.pUserInfo.nCurrentFormationNum] = pTeamInfo.m_aFormation[pTeamInfo.pUserInfo.nCurrentFormationNum].Clone();
	}

	/// <summary>
	/// Yellow is written first and red overwrites it. A player whose match state is 3 gets card
	/// value 3, which overrides both.
	/// </summary>
	void SetLeagueTypeCard(ref PlayerInfo.TFPlayerLeagueStats _league, MatchContext matchContext, CMatchPlayer pPlayer)
	{
		long playSrl = pPlayer.m_nPlayerSrl;

		if (matchContext.mYellowCardMap.ContainsKey(playSrl))
		{
			_league.bRYCard = (byte)matchContext.mYellowCardMap[playSrl];
		}

		if (matchContext.mRedCardMap.ContainsKey(playSrl))
		{
			_league.bRYCard = (byte)matchContext.mRedCardMap[playSrl];
		}

		if (pPlayer.m_state == 3)
		{
			_league.bRYCard = 3;
		}
	}

	/// <summary>
	/// Writes entries in dictionary order to consecutive slots starting at 0. Slots beyond the
	/// entry count keep their values.
	/// </summary>
	public void UpdateAutosubInfo(Dictionary<byte, long> dictAutosub)
	{
		int nIndex = 0;

		TeamInfo pTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		foreach (KeyValuePair<byte, long> item in dictAutosub)
		{
			pTeamInfo.m_aFormation[pTeamInfo.pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[nIndex] = item.Key;
			pTeamInfo.m_aFormation[pTeamInfo.pUserInfo.nCurrentFormationNum].m_anAutosubPlayerSrl[nIndex] = item.Value;

			nIndex++;
		}
	}

	/// <summary>
	/// Copies exactly 10 auto-sub order serials, so the array must have at least 10 entries.
	/// </summary>
	public void UpdateAutosubOrderInfo(long[] arrAutosubOrder)
	{
		TeamInfo pTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;

		for (int i = 0; i < 10; ++i)
		{
			pTeamInfo.m_aFormation[pTeamInfo.pUserInfo.nCurrentFormationNum].m_anAutoSubOrderPlayerSrl[i] = arrAutosubOrder[i];
		}
	}

	/// <summary>
	/// Fills order kinds 0 to 6 with their levels and keeps a cloned temporary copy of each.
	/// </summary>
	public void UpdateOrderInfo(byte[] order)
	{
		TeamInfo pTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;

		for (byte i = 0; i < 7; ++i)
		{
			pTeamInfo.m_aOrder[i].m_nLevel = order[i];
			pTeamInfo.m_aOrder[i].m_nKind = i;
			pTeamInfo.m_aTempOrder[i] = pTeamInfo.m_aOrder[i].Clone();
		}
	}

	/// <summary>
	/// Card states 2 and 3 both count as red here.
	/// </summary>
	bool HasRedCard(PlayerInfo FromPlayer, Constant.LEAGUE_TYPE nLeagueType)
	{
		byte bCardState = FromPlayer.GetCardState(nLeagueType);

		if (bCardState == 3 || bCardState == 2)
			return true;
		else
			return false;

	}

	/// <summary>
	/// A null on either side allows the move. A SUB_OUT player, or any player not in state 0 in the
	/// simulation, blocks it.
	/// </summary>
	public bool IsChangable(PlayerInfo FromPlayer, PlayerInfo ToPlayer)
	{
		if (FromPlayer == null || ToPlayer == null)
			return true;

		LEAGUE_TYPE nLeagueType = LEAGUE_TYPE.LEAGUETYPE_NORMAL;
		GameObject pMatch = GameObject.Find("MatchSceneManager");
		MatchSceneManager pMatchMgr = pMatch.GetComponent<MatchSceneManager>();
		nLeagueType = (LEAGUE_TYPE)pMatchMgr.nLeagueType;

		if (FromPlayer.Position == Position.SUB_OUT || ToPlayer.Position == Position.SUB_OUT)
		{
			return false;
		}

		// True when exactly one of the two players is on the bench, so the move swaps someone on
		// or off the pitch.
		bool bSubstitution = ((int)FromPlayer.Position >= SUB_POSITION_START && (int)ToPlayer.Position < SUB_POSITION_START) ||
							  ((int)ToPlayer.Position >= SUB_POSITION_START && (int)FromPlayer.Position < SUB_POSITION_START);

		SimulationManager sm = pMatchMgr.m_SimulationManager;

		if (!CheckPlayerState(sm, FromPlayer))
		{
			return false;
		}

		if (!CheckPlayerState(sm, ToPlayer))
		{
			return false;
		}

		// A red-carded player can still swap places among starters or among the bench; only a move
		// between the bench and the pitch is refused.
		if (HasRedCard(FromPlayer, nLeagueType) || HasRedCard(ToPlayer, nLeagueType))
		{
			if (bSubstitution)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// A player counts as inactive if missing from the simulation or not in state 0, marked
	/// SUB_OUT, or red-carded. A null player counts as active.
	/// </summary>
	public bool IsInactivePlayer(PlayerInfo FromPlayer)
	{
		if (FromPlayer == null)
			return false;

		LEAGUE_TYPE nLeagueType = LEAGUE_TYPE.LEAGUETYPE_NORMAL;
		GameObject pMatch = GameObject.Find("MatchSceneManager");
		MatchSceneManager pMatchMgr = pMatch.GetComponent<MatchSceneManager>();
		nLeagueType = (LEAGUE_TYPE)pMatchMgr.nLeagueType;

		SimulationManager sm = pMatchMgr.m_SimulationManager;
		if (!CheckPlayerState(sm, FromPlayer))
		{
			return true;
		}

		if (FromPlayer.Position == Position.SUB_OUT)
		{
			return true;
		}

		if (HasRedCard(FromPlayer, nLeagueType))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Passes only when the simulation has this player and the player's state is 0.
	/// </summary>
	private bool CheckPlayerState(SimulationManager simman, PlayerInfo pPlayer)
	{
		CMatchPlayer pMatchPlayer = simman.MatchData.GetPlayer(pPlayer.nCSN, pPlayer.nPlayerSrl);

		if (pMatchPlayer == null)
		{
			return false;
		}

		if (pMatchPlayer.m_state != 0)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Compares each player's edited position with the match squad's position to count players
	/// leaving the pitch and players joining it.
	/// </summary>
	public bool CheckSubstitutionCount()
	{
		List<long> removePlayers = new List<long>();
		List<long> addPlayers = new List<long>();

		GameObject pMatch = GameObject.Find("MatchSceneManager");
		MatchSceneManager pMatchMgr = pMatch.GetComponent<MatchSceneManager>();
		CMatchDataTeam Data = pMatchMgr.m_SimulationManager.MatchData.GetTeamInfo(Singleton<UserManager>.UniqueInstance.UserInfo.CSN);

		TeamInfo pTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;

		for (int i = 0; i < pTeamInfo.m_lPlayerList.Count; ++i)
		{
			PlayerInfo pInfo = pTeamInfo.m_lPlayerList[i];

			if ((int)pInfo.Position < SUB_POSITION_START && Data.squad[pInfo.nPlayerSrl].m_nPosition >= SUB_POSITION_START)
			{
				removePlayers.Add(pInfo.nPlayerSrl);
			}
			else if ((int)pInfo.Position >= SUB_POSITION_START && Data.squad[pInfo.nPlayerSrl].m_nPosition < SUB_POSITION_START)
			{
				addPlayers.Add(pInfo.nPlayerSrl);
			}
		}

		// Passes only if every player leaving is matched by one joining and the number of
		// substitutions fits the remaining cards. For example, two out and two in with one card
		// left is refused with a message box.
		if (removePlayers.Count == addPlayers.Count && removePlayers.Count <= Data.nSubstitutionCard)
		{
			return true;
		}
		else
		{
			Util.AddMessageBox(96000002, MessageBox.TYPE.OK, null, null, null);
			return false;
		}
	}
}
