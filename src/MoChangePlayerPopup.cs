/*
 * Runs a swap popup for one player. Activate records the player being replaced and enables the
 * object. OnEnable then places starters on the field board and the others in a sub/reserve list,
 * and each player's checkbox updates ToPlayerSerial. _CheckSwitchable enables OK when a different
 * player is chosen and OnPreSwitchPosition, if assigned, accepts the pair. Closing either way
 * hides the object, and OnDisable empties the board and list so the next activation starts fresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;


public class MoChangePlayerPopup : MonoBehaviour {

    [SerializeField]
    private MoFieldBoard _FieldBoard;

    [SerializeField]
    private NonStartingPlayerList _NonStartingPlayerList;

    [SerializeField]
    private UIImageButton _OkButton;

    /// <summary>
    /// Builds the non-starting players under one layout, split by a sub separator and a reserve
    /// separator. Each separator stays hidden until a player of its group is added.
    /// </summary>
    [System.Serializable]
    public class NonStartingPlayerList {

        [SerializeField]
        private GameObject _Layout;

        [SerializeField]
        private GameObject _PlayerPrefab;

        [SerializeField]
        private GameObject _SubSperator;

        [SerializeField]
        private GameObject _ReserveSeparator;

        public GameObject AddPlayer(PlayerInfo _playerInfo)
        {
            Position position = _playerInfo.Position;

            GameObject playerObject = Instantiate(_PlayerPrefab) as GameObject;
            // Making child in two sector Sub and Reserve
            bool isSub = Position.EMPTY_SUB <= position && !(position > Position.EMPTY_RESERVE);
            // The name is the group digit followed by the two-digit position number. A sub at
            // position value 7 becomes "0~07" and a reserve at 21 becomes "1~21", so ordering by
            // name puts every sub before every reserve.
            playerObject.name = string.Format( "{0}~{1:00}", isSub ? 0 : 1, (int)position);

            GameObject targetSepartor = isSub ? _SubSperator : _ReserveSeparator;
            if(! targetSepartor.activeSelf)
                targetSepartor.SetActive(true);

            Util.AddChildWithLocality( _Layout.transform, playerObject.transform);
            playerObject.SetActive(true);

            return playerObject;
        }

        /// <summary>
        /// The separators are lifted out first, so the loop can destroy every other child and then
        /// put them back hidden. Each child is detached before Destroy because Unity destroys
        /// objects only at the end of the frame; without the detach, childCount would never fall
        /// and the loop would not end.
        /// </summary>
        public void Reset()
        {
            // remove child objects (preserve that has separator)
            Transform targetParent = _SubSperator.transform.parent;
            _SubSperator.transform.parent = null;
            _ReserveSeparator.transform.parent = null;

            while(targetParent.childCount > 0)
            {
                Transform child = targetParent.GetChild(0);
                child.parent = null;
                Destroy(child.gameObject);
            }

            _SubSperator.transform.parent = targetParent;
            _SubSperator.SetActive(false);

            _ReserveSeparator.transform.parent = targetParent;
            _ReserveSeparator.SetActive(false);
        }

        public void Reposition()
        {
            _Layout.SendMessage("Reposition");
        }
    }

    public System.Action OkAction;

    public System.Action CloseAction;

    public Func<long, long, bool> OnPreSwitchPosition;

    public long FromPlayerSerial { get; internal set; }

    public long ToPlayerSerial { get; internal set; }

    void Awake()
    {
        _FieldBoard.OnBoardClick = _OnBoardClick;
    }

    void OnEnable()
    {
        UserInfo userInfo = Singleton<UserManager>.UniqueInstance.GetUserInfo();
        Debug.Log("Account Name is null? " + string.IsNullOrEmpty(userInfo.StrAccountName));
        ToPlayerSerial = FromPlayerSerial;
        var userManager = Singleton< UserManager >.UniqueInstance;
        TeamInfo teamInfo = userManager.TeamInfo;
        List<PlayerInfo> infoS = teamInfo.m_lPlayerList;
        for (int i = 0; i < infoS.Count; ++i)
        {
            PlayerInfo playerInfo = infoS[i];
            Position position = playerInfo.Position;
            // Positions from GK up to, but not including, EMPTY_SUB are starters and go onto the
            // board by position; all other players go to the list. A null result skips that
            // player.
            GameObject playerObject = (int)Position.GK <= (int)position && (int)position < (int)Position.EMPTY_SUB ?
                _FieldBoard.PlacePlayer(playerInfo.Position) :
                _NonStartingPlayerList.AddPlayer(playerInfo);

            if (null == playerObject)
                continue;

            playerObject.SetActive(true);
            playerObject.SendMessage("SetPlayerInfo", playerInfo);

            // The player being replaced gets its button disabled, so it cannot be picked as its
            // own target.
            playerObject.SendMessage( "EnableButton", playerInfo.nPlayerSrl != FromPlayerSerial );

            UICheckbox checkbox = playerObject.GetComponent<UICheckbox>();
            checkbox.onStateChange = (bool isOn) => { _OnPlayerChecked( isOn, playerInfo.nPlayerSrl); };
            checkbox.radioButtonRoot = _FieldBoard.transform;
        }

        _NonStartingPlayerList.Reposition();
        // Reset again once setup is done, so the popup opens with no target chosen.
        ToPlayerSerial = FromPlayerSerial;
    }

    void OnDisable()
    {
        _FieldBoard.Reset();
        _NonStartingPlayerList.Reset();
    }

    /// <summary>
    /// Checking a player makes it the target. Unchecking the current target falls back to
    /// FromPlayerSerial, which means no target. Unchecking any other player leaves the target
    /// alone.
    /// </summary>
    void _OnPlayerChecked( bool _isOn, long _playerSerial )
    {
        if (_isOn)
        {
            ToPlayerSerial = _playerSerial;
        }
        else if(ToPlayerSerial == _playerSerial)
        {
            ToPlayerSerial = FromPlayerSerial;
        }
        _CheckSwitchable();
    }

    void _OnBoardClick()
    {
        foreach( UICheckbox checkbox in _FieldBoard.GetComponentsInChildren<UICheckbox>()){
            checkbox.isChecked = false;    
        }
        ToPlayerSerial = FromPlayerSerial;
        _CheckSwitchable();
    }

    void _CheckSwitchable()
    {
        // A veto from OnPreSwitchPosition also drops the target back to FromPlayerSerial, which
        // keeps OK disabled.
        bool switchable = ToPlayerSerial != FromPlayerSerial;
        if(switchable && null != OnPreSwitchPosition)
        {
            switchable = OnPreSwitchPosition( FromPlayerSerial, ToPlayerSerial );    
            if (switchable == false)
                ToPlayerSerial = FromPlayerSerial;
        }
        _OkButton.isEnabled = switchable;
    }

    /// <summary>
    /// FromPlayerSerial has to be set before SetActive(true), because enabling runs OnEnable, which
    /// reads it. If the popup is already active, this logs, updates FromPlayerSerial, and OnEnable
    /// does not run again.
    /// </summary>
    public void Activate(long _fromPlayerSerial)
    {
        if(gameObject.activeSelf){
            Debug.LogError("MoChangePlayer can be activated only when it is disabled");
        }

        FromPlayerSerial = _fromPlayerSerial;
        gameObject.SetActive( true );
    }

    /// <summary>
    /// Calls OkAction when it is set, logging if no target was chosen. It then hides the popup,
    /// which clears the board and list through OnDisable.
    /// </summary>
    public void OnOkClick()
    {
        if(null != OkAction){
            
            if(ToPlayerSerial == FromPlayerSerial){
                Debug.LogError("MoChagePlyerPopup can not receive OK when from player's serial is equal to To player's.");
            }

            OkAction();
        }
        gameObject.SetActive( false );
    }

    public void OnCloseClick()
    {
        if(null != CloseAction){
            CloseAction();
        }
        gameObject.SetActive( false );
    }
}
