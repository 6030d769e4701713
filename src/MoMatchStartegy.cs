/*
 * Drives the in-match strategy screen, where a submenu picks either a player list or a formation
 * view, a save bar commits edits, and an exit popup guards leaving with unsaved changes. The
 * isSelecting property switches between the submenu state and the editing state; OnEnable, the
 * back button, submenu clicks and the exit popup's follow-up action move between them. The nested
 * static TeamInfoChanger compares the user's TeamInfo with its saved match state. It packs changed
 * formation, auto-sub, order and tendency data into a CI_SimulateStrategy packet, and checks
 * whether the implied substitutions fit the team's remaining substitution cards.
 */
using UnityEngine;
using System.Collections.Generic;

using Tactic = TeamInfo;
using IndieRock = UserManager;
using SimulationMgr = F1SimulationEngine.SimulationManager;

public class MoMatchStartegy : MonoBehaviour {

    [SerializeField]
    MoSubMenuPopup           selectingUi;
    [SerializeField]
    MoMatchStrategyTop       strategyTop;

    [SerializeField]
    MoPlayerManageView       playerListView;
	[SerializeField]
	MoTeamFormationView      formationView;
    [SerializeField]
    MoFormationDefaultView   formationLineup;

    [SerializeField]
    GameObject               masking;

    [SerializeField]
    MoTeamInfoSaveBarBase    saveBar;

    [SerializeField]
    MoMatchStartegyExitPopup exitPopup;


