/*
 * Runs the match screen as a state machine. Entering Initial sends an enter-room packet, either
 * for a PvE stage or for the next PvP league match. DoSimulate then decodes the server's
 * simulation result, replaces the user's TeamInfo with one built from the match data, and replays
 * events up to the start index. Each display-index packet advances displayIterator through
 * resultNode and resultContext, and updates the broadcast, statistics, formation and player list.
 * The game-end packet and the reward callback meet through alreadyMatchRewarded before the end
 * screen is shown. Leaving goes through the CheckLeaveScene predicate, which asks for
 * confirmation. MatchTeamInfoUtil turns the simulator's match data at one iterator into TeamInfo
 * fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using F1SimulationEngine;
using Ball = F1SimulationEngine.MatchContext;
using EventId = F1SimulationEngine.EventNodeID;

using Log = F1Logger.Logger;

public class MoMatchScreenManager : FiniteStateScene<MoMatchScreenManager.State, MoMatchScreenManager.Trigger>
{
	/// <summary>
	/// Transitions set up below: Initial and Leave go to Match on GoMatch. Match goes to Leave,
	/// Strategy, Resuming or Retry on GoPrev, GoStrategy, Resume or Retry. Strategy goes to Match,
	/// Resuming or Leave. Resuming goes to Match. Retry permits no trigger.
	/// </summary>
	public enum State
	{
		Initial,
		Leave, Match, Strategy,
		
		Resuming,
		Retry
	}
	public enum Trigger
	{
		GoPrev, GoMatch, GoStrategy,
		Resume,
		Retry
	}
	/// <summary>
	/// The mainbar listener is bound to this method once in __OnInit. Each state then swaps the
	/// OnBackbuttonClick delegate instead of rebinding the UI listener.
	/// </summary>
	void _ImplOnBackbuttonClick(GameObject go) {
		if( OnBackbuttonClick != null )
			OnBackbuttonClick(go);
	}
	public System.Action<GameObject> OnBackbuttonClick; 
	/// <summary>
	/// Set to true by either confirmation dialog, PvP as well as PvE. CheckLeaveScene clears it
	/// again when it lets the scene change through.
	/// </summary>
	private bool leaveIsConfirmedWhenPve = false;
	/// <summary>
	/// Keeps CheckLeaveScene from sending CI_ExitRoom a second time. __OnRetry sets it as well
	/// after sending its own exit.
	/// </summary>
	private bool isAlreadyRoomExit = false;


	#region public states
	public GameObject matchRoot;
	
	public MoBroadcastings broadcasting;
	public MoStatistics statisticsUpdater;
	public MoMatchFormation formation;
	public MoMatchPlayerList playerList;
	
	public MoMatchScreenBottom bottom;
	public MoMatchSkipPopup skipPopup;
	public MoMatchSkipMenu skipMenu;

	private RewardInfo rewardInfo;
	/// <summary>
	/// Set by _OnMatchReward. Once true, leaving asks no confirmation, and a game-end packet goes
	/// straight to _GoEndMatch.
	/// </summary>
	private bool alreadyMatchRewarded = false;
	
	public MoMainbarSetter mainbar;

	/// <summary>
	/// In PvP these three are copied from the next single league in __OnInit. In PvE they keep
	/// their existing values. nLeagueType is cast to LEAGUE_TYPE for card and red-card lookups.
	/// </summary>
	public byte nLeagueType;
	public byte nRound;
	public byte nMatchSlot;
	public bool IsPvE = false;
	string strHomeFacebookID;
	string strAwayFacebookID;

	/// <summary>
	/// Holds the TeamInfo that was current before DoSimulate assigned a newly built object, so
	/// RollBackSquadInfo can put the original back.
	/// </summary>
	TeamInfo					BackupTeamInfo;

	[SerializeField] RewardUi rewardUi;
	private MatchSceneEffectManager effectManager;
	#endregion

	#region Singleton
	public static MoMatchScreenManager instance{get;internal set;}
	// Simulation manager 이거 왜 이렇게 만들었나..ㅡㅡ;; 
	public SimulationManager m_SimulationManager{get;internal set;}

	private bool requestedExitRoom{get;set;}

	/// <summary>
	/// The skip menu starts hidden, and a click on its collider hides it again. The effect manager
	/// is created on a new GameObject only if none is assigned.
	/// </summary>
	void Awake(){
		instance = this;

		requestedExitRoom = false;
		
		m_SimulationManager = new SimulationManager();
		m_SimulationManager.Init();

		skipMenu.SetVisible(false);
		
		skipMenu.collider.onClick = (GameObject go)=>{
			skipMenu.SetVisible(false);
		};


		broadcasting.messageView.ResetCommentary();

		if( effectManager == null ){
			GameObject goEffectManager = new GameObject();
			effectManager = goEffectManager.AddComponent<MatchSceneEffectManager>();
		}
	}
	#endregion

	#region MatchTeamInfo
	public void BackupMatchOriginal(){
		BackupTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
	}
	
	public void RollBackSquadInfo(){
		Singleton<UserManager>.UniqueInstance.TeamInfo = BackupTeamInfo;
		Debug.Log("Rollback");
	}
	#endregion

	#region simulator
		/// <summary>
		/// Index into resultNode and resultContext of the last displayed event. OnStartIterator
		/// sets it to -1 before replaying, and IsGameBegin treats any value of 0 or more as
		/// started.
		/// </summary>
		public short displayIterator{get;internal set;}

		public SimulBroadcastCallback OnSimulBraodcast;
		private bool outOfDateMatchTeamInfo = true;
		
		/// <summary>
		/// Rewrites the user's current TeamInfo in place through MatchTeamInfoUtil.Sync, using the
		/// context at displayIterator.
		/// </summary>
		public void SyncMatchTeamInfo(){
			new MatchTeamInfoUtil()
				.LeagueType((Constant.LEAGUE_TYPE)nLeagueType)
				.UserInfo(Singleton<UserManager>.UniqueInstance.UserInfo)
				.Simulator(m_SimulationManager, displayIterator)
				.Sync(Singleton<UserManager>.UniqueInstance.TeamInfo);
		}

		public delegate void SimulBroadcastCallback(int time, EventNode node, Ball ball, MatchStatistics homeStats, MatchStatistics awayStats, bool isHome ); 
		/// <summary>
		/// A new subscriber is added to OnSimulBraodcast and then called once with the current
		/// event, score and minute. It starts in step, and OnDisplay calls it for each later event.
		/// Outside a running simulation nothing is subscribed.
		/// </summary>
		public void JoinAndGetSimulBroadcast( SimulBroadcastCallback aOnSimul ){
			if (!IsSimulate){
				Debug.LogError("Broadcasting is only be available in match not in end match.");
				return;
			}

			OnSimulBraodcast += aOnSimul;

			EventNode lNode = m_SimulationManager.resultNode[displayIterator];
			Ball lBall = m_SimulationManager.resultContext[displayIterator];

			MatchStatistics homeStat = record.GetStatistics(m_SimulationManager.HomeTeamCSN);
			MatchStatistics awayStat = record.GetStatistics(m_SimulationManager.AwayTeamCSN);

			aOnSimul( simulTimeInMin, lNode, lBall, homeStat, awayStat, m_SimulationManager.MatchData.IsHomeTeam(lBall.playerA.m_nCSN));
		}

		/// <summary>
		/// The simulation manager, match data and match setting read from the same packet in this
		/// order, followed by the 2-byte start index. The reads must stay in the packet's field
		/// order. Removing __OnGoMathError here means an exit-room event after this point no longer
		/// forces GoPrev.
		/// </summary>
		public void DoSimulate(NetworkModule.InPacket iPacket){
			Util.DeleteLoadingEffect();

			Singleton<PacketHandler>.UniqueInstance.OnExitRoomEvent.handler -= __OnGoMathError;

			outOfDateMatchTeamInfo = true;

			m_SimulationManager.DecodeFrom(iPacket);
			m_SimulationManager.MatchData.DecodeFrom(iPacket);
			m_SimulationManager.MatchSetting.DecodeFrom(iPacket);

			_SyncMatchData(m_SimulationManager.MatchData);

			short lStartIterator = (short)iPacket.Decode2();

			var builder = new MatchTeamInfoUtil()
				.LeagueType((Constant.LEAGUE_TYPE)nLeagueType)
				.UserInfo(Singleton<UserManager>.UniqueInstance.UserInfo)
				.Simulator(m_SimulationManager, displayIterator);

			// The user's TeamInfo is replaced by a new object built from the match squad.
			// BackupTeamInfo, taken in __OnInit, still refers to the previous one.
			Singleton<UserManager>.UniqueInstance.TeamInfo = builder.Build();


			OnStartIterator(lStartIterator);

			// Live display-index and game-end packets are handled only after the replay above has
			// set displayIterator and record.
			MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(Protocol.EINTERCLIENT.IC_DisplayIndex, OnDisplayIterator);
			MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(Protocol.EINTERCLIENT.IC_GameEnd, _RequestEndMatch);
		}

		/// <summary>
		/// Resets the clock and counters and starts a fresh MatchRecord. It then replays indices 0
		/// through startIterator inclusive without effects, so a late or resumed client catches up.
		/// Example: startIterator 3 calls OnDisplay for 0, 1, 2 and 3, leaving displayIterator at
		/// 3.
		/// </summary>
		private void OnStartIterator(short startIterator){

			displayIterator = -1;
			simulTime = 0;
			simulTimeInMin = 0;
			lastHighlightCount = 0;

			record = new MatchRecord(m_SimulationManager.MatchData);

			for (short i = 0; i <= startIterator; i++)
				OnDisplay(i, false);
			
			TransactionTimeStamp = ServerTimer.Now;
		}

        /// <summary>
        /// A repeated index is ignored. A jump fills the gap silently and shows effects only for
        /// the newest event. Example: displayIterator 4 and a packet with 7 display 5 and 6 without
        /// effects, then 7 with effects. An index below the current one displays only that index.
        /// </summary>
        public void OnDisplayIterator(NetworkModule.InPacket iPacket)
		{
			Util.DeleteLoadingEffect();

			short iterator = (short)iPacket.Decode2();

			if(iterator == displayIterator)
				return;

			if(iterator - displayIterator > 1)
			{
				for(short i = (short)(displayIterator + 1); i < iterator; ++i)
					OnDisplay(i, false);
			}
			OnDisplay(iterator, true);

			TransactionTimeStamp = ServerTimer.Now;
		}

		/// <summary>
		/// Sum of each node's nTimeforRealGame, divided by 60 for the shown minute. Example: a
		/// total of 170 gives 2.83, which RoundToInt turns into minute 3.
		/// </summary>
		int simulTime;
		int simulTimeInMin;
		/// <summary>
		/// highlight count before the latest Analyze call. The highlight loop in OnDisplay uses it
		/// to add only entries appended by that call.
		/// </summary>
		int lastHighlightCount;
		MatchRecord record;

		/// <summary>
		/// Processes one event. It advances the clock, lets Analyze append to record, updates the
		/// broadcast and subscribers, applies substitutions, then adds the new highlights. Effects
		/// run only when bShowEffect is true, which is the live case.
		/// </summary>
		void OnDisplay(short iterator, bool bShowEffect)
		{
			displayIterator = iterator;
			outOfDateMatchTeamInfo = true;

			EventNode lNode = m_SimulationManager.resultNode[displayIterator];
			Ball lBall = m_SimulationManager.resultContext[displayIterator];

			simulTime += lNode.nTimeforRealGame;
			simulTimeInMin = Mathf.RoundToInt(simulTime / 60.0f);

			// Must be captured before Analyze. Taken afterwards, it would equal the new count and
			// the highlight loop below would add nothing.
			lastHighlightCount = record.highlight.Count;
			m_SimulationManager.Analyze(displayIterator, lNode, lBall, record, simulTime);

			MatchStatistics homeStat = record.GetStatistics(m_SimulationManager.HomeTeamCSN);
			MatchStatistics awayStat = record.GetStatistics(m_SimulationManager.AwayTeamCSN);

			bool isHome = m_SimulationManager.MatchData.IsHomeTeam(lBall.playerA.m_nCSN);

			//running on match
			broadcasting.Print(simulTimeInMin, lNode, lBall, homeStat.Goal, awayStat.Goal, homeStat.ShootoutGoal, awayStat.ShootoutGoal, isHome);

			if (OnSimulBraodcast != null)
				OnSimulBraodcast( simulTimeInMin, lNode, lBall, homeStat, awayStat, isHome );

			CheckSubstitution(lNode);

			//Update
			playerList.UpdateMatch(lBall);
			if (record.highlight.Count > 0)
			{
				// Covers only the entries Analyze just appended. Example: 3 highlights before and
				// 5 after adds indices 3 and 4.
				for( int i=lastHighlightCount; i<record.highlight.Count; i++ ){
					var highlight = record.highlight[i];

					broadcasting.AddHighlight(highlight);
					playerList.AddHighlight(highlight, record.FindMatchPlayer(highlight.nPlayerSrl));
				}
			}
			statisticsUpdater.UpdateStatistics(homeStat, awayStat);

			formation.UpdateEvaluation();

			if (bShowEffect)
				effectManager.UpdateEvent(m_SimulationManager.MatchData, record, lastHighlightCount, lNode, lBall);
			
			// 내드로는 이벤트가 왔을때 전반 스킵은 막는다.

			if( lNode.Id == EventId.eEvent1stHalfTime ){
				
				// Once the first-half-time event is seen, OnSkipClicked switches from the skip
				// menu to the second-half popup.
				halfIterator = 1;	// from	0
			}

			// halfIterator is only ever set to a nonzero value here, so from that point every
			// event hides the skip menu.
			if( halfIterator != 0 )
				skipMenu.SetVisible(false);
		}

		/// <summary>
		/// A penalty-shootout event fires GoMatch and hides the bottom bar. A substitution event
		/// updates the squad of the team whose manager CSN matches. The incoming player takes the
		/// new position, the outgoing player becomes SUB_OUT, and both get state 0. The score
		/// header, player list and formation are then redrawn.
		/// </summary>
		void CheckSubstitution(EventNode node)
		{
			if (node.Id == EventId.eEventPenaltyShootout) {
				//승부차기 시작
				Fire(Trigger.GoMatch);
				SetActiveStrategyButton(false);
				return;
			}

			EventNodeSubstitution lSub = node as EventNodeSubstitution;
			if (lSub == null)
				return;

			bool bIsHomeTeam = (lSub.subs.ManagerCSN == m_SimulationManager.HomeTeamCSN);
			CMatchData pMatchData = m_SimulationManager.MatchData;
			CMatchDataTeam pMatchTeam = bIsHomeTeam ? pMatchData.HomeInfo : pMatchData.AwayInfo;
			
			MoMatchTeamSetter pTeamSetter = bIsHomeTeam ? broadcasting.homeTeam : broadcasting.awayTeam;
			MoMatchPlayerList.MoMatchTeam pPlayerList = bIsHomeTeam ? playerList.home : playerList.away;

			Substitute subs = lSub.subs;

			foreach(var p in pMatchTeam.squad) {
				var lMatchPlayer = p.Value;

				if(p.Value.m_nPlayerSrl == subs.InPlayerSrl) {
					lMatchPlayer.m_nPosition = (byte)subs.InPostion;
					lMatchPlayer.m_state = 0;
				}
				
				if(p.Value.m_nPlayerSrl == subs.OutPlayerSrl) {
					lMatchPlayer.m_nPosition = (byte)Position.SUB_OUT;
					lMatchPlayer.m_state = 0;
				}
			}


			//Print role
			pTeamSetter.UpdateTeamScore(pMatchTeam);
			pPlayerList.SetPlayerList(pMatchTeam.squad.Values, IsPvE);
			formation.SetMatchData(m_SimulationManager.MatchData);
		}

		/// <summary>
		/// The interim data and a full CMatchData are decoded from the same packet in that order.
		/// The away team is applied before the home team, each list is rebound, and _SyncStrategy
		/// then notifies listeners and refreshes TeamInfo.
		/// </summary>
		public void DoChangeInterim(NetworkModule.InPacket iPacket)
		{
			m_SimulationManager.DecodeInterim(iPacket);

			var lMatchData = new CMatchData();
			lMatchData.DecodeFrom(iPacket);


			m_SimulationManager.UpdateMatchDataTeam(lMatchData.AwayInfo);
			playerList.away.SetPlayerList(lMatchData.AwayInfo.squad.Values, IsPvE);

			m_SimulationManager.UpdateMatchDataTeam(lMatchData.HomeInfo);
			playerList.home.SetPlayerList(lMatchData.HomeInfo.squad.Values, IsPvE);

			formation.SetMatchData(m_SimulationManager.MatchData);

			_SyncStrategy();
		}

		public void DoChangeInterimError(SIMULATION_ERROR ret)
		{
			// Fired before the message box so that anything waiting on the strategy apply is
			// released on failure too.
			strategyApplyEvent.Fire();
			
			switch (ret)
			{
				case SIMULATION_ERROR.SUBSTITUTION_COUNT:
					Util.AddMessageBox(250034, MessageBox.TYPE.OK);
					break;
				case SIMULATION_ERROR.SUBSTITUTION_MISS:
					Util.AddMessageBox(250100, MessageBox.TYPE.OK);
					break;
				case SIMULATION_ERROR.NEED_MORE_TIME:
					Util.AddMessageBox(250103, MessageBox.TYPE.OK);
					break;
				case SIMULATION_ERROR.PENALTY_SHOOTOUT_TIME:
					Util.AddMessageBox(250102, MessageBox.TYPE.OK);
					break;
				// NONE shows no box. Any code not listed gets the default box.
				case SIMULATION_ERROR.NONE: break;
				default:
					Util.AddMessageBox(250101, MessageBox.TYPE.OK);
					break;
			}
		}

		void _SyncStrategy(){
			strategyApplyEvent.Fire();
			outOfDateMatchTeamInfo = true;
			SyncMatchTeamInfo();
		}

		/// <summary>
		/// The Facebook user texture is passed only in PvE with Facebook enabled, otherwise null.
		/// The PvE difficulty goes to the home header only in PvE, but the effect manager always
		/// receives the difficulty value.
		/// </summary>
		void _SyncMatchData(CMatchData _data){
		

			UnityEngine.Texture lTextureure = null;
			if(IsPvE && UtilObject.UniqueInstance.UseFacebook) {
				lTextureure = MonoSingleton<FacebookController>.UniqueInstance.UserTexture;
			}


			broadcasting.SetMatchData(_data, strHomeFacebookID, strAwayFacebookID, lTextureure);
			formation.SetMatchData(_data);
			playerList.SetMatchData(_data, IsPvE);

			if (IsPvE)
			{
				int diff = m_SimulationManager.MatchSetting.DifficultyForPVE;
				broadcasting.homeTeam.SetPvEDifficult(diff);
			}
			effectManager.MatchStart(_data, IsPvE, m_SimulationManager.MatchSetting.DifficultyForPVE);
		}

		/// <summary>
		/// A _toSerial of 0 checks a single player. That player is changeable unless
		/// IsInactivePlayer says otherwise, and a player missing from TeamInfo counts as
		/// changeable.
		/// </summary>
		public bool IsPlayerChangeale(long _fromSerial, long _toSerial)
		{
			if (_toSerial == 0)
			{
				TeamInfo lTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
				PlayerInfo lFromPlayer = lTeamInfo.GetPlayerBySrl(_fromSerial);
				return !IsInactivePlayer(lFromPlayer);
			}

			return ArePlayersChangeable(_fromSerial, _toSerial);
		}

		/// <summary>
		/// Players not found in TeamInfo are allowed. After that, a swap is refused if either
		/// player is SUB_OUT or not in normal state. A swap where one position is at or above 24
		/// and the other below 24 also needs neither player to have a red card. Example: positions
		/// 25 and 3 need the red-card check, while 25 and 26 return true without it.
		/// </summary>
		public bool ArePlayersChangeable(long _fromSerial, long _toSerial)
		{
			TeamInfo lTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
			PlayerInfo lFromPlayer = lTeamInfo.GetPlayerBySrl(_fromSerial);
			PlayerInfo lToPlayer = lTeamInfo.GetPlayerBySrl(_toSerial);

			if (lFromPlayer == null || lToPlayer == null)
				return true;

			if (lFromPlayer.Position == Position.SUB_OUT || lToPlayer.Position == Position.SUB_OUT)
				return false;

			CMatchData lMatchData = m_SimulationManager.MatchData;
			if (!lMatchData.IsPlayerNormalState(lFromPlayer.nCSN, lFromPlayer.nPlayerSrl) || !lMatchData.IsPlayerNormalState(lToPlayer.nCSN, lToPlayer.nPlayerSrl))
				return false;

			bool bBenchSwap = ((int)lFromPlayer.Position >= 24 && (int)lToPlayer.Position < 24) || ((int)lToPlayer.Position >= 24 && (int)lFromPlayer.Position < 24);
			if (bBenchSwap)
			{
				Constant.LEAGUE_TYPE lLeagueType = (Constant.LEAGUE_TYPE)nLeagueType;
				return !lFromPlayer.HasRedCard(lLeagueType) && !lToPlayer.HasRedCard(lLeagueType);
			}

			return true;
		}

		/// <summary>
		/// Null counts as active. A player is inactive when missing from match data, in a nonzero
		/// match state, SUB_OUT, or red-carded for the current league type.
		/// </summary>
		public bool IsInactivePlayer(PlayerInfo FromPlayer)
		{
			if (FromPlayer == null)
				return false;

			Constant.LEAGUE_TYPE lLeagueType = (Constant.LEAGUE_TYPE)nLeagueType;

			if (!CheckPlayerState(FromPlayer))
				return true;

			if (FromPlayer.Position == Position.SUB_OUT)
				return true;

			if (FromPlayer.HasRedCard(lLeagueType))
				return true;

			return false;
		}

		/// <summary>
		/// Passes only when the match data has the player and its m_state is 0. CheckSubstitution
		/// resets m_state to 0 for both players of a substitution.
		/// </summary>
		bool CheckPlayerState(PlayerInfo pPlayer)
		{
			CMatchPlayer lMatchPlayer = m_SimulationManager.MatchData.GetPlayer(pPlayer.nCSN, pPlayer.nPlayerSrl);
			if (lMatchPlayer == null)
				return false;

			if (lMatchPlayer.m_state != 0)
				return false;

			return true;
		}

		bool HasRedCard(PlayerInfo FromPlayer)
		{
			// Card states 2 and 3 both count as a red card here.
			byte lCardState = FromPlayer.GetCardState((Constant.LEAGUE_TYPE)nLeagueType);
			return lCardState == 3 || lCardState == 2;
		}
	#endregion

	#region Leave
	/// <summary>
	/// 0 for the first half. OnDisplay sets it to 1 on the first-half-time event, and OnSkipClicked
	/// uses it to pick the skip menu or the second-half popup.
	/// </summary>
	public short halfIterator = 0;
	
	#endregion



	


	#region ConfigureState 
	/// <summary>
	/// Every state is configured before the machine starts. Initial is returned as the starting
	/// state, which runs __OnInit.
	/// </summary>
	protected override State onInitStates_()
	{
		__ConfigureInitial();
		__ConfigureLeave();
		__ConfigureMatch();
		__ConfigureStrategy();
		__ConfigureResuming();
		__ConfigureRetry();

		return State.Initial;
	}

	//This is magically booted. See onInitStates()
	void __ConfigureInitial()
	{
		Configure(State.Initial)
			.OnEnter(__OnInit)
			.Permit(Trigger.GoMatch, State.Match);
	}
	/// <summary>
	/// Registers callbacks, backs up TeamInfo, installs the leave predicate, sends the enter-room
	/// packet, starts the ambience sound, subscribes the exit-room error handler, and finally fires
	/// GoMatch. If PvP has no next match, it returns before sending anything and stays in Initial
	/// with the loading effect shown.
	/// </summary>
	void __OnInit()
	{

		Util.LoadingEffect(0);

		FFMobileManager.UniqueInstance.EnableWakeupMode(true);

		Singleton<PacketHandler>.UniqueInstance.OnMatchRewardAction = _OnMatchReward;

		BackupMatchOriginal();

		UtilObject.UniqueInstance.SceneChangePredicate = CheckLeaveScene;
		
		mainbar.backButtonListener.onClick = _ImplOnBackbuttonClick;
		OnBackbuttonClick = __OnBackButtonClick;

		matchRoot.SetActive(true);

		NetworkModule.OutPacket enterRoomPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_EnterRoom);

		SingleLeague singleLeague = null;
		// Packet layout in both branches: a 4-byte league id, three single bytes for type, round
		// and slot, then a 4-byte stage id. PvE zeroes the league fields and sends the stage. PvP
		// sends the league fields and a stage of 0.
		if (Singleton<UserManager>.UniqueInstance.PveInfo.State == StateStageSelect.STATE_PVE_IN_GAME)
		{
			enterRoomPacket.Encode4(0);              // league id
			enterRoomPacket.Encode1(0);            // league type
			enterRoomPacket.Encode1(0); // round
			enterRoomPacket.Encode1(0);          // match slot
			
			var pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;
			int selectedStageID = 0;
			// A nonzero all-star stage id takes precedence over the selected tour stage.
			if (pveInfo.nAllStarStageID == 0)
			{
				selectedStageID = pveInfo.GetSelectedStageID();
			}
			else
			{
				selectedStageID = pveInfo.nAllStarStageID;
			}

			strHomeFacebookID = string.Empty;
			strAwayFacebookID = string.Empty;
			enterRoomPacket.Encode4(selectedStageID);
			IsPvE = true;
		}
		else
		{
			// 이게 리플레이로 갈 수도 있다는건데....
			singleLeague = Singleton<UserManager>.UniqueInstance.PvpInfo.GetNextMatch(0.0f);
			if (singleLeague == null)
			{
				Debug.LogError("SINGLE LEAGUE IS NULL");
				return;
			}

			enterRoomPacket.Encode4(singleLeague.nLeagueID);              // league id
			enterRoomPacket.Encode1((byte)singleLeague.nLeagueType);            // league type
			enterRoomPacket.Encode1(singleLeague.nRound); // round
			enterRoomPacket.Encode1(singleLeague.nMatchSlot);          // match slot
			enterRoomPacket.Encode4(0);              // selected stage id
			
			strHomeFacebookID = singleLeague.homeUser.strFacebookID;
			strAwayFacebookID = singleLeague.awayUser.strFacebookID;
			nLeagueType = (byte)singleLeague.nLeagueType;
			nRound = singleLeague.nRound;
			nMatchSlot = singleLeague.nMatchSlot;
			IsPvE = false;

			// FOR RESUMING
			Singleton<UserManager>.UniqueInstance.PveInfo.State = StateStageSelect.STATE_PVP_IN_GAME;
		}

		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(enterRoomPacket, Protocol.EINTERCLIENT.NUM_IC);
		UtilObject.UniqueInstance.SetTempData(Constant.TempData.TempEnterRoomPacket, enterRoomPacket);

		MonoSingleton<SoundManager>.UniqueInstance.StopBgm();
		MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.SFX_Match_Ambience, true);

		broadcasting.Activate(IsPvE, singleLeague);

		statisticsUpdater.Reset();

		Singleton<PacketHandler>.UniqueInstance.OnExitRoomEvent.handler += __OnGoMathError;

		Fire(Trigger.GoMatch);
	}

    

    /// <summary>
    /// Default back handler, used outside Match, when leaving Match and when leaving Strategy. It
    /// goes to Leave with no confirmation of its own.
    /// </summary>
    void __OnBackButtonClick(GameObject firer){
		Fire(Trigger.GoPrev);
	}

	public void GoMatch(){
		Fire(Trigger.GoMatch);
	}


	//Leave------------------------------

	//You have access to all:
	//-transitions -> statesof enter/exit
	//This is called after initSate()
	void __ConfigureLeave()
	{
		Configure(State.Leave)
		.OnEnter(__OnLeave)
		.Permit(Trigger.GoMatch, State.Match);
	}

	void __OnLeave()
	{
		// The tag is passed to CheckChangeInformation as the scene to change to: "Tour" after PvE,
		// "Main" otherwise.
		string lTag = IsPvE ? "Tour" : "Main";

		// Read before CheckChangeInformation, because CheckLeaveScene, the installed predicate,
		// clears leaveIsConfirmedWhenPve when it lets the change through.
		bool asksConfirm = UtilObject.UniqueInstance.SceneChangePredicate != null && !alreadyMatchRewarded && !leaveIsConfirmedWhenPve;

		UtilObject.UniqueInstance.CheckChangeInformation(lTag);

		// While the leave confirmation is pending, the scene goes back to the match view; a
		// confirmation then changes the scene directly.
		if (asksConfirm)
			Fire(Trigger.GoMatch);
	}



	//This is called when command is called SceneChange.
	bool CheckLeaveScene( string s )
	{
		if( !alreadyMatchRewarded && !leaveIsConfirmedWhenPve ) {
			var m = IsPvE ? 250105 : 250106;
			Util.AddMessageBox(m, MessageBox.TYPE.OK_CANCEL,
				() => {
					leaveIsConfirmedWhenPve = true;
					UtilObject.UniqueInstance.CheckChangeInformation(s);
				});
			return false;
		}
		else {
			leaveIsConfirmedWhenPve = false;
		}

		Singleton<PacketHandler>.UniqueInstance.OnMatchRewardAction = null;

		RollBackSquadInfo();

		if( IsPvE ){
			// An all-star stage is cleared completely and returns to continent select. An ordinary
			// PvE stage only goes back to the tour.
			if( Singleton<UserManager>.UniqueInstance.PveInfo.nAllStarStageID != 0 ){
				Singleton<UserManager>.UniqueInstance.PveInfo.nAllStarStageID = 0;
				Singleton<UserManager>.UniqueInstance.PveInfo.ExitTour();
				Singleton<UserManager>.UniqueInstance.PveInfo.ResetPvEID();
				Singleton<UserManager>.UniqueInstance.PveInfo.State = StateStageSelect.STATE_CONTINENTSELECT;
			}
			else{
				Singleton<UserManager>.UniqueInstance.PveInfo.GoBackToTour();
			}
			
		}
		else{
			Singleton<UserManager>.UniqueInstance.PveInfo.ExitTour();
		}

		FFMobileManager.UniqueInstance.EnableWakeupMode(false);

		if (!isAlreadyRoomExit) {
			new PacketSender(Protocol.ECLIENTINTER.CI_ExitRoom).Run();
            isAlreadyRoomExit = true;
        }
        
		return true;
	}
	#endregion


	#region RetryState
	void __ConfigureRetry()
	{
		Configure(State.Retry)
			.OnEnter(__OnRetry)
			;
	}


	/// <summary>
	/// Tears the match down like a leave, then sets the PvE in-game state so the reloaded scene's
	/// __OnInit takes the PvE branch again. The exit-room handler is subscribed before the exit
	/// packet is sent, so the reply reloads "Match".
	/// </summary>
	void __OnRetry()
	{
		Singleton<PacketHandler>.UniqueInstance.OnMatchRewardAction = null;

		RollBackSquadInfo();
		Singleton<UserManager>.UniqueInstance.PveInfo.GoBackToTour();

		Singleton<UserManager>.UniqueInstance.PveInfo.State = StateStageSelect.STATE_PVE_IN_GAME;

		FFMobileManager.UniqueInstance.EnableWakeupMode(false);

		Singleton<PacketHandler>.UniqueInstance.OnExitRoomEvent.handler += __OnExitRoomConfirmed;
        
        
        new PacketSender(Protocol.ECLIENTINTER.CI_ExitRoom).Run();

		isAlreadyRoomExit = true;
	}

	/// <summary>
	/// Reinstalls the leave predicate before loading the match scene again.
	/// </summary>
	void __OnExitRoomConfirmed() {
		UtilObject.UniqueInstance.SceneChangePredicate = CheckLeaveScene;
		Util.LoadLevel("Match");
	}

	/// <summary>
	/// Called by name through the UIButtonMessage set in SetPveRetry. Retry is refused outside PvE,
	/// without reward info, or after a win. It also stops quietly when CheckEnterPossiblePvE fails.
	/// </summary>
	void OnPveRetry()
	{
		if (!IsPvE || rewardInfo == null || rewardInfo.myOutcome == MatchReward.Outcome.MYOUTCOME_WIN) {
			Log.LogError("Can't retry pve game");
			return;
		}

		if (!Singleton<UserManager>.UniqueInstance.CheckEnterPossiblePvE())
			return;

		Fire(Trigger.Retry);
	}
	#endregion

	#region 

	void __ConfigureResuming()
	{
		Configure(State.Resuming)
			.OnEnter(__OnResuming)
			.OnExit(__OnExitResuming)
			.Permit(Trigger.GoMatch, State.Match)
			;
	}

	/// <summary>
	/// Shows the loading effect, puts the match root back on screen and returns to Match at once.
	/// __OnExitResuming removes the loading effect on that transition.
	/// </summary>
	void __OnResuming()
	{
		Util.LoadingEffect(0);
		Log.Log("~~~~MatchSceneManager~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~ Focus ");
		
		matchVisible = true;
		
		Fire(Trigger.GoMatch);
	}

	void __OnExitResuming()
	{	
		Util.DeleteLoadingEffect();
	}


	/// <summary>
	/// IsGameBegin is checked first, so IsGameEnd is never reached from here with displayIterator
	/// at -1.
	/// </summary>
	public bool IsSimulate{
		get{
			return IsGameBegin() && !IsGameEnd();
		}
	}
	public bool IsGameBegin(){
		return displayIterator >= 0;
	}
	public bool IsGameEnd(){
		// The count test comes first and the || short-circuits, so the last index never needs a
		// node lookup. Example: with 100 nodes, displayIterator 99 is the end, and so is any
		// earlier index whose node is game over.
		return displayIterator >= m_SimulationManager.resultNode.Count-1 || 
				m_SimulationManager.resultNode[displayIterator].Id == EventId.eEventGameOver;
	}

	//attach on appwillmigrate
	void _OnApplicationResume(){
		if(!MonoSingleton<NetworkManager>.UniqueInstance.IsConnected){
			Util.DeleteLoadingEffect();
			Util.LoadLevelConnectError();
		}

		if( IsSimulate )
			Fire(Trigger.Resume);
	}

	//attach on background
	void _OnApplicationPause(){
		if(IsPvE || Application.isEditor)
			UnityEngine.Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~Send MatchPause ");
	}

	/// <summary>
	/// Unity calls this with true when the app goes to the background and false when it returns.
	/// </summary>
	void OnApplicationPause(bool paused){
		UnityEngine.Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~On Application Pause " + paused);
		if(paused)
			_OnApplicationPause();
		else
			_OnApplicationResume();
	}
	#endregion


	#region show/hide matchScene
	/// <summary>
	/// Hiding moves the root to a y of 100000 instead of deactivating it, so its components stay
	/// active. Visibility is judged by whether localPosition is zero, and setting the current value
	/// does nothing.
	/// </summary>
	public bool matchVisible{
		set{
			bool b = matchRoot.transform.localPosition == Vector3.zero;
			if(b == value)
				return;
			if( value ){
				matchRoot.SetActive(true);
				matchRoot.transform.localPosition = Vector3.zero;
			}
			else{
				matchRoot.SetActive(true);
				Vector3 far = new Vector3(0f, 100000f, 0f);
				matchRoot.transform.localPosition = far;
			}
		}
	}
	#endregion


	#region matchState
	void __ConfigureMatch()
	{
		Configure(State.Match)
			.OnEnter(__OnMatch)
			.OnExit(__OnExitMatch)
			.Permit(Trigger.GoPrev, State.Leave)
			.Permit(Trigger.GoStrategy, State.Strategy)
			.Permit(Trigger.Resume, State.Resuming)
			.Permit(Trigger.Retry, State.Retry)
			;
	}

	/// <summary>
	/// Shows the skip and strategy bar, and routes back clicks through the confirmation check.
	/// </summary>
	void __OnMatch()
	{
		matchVisible = true;
		SetActiveStrategyButton(true, true);
		OnBackbuttonClick = __OnCheckedBackButtonClick;
	}

	void  __OnExitMatch()
	{
		SetActiveStrategyButton(false);
		OnBackbuttonClick = __OnBackButtonClick;
	}

	/// <summary>
	/// Subscribed in __OnInit and removed in DoSimulate, so it acts only on an exit-room event
	/// before simulation data arrives. Clearing the predicate lets Leave change scenes without a
	/// confirmation box.
	/// </summary>
	void __OnGoMathError()
	{
		UtilObject.UniqueInstance.SceneChangePredicate = null;
		Fire(Trigger.GoPrev);
	}

	//Matching state.
	void __OnCheckedBackButtonClick(GameObject firer){
		if (IsSimulate) {

			var m = IsPvE ? 250105 : 250106;
			
			Util.AddMessageBox(m, MessageBox.TYPE.OK_CANCEL,
								__OnConfirmGoPrev);
		} else {
            Fire(Trigger.GoPrev);
		}
	}

	void __OnConfirmGoPrev() {
		leaveIsConfirmedWhenPve = true;
		Fire(Trigger.GoPrev);
	}
	#endregion

	#region Do Simulate


	#region Strategy

	#endregion


	/// <summary>
	/// Three outcomes. Disabled hides the bar. bSimulate shows skip, in PvE only, and strategy.
	/// Otherwise the retry button appears only for PvE with reward info, and SetPveRetry further
	/// hides it after a win.
	/// </summary>
	public void SetActiveStrategyButton(bool enable, bool bSimulate = false){
		if( !enable ){
			bottom.go.SetActive(false);
			return;
		}

		if( bSimulate ){
			bottom.Set(IsPvE, this.gameObject);
		}
		else{
			if( IsPvE && rewardInfo != null ){
				UnityEngine.Debug.Log( "hi" );
				bottom.SetPveRetry(rewardInfo, this.gameObject); 
			}
			else{
				bottom.go.SetActive(false);
			}
		}
	}

	#region Skip
	/// <summary>
	/// Server time of the last processed display update, set after the start replay and after each
	/// display-index packet.
	/// </summary>
	private DateTime TransactionTimeStamp;


	/// <summary>
	/// Ignored while displayIterator is 0 or before the simulation manager exists. The first half
	/// opens the half/full skip menu, and later clicks show the second-half popup.
	/// </summary>
	void OnSkipClicked()
	{
		if(displayIterator == 0 || m_SimulationManager == null)
			return;

		if(halfIterator == 0)
		{			
			skipMenu.SetVisible(true);
		}
		else
		{
			skipPopup.ShowSecondHalfSkip();
		}
	}

	void OnGoStartegy(){
		Fire(Trigger.GoStrategy);
	}

	/// <summary>
	/// Checks the balance on the client before requesting a skip. A half skip needs at least 5
	/// friend points, a full skip at least 1 cash. The request carries the 4-byte CSN and the skip
	/// type byte.
	/// </summary>
	public void SetSkip(Constant.MATCH_SKIP_TYPE type)
	{
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

		if(type == Constant.MATCH_SKIP_TYPE.MATCH_SKIP_HALF)
		{
			if(userInfo.FriendPoint >= 5)
			{
				NetworkModule.OutPacket reqSkipDataPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MatchSkip);
				reqSkipDataPacket.Encode4(userInfo.CSN);
				reqSkipDataPacket.Encode1((byte)type);
				MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(reqSkipDataPacket, Protocol.EINTERCLIENT.NUM_IC);
			}
			else
				Util.AddMessageBox(250035, MessageBox.TYPE.OK);
		}
		else if(type == Constant.MATCH_SKIP_TYPE.MATCH_SKIP_FULL)
		{
			if(userInfo.Cash >= 1)
			{
				NetworkModule.OutPacket reqSkipDataPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MatchSkip);
				reqSkipDataPacket.Encode4(userInfo.CSN);
				reqSkipDataPacket.Encode1((byte)type);
				MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(reqSkipDataPacket, Protocol.EINTERCLIENT.NUM_IC);
			}
			else
				Util.AddMessageBox(250032, MessageBox.TYPE.OK);
		}
		else
			Log.LogWarning("SKIP TYPE ERROR!!!!!");
	}
	#endregion

	#region Strategy 
	/// <summary>
	/// Fired after a strategy change is applied, and also when it fails.
	/// </summary>
	public InstantActionEvent strategyApplyEvent = new InstantActionEvent();

	#endregion


	#region Strategy
	[SerializeField] GameObject strategy;

	void __ConfigureStrategy()
	{
		Configure(State.Strategy)
			.OnEnter(__OnStrategy)
			.OnExit(__OnExtiStrategy)
			.Permit(Trigger.GoMatch, State.Match)
			.Permit(Trigger.Resume, State.Resuming)
			.Permit(Trigger.GoPrev, State.Leave)
			;
	}

	/// <summary>
	/// The strategy panel is shown only while in Strategy. __OnExtiStrategy hides it and restores
	/// the default back handler.
	/// </summary>
	void __OnStrategy()
	{
		strategy.SetActive(true);
	}

	void __OnExtiStrategy()
	{
		strategy.SetActive(false);
		OnBackbuttonClick = __OnBackButtonClick;
	}
	#endregion
	#endregion



	#region EndMatch
		
		/// <summary>
		/// Registered for the game-end packet. If the reward already arrived, it goes straight to
		/// the end screen. Otherwise it moves PveInfo into the matching result state and shows
		/// loading until _OnMatchReward arrives. An unexpected state only logs and returns.
		/// </summary>
		public void _RequestEndMatch(NetworkModule.InPacket iPacket)
		{
			if(alreadyMatchRewarded)
			{
				_GoEndMatch();
				return;
			}

			if(Singleton<UserManager>.UniqueInstance.PveInfo.State == StateStageSelect.STATE_PVE_IN_GAME)
            {
                Singleton<UserManager>.UniqueInstance.PveInfo.State = StateStageSelect.STATE_RESULT_PVE;
				UnityEngine.Debug.Log(string.Format("{0}" ,Singleton<UserManager>.UniqueInstance.PveInfo.State ));
            }
			else if(Singleton<UserManager>.UniqueInstance.PveInfo.State == StateStageSelect.STATE_PVP_IN_GAME)
			{
				UnityEngine.Debug.Log(string.Format("{0}" ,Singleton<UserManager>.UniqueInstance.PveInfo.State ));
				Singleton<UserManager>.UniqueInstance.PveInfo.State = StateStageSelect.STATE_RESULT_PVP;
			}
            else
            {
                Debug.LogError("Simulation is done but PveInfo.State is not In Game");
                return;
            }
			Util.LoadingEffect(0);
			bottom.go.SetActive(false);
		}

		/// <summary>
		/// Accepted only in Match, Strategy or Resuming. In Resuming the reward is stored but the
		/// end screen waits. A later game-end packet finds alreadyMatchRewarded true and calls
		/// _GoEndMatch.
		/// </summary>
		void _OnMatchReward(RewardInfo _rewardInfo) {
			if( state_ != State.Match && state_ != State.Strategy &&  state_ != State.Resuming ){
				Debug.LogError("Only Match/Strategy/Sleep can receive match reward");
				return;
			}

			rewardInfo = _rewardInfo;
			alreadyMatchRewarded = true;

			if( state_ != State.Resuming ){
				Util.DeleteLoadingEffect();
				_GoEndMatch();
			}
		}

		/// <summary>
		/// Fills every view from the final record held in UserManager, not from the locally
		/// replayed record. It forces Match when not already there and initializes the reward tab.
		/// SetActiveStrategyButton(true) without bSimulate then shows retry only for a PvE loss or
		/// draw.
		/// </summary>
		void _GoEndMatch(){

			MatchRecord lMatchRecord = Singleton<UserManager>.UniqueInstance.recordInfo; 

			//매치 경기장으로 진입하는 경로가 총 3가지. 
			//1. 매치중 말고 다른녀석으로 진입하는 경로. 
			//2. 매치중으로 진입
			//3. 리포팅/매치씬 > 경기끝

			if( state_ != State.Match ){
				//#1
				Fire(Trigger.GoMatch);
			}

			broadcasting.GetComponent<MoTabContent>().tabCtrl.isChecked = true;

			statisticsUpdater.UpdateStatistics(lMatchRecord.sHomeTeamRecord.statistics, lMatchRecord.sAwayTeamRecord.statistics);
			playerList.SetEndMatch(lMatchRecord, IsPvE);
			broadcasting.SetEndMatch(lMatchRecord);
			formation.SetMatchRecord(lMatchRecord);

			rewardUi.Initialize(rewardInfo, IsPvE);

			SetActiveStrategyButton(true);

			FFMobileManager.UniqueInstance.EnableWakeupMode(false);
		}
	
		
		void OnEndMatchResultAnimation(){
			// Selects the reward tab that RewardUi.Initialize made visible.
			rewardUi.tab.isChecked = true;
		}

		/// <summary>
		/// Initialize shows the reward tab, restyles the other tabs to match it, and moves the
		/// reward content into the contents grid before initializing it.
		/// </summary>
		[Serializable]
		public class RewardUi
		{
			[SerializeField] UIGrid tabLayout;
			[SerializeField] UIGrid tabContentsLayout;

			[SerializeField] GameObject rewardTab;
			[SerializeField] GameObject rewardContent;

			public MoTabCtrl tab{get{return rewardTab.GetComponent<MoTabCtrl>();}}
			
			public void Initialize(RewardInfo _rewardInfo, bool _isPve)
			{
				rewardTab.SetActive(true);
				UpdateTabButton(rewardTab.GetComponent<UIImageButton>(), -431f);

				Util.AddChildWithLocality(tabContentsLayout.transform, rewardContent.transform);
				tabContentsLayout.Reposition();

				rewardContent.GetComponent<MoMatchResultReward>().Initialize(_rewardInfo, _isPve);
			}

			/// <summary>
			/// Every child of tabLayout other than the given button must carry a UIImageButton and
			/// a BoxCollider. Each receives the given button's sprites and a collider sized to its
			/// target's scale. The layout's x moves to _beginPos, -431 from Initialize, and the
			/// cell size follows the same scale.
			/// </summary>
			void UpdateTabButton(UIImageButton _imageButton, float _beginPos)
			{
				Transform tr = tabLayout.transform;
				Vector3 _size = _imageButton.target.transform.localScale;

				for(int i = 0; i < tr.childCount; ++i)
				{
					GameObject go = tr.GetChild(i).gameObject;
					UIImageButton btn = go.GetComponent<UIImageButton>();

					if(btn == _imageButton)
						continue;

					btn.normalSprite = _imageButton.normalSprite;
					btn.hoverSprite = _imageButton.hoverSprite;
					btn.pressedSprite = _imageButton.pressedSprite;
					btn.disabledSprite = _imageButton.disabledSprite;
					btn.UpdateImage();

					BoxCollider box = go.GetComponent<BoxCollider>();
					box.size = _size;
				}

				Transform parent = tabLayout.transform;
				Vector3 __pos = parent.localPosition;
				__pos.x = _beginPos;
				parent.localPosition = __pos;

				tabLayout.cellWidth = _size.x;
				tabLayout.cellHeight = _size.y;
				tabLayout.Reposition();
			}
		}
	#endregion


	/// <summary>
	/// The buttons call this class's owner by method name through UIButtonMessage, so renaming
	/// OnSkipClicked, OnGoStartegy or OnPveRetry breaks them silently.
	/// </summary>
	[Serializable]
	public class MoMatchScreenBottom{
		public GameObject go;
		public HorizontalLayout layout;
		public UIImageButton skip;
		public UIImageButton strategy;
		public UIImageButton retry;


		public void Set(bool isPvE, GameObject target){
			go.SetActive(true);
			
			skip.gameObject.SetActive(isPvE);
			UIButtonMessage skipButton = skip.GetComponent<UIButtonMessage>();
			skipButton.target = target;
			skipButton.functionName = "OnSkipClicked";

			strategy.gameObject.SetActive(true);
			UIButtonMessage strategyButton = strategy.GetComponent<UIButtonMessage>();
			strategyButton.target = target;
			strategyButton.functionName = "OnGoStartegy";

			retry.gameObject.SetActive(false);

			layout.repositionNow = true;
		}

		public void SetPveRetry(RewardInfo _rewardInfo, GameObject target){

			// Retry is not offered without reward info or after a win, and the whole bar is
			// hidden.
			if( _rewardInfo == null || _rewardInfo.myOutcome == MatchReward.Outcome.MYOUTCOME_WIN ){
				go.SetActive(false);
				return;
			}

			UnityEngine.Debug.Log( "hi" );

			go.SetActive(true);
			
			skip.gameObject.SetActive(false);
			strategy.gameObject.SetActive(false);
			retry.gameObject.SetActive(true);

			layout.repositionNow = true;
			UIButtonMessage retryButton = retry.GetComponent<UIButtonMessage>();
			retryButton.target = target;
			retryButton.functionName = "OnPveRetry";
			layout.repositionNow = true;
		}
	}

	[Serializable]
	public class MoMatchSkipMenu{
		public GameObject go;
		public UIEventListener collider;

		public void SetVisible(bool state){
			go.SetActive(state);
		}
	}

	/// <summary>
	/// Fluent builder. LeagueType, UserInfo and Simulator must be called before Build or Sync,
	/// because _CollectData reads matchData and userInfo. The default league type, LEAGUETYPE_CNT,
	/// matches no branch, so no card state is copied.
	/// </summary>
	public class MatchTeamInfoUtil
	{
		#region 
		CMatchData matchData;
		MatchContext matchContext;
		CMatchDataTeam matchDataTeam;

		Constant.LEAGUE_TYPE leagueType;
		UserInfo userInfo;
		bool isHome;

		public MatchTeamInfoUtil()
		{
			matchData = null;
			matchContext = null;
			matchDataTeam = null;

			userInfo = null;
			isHome = false;
			leagueType = Constant.LEAGUE_TYPE.LEAGUETYPE_CNT;
		}
		#endregion

		public TeamInfo teamInfo{get;internal set;}

		public MatchTeamInfoUtil UserInfo(UserInfo aUserInfo)
		{
			userInfo = aUserInfo;
			return this;
		}
		public MatchTeamInfoUtil LeagueType(Constant.LEAGUE_TYPE aLeagueType)
		{
			leagueType = aLeagueType;
			return this;
		}
		/// <summary>
		/// iter must be a valid resultContext index. Its context supplies the card, stamina and
		/// injury maps.
		/// </summary>
		public MatchTeamInfoUtil Simulator( SimulationManager simulationMgr, int iter )
		{
			matchData = simulationMgr.MatchData;
			matchContext = simulationMgr.resultContext[iter];
			return this;
		}
		
		/// <summary>
		/// Creates a fresh TeamInfo with a new formation and order for the current formation
		/// number, then adds one PlayerInfo per squad entry. Formation slots follow the squad
		/// dictionary's enumeration order. The player list is sorted only after those slots are
		/// written, so the list order can differ from the slot order.
		/// </summary>
		public TeamInfo Build(){
			_CollectData();

			teamInfo = new TeamInfo(Singleton<UserManager>.UniqueInstance.UserInfo);
			teamInfo.m_aFormation[teamInfo.pUserInfo.nCurrentFormationNum] = new TeamInfo.CFormation(teamInfo);
			teamInfo.m_aOrder[teamInfo.pUserInfo.nCurrentFormationNum].Init();

			#region squad info
			int CSN = userInfo.CSN;
			var squad = matchData.GetSquad(CSN);

			List<PlayerInfo> pPlayerList = teamInfo.m_lPlayerList;

			int sIter = 0;

			foreach(var m in squad)
			{
				CMatchPlayer pMatchPlayer = m.Value;

				PlayerInfo plyInfo = new PlayerInfo(pMatchPlayer);

				if( leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_LEAGUE ){
					SetLeagueTypeCard( ref plyInfo.leagueStatLeague, matchContext, m.Key);
				}
				else if( leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP ){
					SetLeagueTypeCard( ref plyInfo.leagueStatCup, matchContext, m.Key);
				}
				else if( leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS ){
					SetLeagueTypeCard( ref plyInfo.leagueStatChamps, matchContext, m.Key);
				}
				else if( leagueType == Constant.LEAGUE_TYPE.LEAGUE_TYPE_PVE ){
					SetLeagueTypeCard( ref plyInfo.leagueStatPvE, matchContext, m.Key);
				}
				else if( leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_FRIEND ){
					SetLeagueTypeCard( ref plyInfo.leagueStatFriendly, matchContext, m.Key);
				}

				Int16 lFatigue;
				// Stored stamina is divided by 100 and truncated to a byte. Example: 8550 gives
				// 85.5, stored as 85.
				if (matchContext.mStaminaMap.TryGetValue(m.Key, out lFatigue))
					plyInfo.nStamina = (byte)(lFatigue / 100.0f);

				Injury lInjury;
				if (matchContext.mInjuryMap.TryGetValue(m.Key, out lInjury))
					plyInfo.AddInjuryDays(lInjury);
				
				teamInfo.m_aFormation[teamInfo.pUserInfo.nCurrentFormationNum].m_anFormationPlayerSrl[sIter] = plyInfo.nPlayerSrl;
				teamInfo.m_aFormation[teamInfo.pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[sIter] = (byte)pMatchPlayer.m_nPosition;

				sIter++;
				
				plyInfo.pTeamInfo = teamInfo;
				
				pPlayerList.Add(plyInfo);			
			}

			pPlayerList.Sort();

			//포메이션 설정 끝
			UpdateAutosubInfo( matchDataTeam.AutoSubSlotPlayer );
			UpdateOrderInfo( matchDataTeam.TeamOrder);
			UpdateAutosubOrderInfo( matchDataTeam.AutoSubOrderPlayerSrl);

			teamInfo.m_aFormation[teamInfo.pUserInfo.nCurrentFormationNum].m_nFormationID = matchDataTeam.nformation;
			teamInfo.m_aOriginFormation[teamInfo.pUserInfo.nCurrentFormationNum] = teamInfo.m_aFormation[teamInfo.pUserInfo.nCurrentFormationNum].Clone();
			#endregion

			return teamInfo;

		}
		/// <summary>
		/// Updates the given TeamInfo in place. Nothing changes when the list count differs from
		/// the squad count, and players missing from the squad keep their old values. Formation
		/// slot i follows list index i, the sorted order from Build.
		/// </summary>
		public TeamInfo Sync(TeamInfo aTeamInfo)
		{
			_CollectData();

			teamInfo = aTeamInfo;

			#region squad info
			int CSN = userInfo.CSN;

			var squad = matchData.GetSquad(CSN);

			List<PlayerInfo> pPlayerList = teamInfo.m_lPlayerList;

			if( pPlayerList.Count != squad.Count ){
				UnityEngine.Debug.LogError("플레이어 수가 매치 중에 시작 보다 커지는 경우....TT");
				return teamInfo;
			}
			
			for(var i = 0; i < pPlayerList.Count; i++)
			{
				PlayerInfo plyInfo = pPlayerList[i];

				long lSrl = plyInfo.nPlayerSrl;

				CMatchPlayer pMatchPlayer = null; 
				if( !squad.TryGetValue( lSrl, out pMatchPlayer ) )
					continue;

				// The stamina map value, when present, overrides the nStamina copied here.
				plyInfo.bCondition = pMatchPlayer.bCondition;
				plyInfo.nFatigue = pMatchPlayer.nFatigue;
				plyInfo.nStamina = pMatchPlayer.nStamina;
				plyInfo.nMorale = pMatchPlayer.nMorale;
				plyInfo.nTendency = pMatchPlayer.nTendency;

				plyInfo.nOriginTendency = pMatchPlayer.nTendency;

				plyInfo.nStamina = pMatchPlayer.nStamina;

				
				if( leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_LEAGUE ){
					SetLeagueTypeCard( ref plyInfo.leagueStatLeague, matchContext, lSrl);
				}
				else if( leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP ){
					SetLeagueTypeCard( ref plyInfo.leagueStatCup, matchContext, lSrl);
				}
				else if( leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS ){
					SetLeagueTypeCard( ref plyInfo.leagueStatChamps, matchContext, lSrl);
				}
				else if( leagueType == Constant.LEAGUE_TYPE.LEAGUE_TYPE_PVE ){
					SetLeagueTypeCard( ref plyInfo.leagueStatPvE, matchContext, lSrl);
				}
				else if( leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_FRIEND ){
					SetLeagueTypeCard( ref plyInfo.leagueStatFriendly, matchContext, lSrl);
				}

				Int16 lFatigue;
				if (matchContext.mStaminaMap.TryGetValue(lSrl, out lFatigue))
					plyInfo.nStamina = (byte)(lFatigue / 100.0f);

				Injury lInjury;
				if (matchContext.mInjuryMap.TryGetValue(lSrl, out lInjury))
					plyInfo.AddInjuryDays(lInjury);
				
				teamInfo.m_aFormation[teamInfo.pUserInfo.nCurrentFormationNum].m_anFormationPlayerSrl[i] = plyInfo.nPlayerSrl;
				teamInfo.m_aFormation[teamInfo.pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[i] = (byte)pMatchPlayer.m_nPosition;

				//플레이어가 들어가서 나갔기 때문에 매치 후에는 인터페이스 갱신
				plyInfo.ePlayerLock = GetLockType(plyInfo, pMatchPlayer);
			}

			//포메이션 설정 끝
			UpdateAutosubInfo( matchDataTeam.AutoSubSlotPlayer );
			UpdateOrderInfo( matchDataTeam.TeamOrder);
			UpdateAutosubOrderInfo( matchDataTeam.AutoSubOrderPlayerSrl);

			teamInfo.m_aFormation[teamInfo.pUserInfo.nCurrentFormationNum].m_nFormationID = matchDataTeam.nformation;
			teamInfo.m_aOriginFormation[teamInfo.pUserInfo.nCurrentFormationNum] = teamInfo.m_aFormation[teamInfo.pUserInfo.nCurrentFormationNum].Clone();
			#endregion

			return teamInfo;

		}
		
		/// <summary>
		/// Checked in order. A nonzero match state locks first, then SUB_OUT, then a red card for
		/// the builder's league type.
		/// </summary>
		PlayerInfo.E_LOCK_TYPE GetLockType(PlayerInfo info, CMatchPlayer machInfo){

			if( info == null )
				return PlayerInfo.E_LOCK_TYPE.NONE;

			if( machInfo.m_state != 0 )
				return PlayerInfo.E_LOCK_TYPE.UNCHANGEABLE_IN_MATCH;
			
			if( machInfo.m_nPosition == (byte)Position.SUB_OUT )
				return PlayerInfo.E_LOCK_TYPE.SUB_OUT_IN_MATCH;

			if( info.HasRedCard(leagueType) ){
				return PlayerInfo.E_LOCK_TYPE.UNCHANGEABLE_IN_MATCH;
			}

			return PlayerInfo.E_LOCK_TYPE.NONE;
		}

		

		

		#region Build Additional inner part
		/// <summary>
		/// The red card is assigned after the yellow, so a player in both maps keeps the red card
		/// value.
		/// </summary>
		void SetLeagueTypeCard( ref PlayerInfo.TFPlayerLeagueStats _league, MatchContext matchContext, long _nSrl ){
			if (matchContext.mYellowCardMap.ContainsKey(_nSrl))
				_league.bRYCard = (byte)matchContext.mYellowCardMap[_nSrl];
			
			if (matchContext.mRedCardMap.ContainsKey(_nSrl))
				_league.bRYCard = (byte)matchContext.mRedCardMap[_nSrl];
		}

		/// <summary>
		/// Slots fill in dictionary enumeration order from 0. The dictionary must not hold more
		/// entries than the formation's autosub arrays.
		/// </summary>
		public void UpdateAutosubInfo(Dictionary<byte, long> dictAutosub)
		{
			int m = 0;
			foreach (KeyValuePair<byte, long> item in dictAutosub)
			{
				teamInfo.m_aFormation[teamInfo.pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[m] = item.Key;
				teamInfo.m_aFormation[teamInfo.pUserInfo.nCurrentFormationNum].m_anAutosubPlayerSrl[m] = item.Value; 
				m++;
			}
		}
		public void UpdateAutosubOrderInfo(long[] arrAutosubOrder)
		{
			// Copies exactly 10 entries, so arrAutosubOrder must hold at least 10.
			for (int i = 0; i < 10; i++)
			{
				teamInfo.m_aFormation[teamInfo.pUserInfo.nCurrentFormationNum].m_anAutoSubOrderPlayerSrl[i] = arrAutosubOrder[i];;
			}
		}

		public void UpdateOrderInfo(byte[] order)
		{
			// Fills the 7 orders. Each order's kind is its index, and m_aTempOrder receives a
			// clone rather than the same object.
			for (byte i = 0; i < 7; i++)
			{
				teamInfo.m_aOrder[i].m_nLevel = order[i];
				teamInfo.m_aOrder[i].m_nKind = i;
				teamInfo.m_aTempOrder[i] = teamInfo.m_aOrder[i].Clone();
			}
		}

		/// <summary>
		/// Picks the home or away team data by whether the user's CSN is the home team. Build and
		/// Sync read matchDataTeam for formation, order and autosub data.
		/// </summary>
		private void _CollectData()
		{
			// 매치 팀 정보.

			isHome = matchData.IsHomeTeam(userInfo.CSN);
			matchDataTeam = isHome ? matchData.HomeInfo : matchData.AwayInfo;
		}
		#endregion
	}
}
