/*
 * Runs one match scene from entry to exit. Start sends an enter-room packet built from either the
 * current PvE stage or the next PvP league match. DoSimulate decodes the simulation, match data
 * and settings from a packet, then replays the nodes already played. Each display-index packet is
 * then stepped through OnDisplay, which feeds the node and its context into Analyze and sends the
 * updated MatchRecord out to the commentary, scoreboard, timer, statistics, highlights, player
 * panels and screen effects. OnDisplay advances displayIterator and nTime, and OnStartIterator
 * resets them. Unless the application is quitting, OnDestroy restores the team info saved in Awake
 * and sends an exit-room packet.
 */
using UnityEngine;
using System.Collections.Generic;
using F1SimulationEngine;

public class MatchSceneManager : MonoBehaviour {
    /// <summary>
    /// Receives MatchStart once the match data is set, then UpdateEvent for each node that is
    /// displayed with effects.
    /// </summary>
    [SerializeField] private MatchSceneEffectManager    effectManager;
    public F1SimulationEngine.SimulationManager         m_SimulationManager;
    public SimulationPopupControl                       SimulationPoopup;
    public UILabel                                      commentary;
    public ScoreBoard                                   scoreboard;
    public PKScore                                      PKScore;
    public BallUpdater                                  ballUpdater;
    public UILabel                                      timer;
    public StatisticsUpdater                            statisticsUpdater;
    public HighlightAttacher                            highlightAttacher;
    public PVE_Player_UI_Controller                     HomePlayerUIController;
    public PVE_Player_UI_Controller                     AwayPlayerUIController;
    public MatchTeamSetter                              MatchDataHomeTeam;
    public MatchTeamSetter                              MatchDataAwayTeam;
    public GameObject goSkipButton;
    public GameObject goStrategyButton;

    /// <summary>
    /// Index of the last resultNode shown. A value of -1 means nothing has been shown yet, which is
    /// what IsGameBegin tests.
    /// </summary>
    public short displayIterator = -1;
    /// <summary>
    /// Sum of each displayed node's nTimeforRealGame. The timer shows it divided by 60 and rounded,
    /// so 2710 shows as 45.
    /// </summary>
    private int nTime;

    public bool IsPvE                                   = false;
    /// <summary>
    /// nLeagueID, nLeagueType, nRound and nMatchSlot mirror the values written into the enter-room
    /// packet. In PvE they stay 0, except nLeagueType, which becomes 4.
    /// </summary>
    public uint nLeagueID                               = 0;
    public byte nLeagueType                             = 0;
    public byte nRound                                  = 0;
    public byte nMatchSlot                              = 0;
    public int nPvEDifficult                            = 0;
    /// <summary>
    /// Set to false when the first-half-time node is displayed.
    /// </summary>
    public bool isFirstHalf                             = true;

    private string strHomeFacebookID;
    private string strAwayFacebookID;
    public RewardInfo rewardInfo;
    public MatchColumnSetter homeColumn;
    public MatchColumnSetter awayColumn;
    /// <summary>
    /// Set by OnApplicationQuit so that OnDestroy skips the rollback and the exit packet during
    /// shutdown.
    /// </summary>
    private bool IsApplicationQuit = false;
    //當使用者黑掉時將原始資料回存
    public TeamInfo BackupTeamInfo = null;

    /// <summary>
    /// Creates and initialises the simulation manager before Start runs, so later packet handlers
    /// find it ready. ChangeCommentary logs "ready" while nTime is still 0, and the user's TeamInfo
    /// is captured for RollBackSquadInfo.
    /// </summary>
    void Awake() {
        this.m_SimulationManager = new F1SimulationEngine.SimulationManager();
        this.m_SimulationManager.Init();
        ChangeCommentary("ready", false, false);
        this.rewardInfo = new RewardInfo();
        BackupMatchOriginal();
    }

    void OnApplicationQuit()
    {
        IsApplicationQuit = true;
    }

    /// <summary>
    /// True only after at least one node is shown and before the end condition is reached.
    /// </summary>
    public bool IsSimulate {
        get {
            return IsGameBegin() && !IsGameEnd();
        }
    }

    private bool IsGameBegin() {
        return displayIterator >= 0;
    }

