/*
 * Popup for swapping one of the user's own players for a borrowed friend player. Activate places
 * each team member as a piece on the field board, groups their checkboxes as radio buttons and
 * fills the friend's panel. Checking a piece records its serial and position in _PlayerSerial and
 * nMyPlayerPos, which the OK path reads. OK refuses when nothing is picked or when the friend is
 * already on the team. It may ask for confirmation, then passes the serial to OkAction and hides
 * the popup, which clears the board through OnDisable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoTourChangePlayer : MonoBehaviour
{
    public Action<long> OkAction;
    public Action CancleAction;
    [SerializeField] private MoFieldBoard _FieldBoard;
    [SerializeField] private PlayerUi _myPlayerUi;
    [SerializeField] private PlayerUi _friendPlayerUi;

    /// <summary>
    /// Serial of the picked own player; 0 means no player is picked.
    /// </summary>
    private long _PlayerSerial;
    
    /// <summary>
    /// Position of the picked player as an int, or -1 when nothing is picked; LimitCheckEnterMatch
    /// refuses OK on -1.
    /// </summary>
    public int nMyPlayerPos = -1;
    
    private void Awake()
    {
        // A click on the board itself clears the pick through _OnBoardClick.
        _FieldBoard.OnBoardClick = () => _OnBoardClick();
    }

    public void Activate(StarPlayerInfo _friendPlayer)
    {
        gameObject.SetActive(true);
        UserManager userMng = Singleton<UserManager>.UniqueInstance;
        TeamInfo teamInfo = userMng.TeamInfo;
        List<PlayerInfo> playerList = teamInfo.m_lPlayerList;
        // Removes pieces from an earlier activation before the current team is placed.
        _FieldBoard.Reset();
        for (int i = 0; i < playerList.Count; ++i)
        {
            PlayerInfo playerInfo = playerList[i];
            GameObject piecContainer = _FieldBoard.PlacePlayer(playerInfo.Position);
            // Players for whom PlacePlayer returns null get no piece and cannot be picked.
            if (piecContainer == null)
            {
                continue;
            }
            // Reaches any component on the piece that has a SetPlayerInfo method, such as
            // MoPlayerPieceCheck.
            piecContainer.SendMessage("SetPlayerInfo", playerInfo);
            UICheckbox checkbox = piecContainer.GetComponent<UICheckbox>();
            // playerInfo is declared inside the loop, so each lambda captures the serial of its
            // own player.
            checkbox.onStateChange = (bool isOn) => _OnPlayerChecked(isOn, playerInfo.nPlayerSrl);
            // Sharing one radio root makes the pieces a single group, so at most one piece stays
            // checked.
            checkbox.radioButtonRoot = _FieldBoard.PieceParent;
        }

        TFPlayer tfPlayer = _friendPlayer.tfPlayer;
        F1SimulationEngine.TFPlayerConstAttr constAttr = tfPlayer.caConstAttr;
        F1SimulationEngine.TFSkillLevel skillLevelInfo = _friendPlayer.skillLevelInfo;

        // asFilled is set before skillLevelInfo, so a null skill entry hides the skill widgets
        // that asFilled has just shown.
        _friendPlayerUi.asFilled = true;
        _friendPlayerUi.role.SetPosition((Position)_friendPlayer.tfPlayer.caConstAttr.nPreferPosition1);
        _friendPlayerUi.name.ShortenText(constAttr.sLastName, "...");
        _friendPlayerUi.attack.text = _friendPlayer.m_nAtkSum.ToString();
        Util.SetScoreLabelColor(2, ref _friendPlayerUi.attack, _friendPlayer.m_nAtkSum);
        _friendPlayerUi.defense.text = _friendPlayer.m_nDefSum.ToString();
        Util.SetScoreLabelColor(2, ref _friendPlayerUi.defense, _friendPlayer.m_nDefSum);
        _friendPlayerUi.pnm.text = _friendPlayer.m_nPMSum.ToString();
        Util.SetScoreLabelColor(2, ref _friendPlayerUi.pnm, _friendPlayer.m_nPMSum);
        _friendPlayerUi.playerId = constAttr.nPlayerID;
        _friendPlayerUi.skillLevelInfo = _friendPlayer.skillLevelInfo;

        _myPlayerUi.asFilled = false;
        _PlayerSerial = 0;
        nMyPlayerPos = -1;
    }

    private void OnDisable()
    {
        // Runs every time the popup is hidden, so each Activate starts from an empty board.
        _FieldBoard.Reset();
    }

    private void _OnPlayerChecked(bool _isOn, long _playerSerial)
    {
        if (_isOn)
        {
            _PlayerSerial = _playerSerial;
            UserManager userMng = Singleton<UserManager>.UniqueInstance;
            TeamInfo teamInfo = userMng.TeamInfo;
            PlayerInfo playerInfo = teamInfo.GetPlayerBySrl(_playerSerial);
            _myPlayerUi.asFilled = true;
            _myPlayerUi.role.SetPosition(playerInfo.Position);
            nMyPlayerPos = (int) playerInfo.Position;

            _myPlayerUi.name.ShortenText(playerInfo.caConstAttr.sLastName, "...");
            _myPlayerUi.attack.text = playerInfo.caVarAttr.GetOffenseStatSum().ToString();
            Util.SetScoreLabelColor(2, ref _myPlayerUi.attack, playerInfo.caVarAttr.GetOffenseStatSum());
            _myPlayerUi.defense.text = playerInfo.caVarAttr.GetDefenseStatSum().ToString();
            Util.SetScoreLabelColor(2, ref _myPlayerUi.defense, playerInfo.caVarAttr.GetDefenseStatSum());
            _myPlayerUi.pnm.text = playerInfo.caVarAttr.GetPMStatSum().ToString();
            Util.SetScoreLabelColor(2, ref _myPlayerUi.pnm, playerInfo.caVarAttr.GetPMStatSum());
            _myPlayerUi.playerId = playerInfo.nPlayerID;
            _myPlayerUi.skillLevelInfo = playerInfo.SkillLevelInfo();
        }
        else if (_PlayerSerial == _playerSerial)
        {
            // Only an uncheck of the current pick clears it. Whichever order a radio switch
            // reports the old and new pieces in, the new pick survives.
            _PlayerSerial = 0;
            nMyPlayerPos = -1;
            _myPlayerUi.asFilled = false;
        }
    }

    private void _OnBoardClick()
    {
        UICheckbox[] checkboxS = _FieldBoard.PieceParent.GetComponentsInChildren<UICheckbox>();
        for (int i = 0; i < checkboxS.Length; ++i)
        {
            checkboxS[i].isChecked = false;
        }
        // The callback of each piece unchecked clears the pick; a piece that stays checked keeps it.
    }

    public void OnOkClick()
    {
       if (OkAction == null)
       {
           gameObject.SetActive(false);
       }
       else
       {
           // LimitCheckEnterMatch returns true when entry is refused, after showing its own
           // message.
           if (LimitCheckEnterMatch()) return;
           CheckFP();
       }
    }

    private bool LimitCheckEnterMatch()
    {
        if (nMyPlayerPos == -1)
        {
            Util.AddMessageBox(60237);
            return true;
        }
        
        List<PlayerInfo> playerList = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList;
        for (int i = 0; i < playerList.Count; i++)
        {
            // The friend's ID may appear on the team only as the player being swapped out. With
            // friend ID 42 and picked player 42, that entry is skipped; otherwise any team entry
            // with ID 42 refuses entry.
            if (playerList[i].nPlayerID == _myPlayerUi.playerId && _myPlayerUi.playerId == _friendPlayerUi.playerId)
                continue;

            if (playerList[i].nPlayerID == _friendPlayerUi.playerId)
            {
                Util.AddMessageBox(60235);
                return true;
            }
        }
        
        return false;
    }

    private void CheckFP()
    {
        FreeData freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.GET_FP_COUNT_BY_BARROW_PLAYER_FROM_FRIEND);
        
        // A counter of 10 or more routes through an OK/Cancel box that is given callBackAction.
        // Below 10, or with no record, the action runs at once.
        if (freeData != null && 10 <= freeData.m_nArg1)
        {
            Util.AddMessageBox(-9200002, MessageBox.TYPE.OK_CANCEL, callBackAction);
        }
        else
        {
            callBackAction();
        }
    }

    private void callBackAction()
    {
        // Passes the serial of the currently picked player.
        OkAction(_PlayerSerial);
        // Hiding after the call triggers OnDisable, which clears the board.
        gameObject.SetActive(false);
    }

    public void OnCloseClick()
    {
        // Hiding first runs the board reset in OnDisable before the cancel callback.
        gameObject.SetActive(false);
        nMyPlayerPos = -1;
        CancleAction();
    }
    
    [Serializable]
    internal class PlayerUi
    {
        public UILabel name;
        [SerializeField] private LargePlayerPhotoUi photo;
        public MoRole role;
        public UILabel attack;
        public UILabel defense;
        public UILabel pnm;
        public MoSkillUi skill;
        public UILabel skillLevel;

        /// <summary>
        /// Shows or hides all eight widgets of the panel together.
        /// </summary>
        public bool asFilled
        {
            set
            {
                name.gameObject.SetActive(value);
                role.gameObject.SetActive(value);
                attack.gameObject.SetActive(value);
                defense.gameObject.SetActive(value);
                pnm.gameObject.SetActive(value);
                photo.gameObject.SetActive(value);
                skill.gameObject.SetActive(value);
                skillLevel.gameObject.SetActive(value);
            }
        }

        public int playerId
        {
            // The player ID is kept in the photo widget's id rather than in a separate field.
            get { return photo.id; }
            set { photo.id = value; }
        }

        public F1SimulationEngine.TFSkillLevel skillLevelInfo
        {
            set
            {
                // A null skill hides the skill icon and the level label. Otherwise both show, with
                // the level written as "Lv." and the number, for example "Lv.3".
                if (value == null)
                {
                    skill.gameObject.SetActive(false);
                    skillLevel.gameObject.SetActive(false);
                    return;
                }
                skill.gameObject.SetActive(true);
                skillLevel.gameObject.SetActive(true);
                skill.id = value.nSkillID;
                skillLevel.text = string.Format("Lv.{0}", value.GetLevel());
            }
        }
    }
}