    /// <summary>
    /// Reads as true while the submenu object is active. Setting true shows the submenu and top
    /// bar, marks the match visible and hides both edit views. Setting false hides the submenu and
    /// top bar and marks the match not visible, leaving the edit views to the caller.
    /// </summary>
    bool isSelecting {
        get { return selectingUi.gameObject.activeSelf; }
        set {
            MoMatchScreenManager matchScreenMgr = MoMatchScreenManager.instance;
            if (value) {
                selectingUi.gameObject.SetActive(true);
                strategyTop.gameObject.SetActive(true);

                if (matchScreenMgr != null) {
                    matchScreenMgr.matchVisible = true;
                }

                masking.SetActive(true);

                playerListView.gameObject.SetActive(false);
                formationView.gameObject.SetActive(false);
            } else {
                selectingUi.gameObject.SetActive(false);
                strategyTop.gameObject.SetActive(false);
                if (matchScreenMgr != null) {
					matchScreenMgr.matchVisible = false;
				}

                masking.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hooks callbacks once: the exit popup's follow-up returns to the submenu, both views get a
    /// match-manager check as their pre-swap hook, and the two _OnPostSetPlayerInfo overloads
    /// restyle each player entry after it is filled.
    /// </summary>
    void Awake() {
        selectingUi.OnSubMenuClick = OnSubMenuClick;

        exitPopup._NextAction = _OnSelectMenu;
        playerListView.PreSwapPostionAdditional = MoMatchScreenManager.instance.ArePlayersChangeable;
        playerListView.PostSetPlayerInfoAction = _OnPostSetPlayerInfo;

        formationLineup.PreSwapPostionAdditional = MoMatchScreenManager.instance.IsPlayerChangeale;
        formationLineup.PostSetPlayerInfo = _OnPostSetPlayerInfo;
    }

    /// <summary>
    /// Each enable takes over the match manager's back button and starts in the submenu with the
    /// save bar hidden. When the bar is the match-specific subclass, GoMatch becomes its save
    /// response.
    /// </summary>
    void OnEnable() {        
        MoMatchScreenManager.instance.OnBackbuttonClick = _OnBackButtonClick;

        isSelecting     = true;
        saveBar.Active  = false;

        MoMatchTeamInfoSaveBar tempSaveBar = saveBar as MoMatchTeamInfoSaveBar;
        if(tempSaveBar != null) {
            tempSaveBar.OnOverrideSaveAction = MoMatchScreenManager.instance.GoMatch;
        }
    }

    /// <summary>
    /// Also hides any open player info popup, checking hasInstance first.
    /// </summary>
    void OnDisable() {
        isSelecting = false;

        playerListView.gameObject.SetActive(false);
		formationView.gameObject.SetActive(false);
        saveBar.Active      = false;

        if(MoFullMaskPopup<MoPlayerInfoPopup>.hasInstance) {
            MoFullMaskPopup<MoPlayerInfoPopup>.instance.Hide();
        }
    }

    /// <summary>
    /// In the submenu, back returns to the match. In an edit view it asks the exit popup, which
    /// returns true only when nothing changed, and then goes back to the submenu; with changes the
    /// popup opens instead and later calls _OnSelectMenu through _NextAction.
    /// </summary>
    void _OnBackButtonClick(GameObject firer) {
        if(isSelecting) {
            MoMatchScreenManager.instance.GoMatch();
        } else {
            if(exitPopup.SkipOrActivate()) {
                _OnSelectMenu();
            }
        }
    }

    void _OnSelectMenu() {
        isSelecting     = true;
        saveBar.Active  = false;
    }

    void OnSubMenuClick(MobileSubMenu _submenu) {
        isSelecting     = false;
        saveBar.Active  = true;
        MoMatchScreenManager.instance.SyncMatchTeamInfo();
        // Each SetActive takes a comparison, so _TrainingTeam shows only the player list,
        // _TrainingIndividual only the formation view, and any other submenu hides both.
        playerListView.gameObject.SetActive(_submenu == MobileSubMenu._TrainingTeam);
		formationView.gameObject.SetActive(_submenu == MobileSubMenu._TrainingIndividual);
    }

    void _OnPostSetPlayerInfo(MoSquadPlayer player, PlayerInfo _info) {
		// Any lock type other than NONE locks the entry and turns off switching and position
		// changes; stamina, condition and level-up buttons are off for every player during a
		// match.
		var _active = _info.ePlayerLock == PlayerInfo.E_LOCK_TYPE.NONE;
		player.locked = _active == false;
		player.switchEventEnabled = _active;
		player.positionButtonEnabled = _active;
		player.staminaButtonEnabled = false;
		player.conditionButtonEnabled = false;
		player.psLevelUpButtonEnabled = false;

		player.statusUi.SetDataAsMatch(_info);
	}

    void _OnPostSetPlayerInfo(MoFormationPlayerPiece piece, PlayerInfo info) {
        // nLeagueType is cast to Constant.LEAGUE_TYPE for the status display.
        piece.ShowStatus(info, (Constant.LEAGUE_TYPE) MoMatchScreenManager.instance.nLeagueType);
    }

    /// <summary>
    /// Static helpers shared with the exit popup and the match save bar, all working on the user
    /// manager's TeamInfo and the match manager's simulation manager.
    /// </summary>
    public static class TeamInfoChanger {
        /// <summary>
        /// Returns false and sends nothing when formation, auto-sub, order and tendency all equal
        /// their saved state. Otherwise it saves the changed parts, sends one packet and adds
        /// _response to strategyApplyEvent, so the caller's callback runs only when that event
        /// fires.
        /// </summary>
        public static bool AsyncCommit(System.Action _response) {

            var teamInfo            = Singleton<IndieRock>.UniqueInstance.TeamInfo;
            var currentFormationNum = Singleton<IndieRock>.UniqueInstance.UserInfo.nCurrentFormationNum;

            var changed = false;
            {
                // Formation and auto-sub are saved together whenever any of the three formation
                // comparisons differs.
                if(teamInfo.IsEqualFormationPosition() == false || teamInfo.IsEqualFormationAutosub() == false || teamInfo.IsEqualFormationAutosubOrder() == false) {
                    teamInfo.SaveMatchFormation();
                    teamInfo.SaveMatchAutoSub();
                    changed = true;
                }

                if(teamInfo.IsEqualOrder() == false) {
                    teamInfo.SaveMatchOrder();
                    changed = true;
                }

                if(teamInfo.IsEqualTendency() == false) {
                    teamInfo.SaveMatchTendency();
                    changed = true;
                }
            }

            if(changed) {
                NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_SimulateStrategy);

                // The packet starts with the match's displayIterator and is followed by the
                // encoded team data.
                packet.Encode4(MoMatchScreenManager.instance.displayIterator); // force access

                F1SimulationEngine.CMatchDataTeam changedTeam;
                // The user's side is home when the home manager's CSN equals the user's CSN,
                // otherwise away; a new CMatchDataTeam built from that side's info is edited and
                // encoded.
                if(simulationMgr.MatchData.HomeInfo.nManagerCSN == Singleton<IndieRock>.UniqueInstance.UserInfo.CSN)
                    changedTeam = new F1SimulationEngine.CMatchDataTeam(simulationMgr.MatchData.HomeInfo);
                else
                    changedTeam = new F1SimulationEngine.CMatchDataTeam(simulationMgr.MatchData.AwayInfo);

                changedTeam.nformation = teamInfo.m_aOriginFormation[currentFormationNum].m_nFormationID;

                // Index i walks the formation's player slots up to the squad size; a serial not
                // present in the match squad is skipped, so only players already in the match get
                // a new position and tendency.
                for(int i = 0; i < changedTeam.squad.Count; ++i) {
                    long formationPlayerSrl = teamInfo.m_aOriginFormation[currentFormationNum].m_anFormationPlayerSrl[i];
                    uint formationPlayerPos = teamInfo.m_aOriginFormation[currentFormationNum].m_anFormationPlayerPos[i];

                    if(changedTeam.squad.ContainsKey(formationPlayerSrl)) {
                        PlayerInfo      formationPlayer = teamInfo.GetPlayerBySrl(formationPlayerSrl);
                        F1SimulationEngine.CMatchPlayer matchPlayer     = changedTeam.squad[formationPlayerSrl];

                        matchPlayer.m_nPosition = (byte) formationPlayerPos;
                        matchPlayer.nTendency   = formationPlayer.nTendency;
                    }
                }

                // Auto-sub slots are rebuilt from empty over 11 entries. Serial 0 marks an unused
                // entry, and when two entries share a position the first one wins: entries at
                // index 2 and 5 both at position 12 keep only index 2's serial.
                changedTeam.AutoSubSlotPlayer.Clear();
                for(int i = 0; i < 11; i++) {
                    var autoSubPlayerSrl        = teamInfo.m_aOriginFormation[currentFormationNum].m_anAutosubPlayerSrl[i];
                    var autoSubPlayerPosition   = (byte) teamInfo.m_aOriginFormation[currentFormationNum].m_anAutosubPlayerPos[i];

                    if(teamInfo.m_aOriginFormation[currentFormationNum].m_anAutosubPlayerSrl[i] != 0
                        && false == changedTeam.AutoSubSlotPlayer.ContainsKey(autoSubPlayerPosition)) {
                        changedTeam.AutoSubSlotPlayer.Add(autoSubPlayerPosition, autoSubPlayerSrl);
                    }
                }

                for(int i = 0; i < 10; i++) {
                    changedTeam.AutoSubOrderPlayerSrl[i] = teamInfo.m_aOriginFormation[currentFormationNum].m_anAutoSubOrderPlayerSrl[i];
                }

                // Only indexes 1 through 6 of TeamOrder are written from the temporary order
                // levels; index 0 keeps its value.
                for(int i = 1; i < 7; ++i) {
                    changedTeam.TeamOrder[i] = teamInfo.m_aTempOrder[i].m_nLevel;
                }

                changedTeam.EncodeInto(packet);

                MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);
                MoMatchScreenManager.instance.strategyApplyEvent.handler += _response;
            }
            
            return changed;
        }
        public static void Revert() {
            teamInfo.Rollback();
        }
        /// <summary>
        /// Makes the same comparisons as AsyncCommit without saving or sending anything; the exit
        /// popup and save bar use it to decide whether to prompt or show the bar.
        /// </summary>
        public static bool IsChanged() {
            var teamInfo = Singleton<IndieRock>.UniqueInstance.TeamInfo;

            bool isChanged = false;
            {
                if(teamInfo.IsEqualFormationPosition() == false
                    || teamInfo.IsEqualFormationAutosub() == false 
                    || teamInfo.IsEqualFormationAutosubOrder() == false) {
                    isChanged = true;
                }

                if(teamInfo.IsEqualOrder() == false)
                    isChanged = true;

                if(teamInfo.IsEqualTendency() == false) {
                    isChanged = true;
                }
            }

            return isChanged;            
        }
        /// <summary>
        /// Compares each player's position in TeamInfo with their position in the match squad and
        /// counts bench players moved onto the pitch and pitch players moved to the bench
        /// separately. It returns true only when the two counts are equal and do not exceed the
        /// remaining substitution cards. Example: two moved in, two moved out and three cards give
        /// true; with one card, false.
        /// </summary>
        public static bool IsStratgyAppliable() {
            var indieRock = Singleton<IndieRock>.UniqueInstance;
            var tacticInfo = indieRock.TeamInfo;
            
            var toLineUpMatchTeam   = simulationMgr.MatchData.GetTeamInfo(tacticInfo.pUserInfo.CSN);
            var acceptSwapPlayerCsn = new List<long>();
            var acceptSwapSubCsn    = new List<long>();
            
            for(int i = 0; i < tacticInfo.m_lPlayerList.Count; ++i) {
                var playInfo = tacticInfo.m_lPlayerList[i];

                // Positions below SUB_BEGIN are on the pitch, those at or above it on the bench.
                // Every listed player has to be in the match squad, since the indexer is used
                // without a lookup check.
                if(playInfo.Position < Position.SUB_BEGIN && toLineUpMatchTeam.squad[playInfo.nPlayerSrl].m_nPosition >= (byte) Position.SUB_BEGIN) {
                    acceptSwapPlayerCsn.Add(playInfo.nPlayerSrl);
                }else if(playInfo.Position >= Position.SUB_BEGIN && toLineUpMatchTeam.squad[playInfo.nPlayerSrl].m_nPosition < (byte) Position.SUB_BEGIN) {
                    acceptSwapSubCsn.Add(playInfo.nPlayerSrl);
                }
            }
            
            if(acceptSwapPlayerCsn.Count == acceptSwapSubCsn.Count && acceptSwapPlayerCsn.Count <= toLineUpMatchTeam.nSubstitutionCard)
                return true;
            else
                return false;
        }
        
        /// <summary>
        /// Resolved on each access, so the helpers see whatever TeamInfo and simulation manager are
        /// current at that moment.
        /// </summary>
        private static TeamInfo teamInfo {
            get { return Singleton<IndieRock>.UniqueInstance.TeamInfo; }
        }
        private static SimulationMgr simulationMgr {
			get { return MoMatchScreenManager.instance.m_SimulationManager; }
		}
    }
}