    /// <summary>
    /// IsSimulate tests IsGameBegin first, so through that path this is reached only with
    /// displayIterator at 0 or above. With 10 nodes, index 9 counts as the end even if that node is
    /// not the game-over node.
    /// </summary>
    public bool IsGameEnd() {
        // index over the count, means the end;
        return displayIterator >= m_SimulationManager.resultNode.Count - 1 || m_SimulationManager.resultNode[displayIterator].Id == EventNodeID.eEventGameOver;
    }

    /// <summary>
    /// Called on both pause and resume. If the network connection is gone at that moment, the scene
    /// switches to the connection-error level.
    /// </summary>
    void OnApplicationPause(bool aPaused)
    {
        F1Logger.Logger.Log("~~~~~~~MatchSceneManager~~~~~~~~~~~~~~~~~~~~~~~~~~~ Pause " + aPaused);
        
        if (!(MonoSingleton<NetworkManager>.UniqueInstance.IsConnected))
        {
            Util.LoadLevelConnectError();
        }
    }

    void OnDestroy()
    {
        if(!IsApplicationQuit)
        {
            // Restores TeamInfo to the value saved in Awake before the server is told the player
            // left the room.
            RollBackSquadInfo();
            NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_ExitRoom);
            MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);
        }

        F1Logger.Logger.Log("CheckShow - MatchSceneManager OnDestroy");
    }

    /// <summary>
    /// Chooses the next scene. In PvE an all-star stage fully exits the tour and returns to Tour, a
    /// normal PvE stage goes back through GoBackToTour, and PvP exits the tour and loads Main.
    /// </summary>
    public void OnExitMatch()
    {
        if (IsPvE)
        {
            F1Logger.Logger.Log("CheckShow - LeaveButton ResetFriendPlayer.");

            // A non-zero nAllStarStageID marks an all-star stage. It is cleared and the PvE IDs
            // are reset before the state moves to continent selection.
            if (Singleton<UserManager>.UniqueInstance.PveInfo.nAllStarStageID != 0)
            {
                Singleton<UserManager>.UniqueInstance.PveInfo.nAllStarStageID = 0;
                Singleton<UserManager>.UniqueInstance.PveInfo.ExitTour();
                F1Logger.Logger.Log("CheckShow - LeaveButton AllMatchLeave.");
                Singleton<UserManager>.UniqueInstance.PveInfo.ResetPvEID();
                Singleton<UserManager>.UniqueInstance.PveInfo.State = StateStageSelect.STATE_CONTINENTSELECT;
                Util.LoadLevel("Tour");
            }
            else
            {
                Singleton<UserManager>.UniqueInstance.PveInfo.GoBackToTour();
                // GoBackToTour() 코드로 인해, 예외적으로 씬이 바뀌어 있을 수 있음.
                if (Application.loadedLevelName == "Match")
                {
                    F1Logger.Logger.Log("CheckShow - LeaveButton PvELeave. Goto Tour");
                    Util.LoadLevel("Tour");
                }
            }
        }
        else
        {
            Singleton<UserManager>.UniqueInstance.PveInfo.ExitTour();
            F1Logger.Logger.Log("CheckShow - LeaveButton PvPLeave. Goto Main");
            Util.LoadLevel("Main");
        }
    }

    /// <summary>
    /// Builds CI_EnterRoom as a 4-byte league ID, then 1-byte type, 1-byte round and 1-byte slot,
    /// then a 4-byte stage ID. PvE zeroes the league fields and fills the stage ID; PvP fills the
    /// league fields and zeroes the stage ID. The loading effect started here is removed in
    /// SetMatchData or OnDisplayIterator.
    /// </summary>
    void Start () {
        Util.LoadingEffect(0);

        PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;
        NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_EnterRoom);

        if (pveInfo.State == StateStageSelect.STATE_PVE_IN_GAME)
        {
            outPacket.Encode4(0);   // LeagueID
            outPacket.Encode1(0);   // LeagueType
            outPacket.Encode1(0);   // Round
            outPacket.Encode1(0);   // MatchSlot

            int nStageID = 0;
            // A non-zero all-star stage ID takes the place of the selected stage.
            if (pveInfo.nAllStarStageID == 0)
            {
                nStageID = pveInfo.GetSelectedStageID();
            }
            else
            {
                nStageID = pveInfo.nAllStarStageID;
            }

            outPacket.Encode4(nStageID);
            IsPvE = true;
            nLeagueType = 4;    // LeagueType is PvE
            // In PvE the local account name fills the away slot, and the home ID is left unset.
            strAwayFacebookID = Singleton<UserManager>.UniqueInstance.UserInfo.StrAccountName;
            F1Logger.Logger.Log("CheckShow - MatchSceneManager Start PVE");
        }
        else
        {
            SingleLeague singleLeague = Singleton<UserManager>.UniqueInstance.PvpInfo.GetNextMatch(0);
            // With no next match, Start returns before the columns are set and before any packet
            // is sent, so the loading effect stays up.
            if (singleLeague == null)
            {
                F1Logger.Logger.LogWarning("SINGLE LEAGUE IS NULL");
                return;
            }

            outPacket.Encode4(singleLeague.nLeagueID);
            outPacket.Encode1((byte)singleLeague.nLeagueType);
            outPacket.Encode1(singleLeague.nRound);
            outPacket.Encode1(singleLeague.nMatchSlot);
            outPacket.Encode4(0);

            nLeagueID = singleLeague.nLeagueID;
            nLeagueType = (byte)singleLeague.nLeagueType;
            nRound = singleLeague.nRound;
            nMatchSlot = singleLeague.nMatchSlot;

            strHomeFacebookID = singleLeague.homeUser.strFacebookID;
            strAwayFacebookID = singleLeague.awayUser.strFacebookID;
            IsPvE = false;
            // OnGameEnd later reads this state to pick the PvP result state.
            pveInfo.State = StateStageSelect.STATE_PVP_IN_GAME;
            F1Logger.Logger.Log("CheckShow - MatchSceneManager Start PVP");
        }

        homeColumn.SetColumn(IsPvE);
        awayColumn.SetColumn(IsPvE);

        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
        UtilObject.UniqueInstance.SetTempData(Constant.TempData.TempEnterRoomPacket, outPacket);

        MonoSingleton<SoundManager>.UniqueInstance.StopBgm();
        MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.SFX_Match_Ambience, true);
    }

    /// <summary>
    /// Runs after DoSimulate has decoded MatchData. It fills both player panels from the squad
    /// values, sets each team header with its side and user ID, and starts the effect manager. In
    /// PvE it also takes the difficulty from MatchSetting.
    /// </summary>
    public void SetMatchData() {
        Util.DeleteLoadingEffect();

        CMatchData cmatch = this.m_SimulationManager.MatchData;

        HomePlayerUIController.SetPlayerUI(new List<CMatchPlayer>(cmatch.HomeInfo.squad.Values));
        MatchDataHomeTeam.Set(cmatch.HomeInfo, Constant.MATCH_HOMEAWAY_TYPE.MATCH_POSITION_HOME, strHomeFacebookID);

        AwayPlayerUIController.SetPlayerUI(new List<CMatchPlayer>(cmatch.AwayInfo.squad.Values));
        MatchDataAwayTeam.Set(cmatch.AwayInfo, Constant.MATCH_HOMEAWAY_TYPE.MATCH_POSITION_AWAY, strAwayFacebookID);

        effectManager.MatchStart(this.m_SimulationManager.MatchData, IsPvE, this.m_SimulationManager.MatchSetting.DifficultyForPVE);

        if (IsPvE)
        {
            nPvEDifficult = this.m_SimulationManager.MatchSetting.DifficultyForPVE;
            MatchDataHomeTeam.SetPvEDifficult(nPvEDifficult);
        }
    }

    /// <summary>
    /// Updates the live label and also appends the message to the popup log, stamped with the
    /// current nTime.
    /// </summary>
    private void ChangeCommentary(string strMessage, bool bIsHome, bool bIsTeamMessage) {
        commentary.text = strMessage;
        SimulationPoopup.AddMessage(nTime, strMessage, bIsHome, bIsTeamMessage);
    }
    /// <summary>
    /// For a home-team playerA, X comes straight from Pos.Y. For an away playerA it is mirrored as
    /// 120 - Pos.Y, so Pos.Y 30 gives 30 for home and 90 for away. The ball updater receives only
    /// the X value.
    /// </summary>
    private void UpdateBall(F1SimulationEngine.EventNode node, F1SimulationEngine.MatchContext ball) {
        F1SimulationEngine.Vector2 vec = F1SimulationEngine.Vector2.zero;
        if (this.m_SimulationManager.MatchData.IsHomeTeam(ball.playerA.m_nCSN)) {
            vec.X = ball.Pos.Y;
            vec.Y = ball.Pos.X;
        }
        else {
            vec.X = 120 - ball.Pos.Y;
            vec.Y = 90 - ball.Pos.X;
        }
        ballUpdater.Set(vec.X, true);
    }
    private void Print(F1SimulationEngine.EventNode node, F1SimulationEngine.MatchContext context, int homeGoal, int awayGoal, byte nHomePKGoal, byte nAwayPKGoal) {
        // The message is flagged as home when playerA belongs to the home team.
        ChangeCommentary(node.Text, this.m_SimulationManager.MatchData.IsHomeTeam(context.playerA.m_nCSN), true);
        UpdateBall(node, context);
        scoreboard.SetScore(homeGoal, awayGoal);

        // A penalty-shootout node also shows the PK tally and closes the strategy panel.
        if (node.Id == F1SimulationEngine.EventNodeID.eEventPenaltyShootout)
        {
            PKScore.SetPKGoal(nHomePKGoal, nAwayPKGoal, true);
            OnCloseStrategy();
        }
    }
    
    /// <summary>
    /// Rebuilds all display state from scratch by replaying nodes 0 through startIterator inclusive
    /// without effects. A value of 5 replays 6 nodes, and -1 replays none.
    /// </summary>
    private void OnStartIterator(short startIterator) {
        this.displayIterator = -1;
        nTime = 0;
        // A fresh record keeps the replay from counting goals and highlights twice.
        this.record = new MatchRecord(this.m_SimulationManager.MatchData);

        for (short i = 0; i <= startIterator; i++)
        {
            OnDisplay(i, false);
        }
        TransactionTimeStamp = ServerTimer.Now;
    }

    private void OnDisplay(short iterator, bool bShowEffect) {
        this.displayIterator = iterator;

        // resultNode and resultContext are parallel lists read at the same index.
        F1SimulationEngine.EventNode node = this.m_SimulationManager.resultNode[(int)this.displayIterator];
        F1SimulationEngine.MatchContext context = this.m_SimulationManager.resultContext[(int)this.displayIterator];

        nTime += node.nTimeforRealGame;
        timer.text = string.Format("{0}\"", Mathf.RoundToInt(nTime / 60.0f));

        // Taken before Analyze, so only the highlights this node adds are attached and passed to
        // the effect manager. With 3 existing highlights and 2 added, indexes 3 and 4 are used.
        int nHighlightStartIndex = record.highlight.Count;

        try
        {
            // A failing Analyze is logged together with every node ID in the list. The display
            // then goes on with the record as Analyze left it.
            m_SimulationManager.Analyze(this.displayIterator, node, context, this.record,nTime);
        }
        catch (System.Exception e)
        {
            string temp = string.Empty;
            for(int i = 0; i < m_SimulationManager.resultNode.Count; i++)
            {
                temp += "[" + i + "]" + m_SimulationManager.resultNode[i].Id + ", ";
            }
            F1Logger.Logger.LogError("node.Id] " + node.Id + "[" + displayIterator + "]" + "List : " + temp);
            F1Logger.Logger.LogError(e);
        }

        // Statistics are looked up in the record by each team's CSN.
        MatchStatistics homeStat = record.GetStatistics(m_SimulationManager.HomeTeamCSN);
        MatchStatistics awayStat = record.GetStatistics(m_SimulationManager.AwayTeamCSN);

        Print(node, context, homeStat.Goal, awayStat.Goal, homeStat.ShootoutGoal, awayStat.ShootoutGoal);

        if (record.highlight.Count > 0)
        {
            for (int i = nHighlightStartIndex; i < record.highlight.Count; i++)
            {
                highlightAttacher.AddHighlight(record.highlight[i]);
            }
        }

        statisticsUpdater.UpdateStatistics(homeStat, awayStat);

        // Only a substitution node changes the positions and team score.
        CheckSubstitution(node);

        HomePlayerUIController.UpdateEvaluation();
        AwayPlayerUIController.UpdateEvaluation();
        HomePlayerUIController.UpdateStamina(context.mStaminaMap);
        AwayPlayerUIController.UpdateStamina(context.mStaminaMap);
        HomePlayerUIController.UpdateContext(context);
        AwayPlayerUIController.UpdateContext(context);

        // False during catch-up replays, so screen effects play only for the node finally reached.
        if (bShowEffect)
        {
            effectManager.UpdateEvent(m_SimulationManager.MatchData, record, nHighlightStartIndex, node, context);
        }

        if (node.Id == EventNodeID.eEvent1stHalfTime)
        {
            isFirstHalf = false;
        }
    }
        
    /// <summary>
    /// Registered for IC_GameEnd in DoSimulate. The packet body is not read. It moves an in-game
    /// state to the matching result state, hides the skip button in PvE, and leaves any other state
    /// unchanged.
    /// </summary>
    public void OnGameEnd(NetworkModule.InPacket iPacket)
    {
        OnCloseStrategy();


        if (Singleton<UserManager>.UniqueInstance.PveInfo.State == StateStageSelect.STATE_PVE_IN_GAME)
        {
            goSkipButton.SetActive(false);
            Singleton<UserManager>.UniqueInstance.PveInfo.State = StateStageSelect.STATE_RESULT_PVE;
            F1Logger.Logger.Log(string.Format("{0}", Singleton<UserManager>.UniqueInstance.PveInfo.State));
            F1Logger.Logger.Log("CheckShow - MatchSceneManager PvEGameend");
        }
        else if (Singleton<UserManager>.UniqueInstance.PveInfo.State == StateStageSelect.STATE_PVP_IN_GAME)
        {
            Singleton<UserManager>.UniqueInstance.PveInfo.State = StateStageSelect.STATE_RESULT_PVP;
            F1Logger.Logger.Log(string.Format("{0}", Singleton<UserManager>.UniqueInstance.PveInfo.State));
            F1Logger.Logger.Log("CheckShow - MatchSceneManager PvPGameend");
        }
    }

    /// <summary>
    /// Acts only on substitution nodes. A manager CSN equal to the home team's goes to the home
    /// side, and any other goes to the away side.
    /// </summary>
    private void CheckSubstitution(EventNode node) {
        EventNodeSubstitution sub = node as EventNodeSubstitution;
        if (sub == null) return;

        if (sub.subs.ManagerCSN == this.m_SimulationManager.HomeTeamCSN) {
            HomePlayerUIController.UpdatePosition(sub.subs);
            MatchDataHomeTeam.UpdateTeamScore(this.m_SimulationManager.MatchData.HomeInfo);
        } 
        else {
            AwayPlayerUIController.UpdatePosition(sub.subs);
            MatchDataAwayTeam.UpdateTeamScore(this.m_SimulationManager.MatchData.AwayInfo);
        }
    }

    /// <summary>
    /// Type 1 needs at least 5 friend points and type 2 needs at least 1 cash. Either one sends
    /// CI_MatchSkip with the user CSN and the type byte; too little balance shows a message box
    /// instead. Any other type only logs a warning.
    /// </summary>
    public void SetSkip(int type)
    {
        UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
        if (type == 1)
        {
            if (5u <= userInfo.FriendPoint)
            {
                NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MatchSkip);
                outPacket.Encode4(userInfo.CSN);
                outPacket.Encode1((byte)type);
                MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
            }
            else
            {
                Util.AddMessageBox(96000003, MessageBox.TYPE.OK, null, null);
            }
        }
        else if (type == 2)
        {
            if (1u <= userInfo.Cash)
            {
                NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MatchSkip);
                outPacket.Encode4(userInfo.CSN);
                outPacket.Encode1((byte)type);
                MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
            }
            else
            {
                Util.AddMessageBox(96000000, MessageBox.TYPE.OK, null, null);
            }
        }
        else
        {
            F1Logger.Logger.LogWarning("SKIP TYPE ERROR!!!!!");
        }
    }

    /// <summary>
    /// Decodes in a fixed order: the simulation manager, then match data, then match setting, then
    /// a 2-byte start index. After the replay it registers the display and game-end handlers, so
    /// OnDisplayIterator always works on a rebuilt record.
    /// </summary>
    public void DoSimulate(NetworkModule.InPacket iPacket)
    {
        this.m_SimulationManager.DecodeFrom(iPacket);
        this.m_SimulationManager.MatchData.DecodeFrom(iPacket);
        this.m_SimulationManager.MatchSetting.DecodeFrom(iPacket);
        short startIterator = (short)iPacket.Decode2();

        SetMatchData();
        OnStartIterator(startIterator);

        MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(Protocol.EINTERCLIENT.IC_DisplayIndex, OnDisplayIterator);
        MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(Protocol.EINTERCLIENT.IC_GameEnd, OnGameEnd);
    }

    public void OnDisplayIterator(NetworkModule.InPacket iPacket)
    {
        Util.DeleteLoadingEffect();

        // A repeated index is ignored. For a gap, the indexes in between are shown without
        // effects: at 4 receiving 8, nodes 5, 6 and 7 are shown quietly and 8 with effects.
        short iterator = (short)iPacket.Decode2();
        if (iterator == displayIterator)
            return;

        if (iterator - displayIterator > 1)
        {
            for (short i = (short)(displayIterator + 1); i < iterator; i++)
            {
                OnDisplay(i, false);
            }
        }

        OnDisplay(iterator, true);
        TransactionTimeStamp = ServerTimer.Now;
    }

    /// <summary>
    /// The packet holds interim data followed by a full CMatchData. Only its away team and home
    /// team are pushed into the simulation manager, and each side's panel is refreshed from them.
    /// </summary>
    public void DoChangeInterim(NetworkModule.InPacket iPacket) {
        this.m_SimulationManager.DecodeInterim(iPacket);

        CMatchData match = new CMatchData();
        match.DecodeFrom(iPacket);

        this.m_SimulationManager.UpdateMatchDataTeam(match.AwayInfo);
        AwayPlayerUIController.UpdatePlayerInfo(match.AwayInfo.squad);

        this.m_SimulationManager.UpdateMatchDataTeam(match.HomeInfo);
        HomePlayerUIController.UpdatePlayerInfo(match.HomeInfo.squad);
    }

    /// <summary>
    /// Maps each simulation error to a message box. NONE shows nothing, and any code not listed
    /// gets the shared default message.
    /// </summary>
    public void DoChangeInterimError(F1SimulationEngine.SIMULATION_ERROR ret)
    {
        switch (ret)
        {
            case F1SimulationEngine.SIMULATION_ERROR.SUBSTITUTION_COUNT:
                Util.AddMessageBox(96000002, MessageBox.TYPE.OK, null, null);
                break;
            case F1SimulationEngine.SIMULATION_ERROR.SUBSTITUTION_MISS:
                Util.AddMessageBox(40010021, MessageBox.TYPE.OK, null, null);
                break;
            case F1SimulationEngine.SIMULATION_ERROR.NEED_MORE_TIME:
                Util.AddMessageBox(40010024, MessageBox.TYPE.OK, null, null);
                break;
            case F1SimulationEngine.SIMULATION_ERROR.PENALTY_SHOOTOUT_TIME:
                Util.AddMessageBox(40010023, MessageBox.TYPE.OK, null, null);
                break;
            case F1SimulationEngine.SIMULATION_ERROR.NONE:
                break;
            default:
                Util.AddMessageBox(40010022, MessageBox.TYPE.OK, null, null);
                break;
        }
    }
    /// <summary>
    /// The skip button appears only in PvE; the strategy button appears in both modes.
    /// </summary>
    public void SetActiveButton()
    {
        if(IsPvE)
        {
            goSkipButton.SetActive(true);
        }
        goStrategyButton.SetActive(true);
    }

    /// <summary>
    /// Called when a penalty shootout starts and at game end. It hides the strategy button and
    /// closes the strategy panel if an object with that name exists.
    /// </summary>
    private void OnCloseStrategy()
    {
        goStrategyButton.SetActive(false);
        GameObject goMatchStrategyMgr = GameObject.Find("1_Panel_Strategy");
        if (goMatchStrategyMgr)
        {
            goMatchStrategyMgr.GetComponent<MatchStrategyMgr>().CloseStrategy();
        }
    }

    /// <summary>
    /// Paired with RollBackSquadInfo, which OnDestroy calls.
    /// </summary>
    public void BackupMatchOriginal()
    {
        BackupTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
    }
    public void RollBackSquadInfo()
    {
        Singleton<UserManager>.UniqueInstance.TeamInfo = BackupTeamInfo;
    }
    //Record
    public MatchRecord record;
    /// <summary>
    /// Set to ServerTimer.Now after the initial replay and after each displayed index.
    /// </summary>
    private System.DateTime TransactionTimeStamp;
}
