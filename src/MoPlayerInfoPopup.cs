/*
 * Shows a player's profile and tabbed details, and lets the user's own players have attribute
 * increases saved or undone when the popup closes. The Show overloads use the local team data when
 * they can, and otherwise request the player from the server and wait for the result callback.
 * Both paths end in _Show, which fills the shared message object that the profile and every lazily
 * loaded tab receive. Players owned by the user also subscribe to player-update events, so open
 * views refresh; OnDisable removes that subscription. CanBeClosed gates closing, and it routes the
 * user's choice to either AttributeSaveOK or AttributeSaveCancel.
 */
using MiniJSON;
using System;
using UnityEngine;
using Protocol;

public class MoPlayerInfoPopup : MoFullMaskPopup<MoPlayerInfoPopup>
{
    public class Message
    {
        public PlayerInfo playerInfo;
        public bool isUserPlayer;
    }

    [SerializeField]
    private MoPlayerProfile profile;
    [SerializeField]
    private MoTabContent firstTabContent;
    [SerializeField]
    private MoSceneAttacher[] loadedTabS;

    public GameObject goButtonBack;

    public Message message = new Message();
    public int nAttributeStartTabIdx = -1;


    public System.Action actionClose = null;

    public bool IsSendAttribute = false;


    public MoPlayerInfoPopup AttributeTab()     { return this.TargetTab(1); }
    public MoPlayerInfoPopup SkillTab()         { return this.TargetTab(2); }
    public MoPlayerInfoPopup StatistcsTab()     { return this.TargetTab(3); }
    public MoPlayerInfoPopup ContractTab()      { return this.TargetTab(4); }

    public void Show(PlayerInfo _info, bool forceHideButton = false)
    {
        // Outside the "Match" scene, ownership is decided by finding the serial in the user's
        // team. Inside "Match", the serial overload always falls through to the server request,
        // because its local lookup is skipped there.
        if (Application.loadedLevelName != "Match")
        {
            bool isMine = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(_info.nPlayerSrl) != null;
            // The button flag is true only when the player is owned and forceHideButton is false.
            this._Show(_info, !forceHideButton && isMine);
        }
        else
        {
            this.Show(_info.nPlayerSrl, forceHideButton);
        }
    }

    public void Show(long playerSerial, bool forceHideButton = false)
    {
        // Negative serials are rejected before any lookup or request is made.
        if (playerSerial < 0)
        {
            Debug.LogError("There is no player you are requesting");
            return;
        }
        PlayerInfo playerInfo = Application.loadedLevelName == "Match" ? null : Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(playerSerial);
        if (playerInfo != null)
        {
            // Reaching here means the serial was found in the user's team, so the player is
            // treated as owned.
            this._Show(playerInfo, !forceHideButton);
        }
        else
        {
            Util.LoadingEffect();
            // The result handler is subscribed before the request is sent, so the reply can reach
            // OnHisPlayerInfoResult, which shows the player as not owned.
            Singleton<PacketHandler>.UniqueInstance.OnPlayerInfoResultAction += OnHisPlayerInfoResult;
            new PacketSender(Protocol.ECLIENTINTER.CI_PlayerInfoDBRequest)
                .Encode8(playerSerial)
                .Run();
        }
    }

    public void Hide()
    {
        // Re-checking and centring the first tab makes the next opening start on it.
        firstTabContent.tabCtrl.isChecked = true;
        firstTabContent.MoveCenter();
        this.gameObject.SetActive(false);
        this._OnHide();
    }

    /// <summary>
    /// Sends one packet listing only the attributes raised above their original scores. Its layout
    /// is the serial (8 bytes), the count (1 byte), then a 4-byte index and a 1-byte amount for
    /// each change. For example, if index 5 is 62 against an original 60, then nUp[5]=2 and the
    /// count becomes 1.
    /// </summary>
    private void AttributeSaveOK()
    {
        PlayerInfo player = this.message.playerInfo;

        byte nUpCount = 0;
        ushort[] nUp = new ushort[18];
        for (int i = (int)Constant.PVAIDX.PVA_BEGIN; i < 18; ++i)
        {
            if (player.caVarAttr.GetScore((Constant.PVAIDX)i) > player.caOriginVarAttr.GetScore((Constant.PVAIDX)i))
            {
                ++nUpCount;
                nUp[i] = (ushort)(player.caVarAttr.GetScore((Constant.PVAIDX)i) - player.caOriginVarAttr.GetScore((Constant.PVAIDX)i));
            }
        }
        NetworkModule.OutPacket kAddStatPoint = new NetworkModule.OutPacket(ECLIENTINTER.CI_AddStatPoint);
        kAddStatPoint.Encode8(player.nPlayerSrl);
        kAddStatPoint.Encode1(nUpCount);
        // Indexes below PVA_BEGIN were never written, so they stay 0 and are skipped, which keeps
        // the entries written here equal to nUpCount.
        for (byte i = 0; i < 18; ++i)
        {
            if (nUp[i] == 0)
                continue;
            kAddStatPoint.Encode4(i);
            kAddStatPoint.Encode1((byte)nUp[i]);
        }
        NetworkManager.UniqueInstance.SendPacket(kAddStatPoint, Protocol.EINTERCLIENT.NUM_IC);

        // hide the Popup
        if (this.actionClose != null)
        {
            // A caller-supplied close action takes over closing entirely. Otherwise the scene's
            // popup agent restores the saved back button.
            this.actionClose.Invoke();
        }
        else
        {
            MoPopupAgent moPopupAgent = FindObjectOfType(typeof(MoPopupAgent)) as MoPopupAgent;
            if (moPopupAgent != null)
            {
                // Only the save path marks the attributes as sent; the cancel path leaves this
                // flag unchanged.
                IsSendAttribute = true;

                moPopupAgent.stateChanger.SaveAttributeRestore(goButtonBack);
                // The back-button reference is handed over once and then cleared.
                goButtonBack = null;
            }
        }
    }

    /// <summary>
    /// Reverts the three UpPoint entries and every raised score to its original value; scores that
    /// are lower than the original are left as they are.
    /// </summary>
    private void AttributeSaveCancel()
    {
        PlayerInfo player = this.message.playerInfo;
        player.UpPoint[0] = player.OriginUpPoint[0];
        player.UpPoint[1] = player.OriginUpPoint[1];
        player.UpPoint[2] = player.OriginUpPoint[2];

        for (int i = (int)Constant.PVAIDX.PVA_BEGIN; i < 18; ++i)
        {
            if (player.caVarAttr.GetScore((Constant.PVAIDX)i) > player.caOriginVarAttr.GetScore((Constant.PVAIDX)i))
            {
                player.caVarAttr.aScore[i] = player.caOriginVarAttr.aScore[i];
            }
        }

        if (this.actionClose != null)
        {
            this.actionClose.Invoke();
        }
        else
        {
            MoPopupAgent moPopupAgent = FindObjectOfType(typeof(MoPopupAgent)) as MoPopupAgent;
            if (moPopupAgent != null)
            {
                moPopupAgent.stateChanger.SaveAttributeRestore(goButtonBack);
                goButtonBack = null;
            }
        }
    }

    /// <summary>
    /// Popups for players the user does not own always close. For owned players, any of the 18
    /// scores differing from its original opens an OK/Cancel prompt and returns false, so closing
    /// then depends on the prompt callbacks.
    /// </summary>
    public bool CanBeClosed()
    {
        if (!message.isUserPlayer)
            return true; // 클로우즈 가능  

        for (int i = 0; i < 18; ++i)
        {
            if (message.playerInfo.caVarAttr.aScore[i] != message.playerInfo.caOriginVarAttr.aScore[i])
            {
                Util.AddMessageBox(120115, MessageBox.TYPE.OK_CANCEL, AttributeSaveOK, AttributeSaveCancel);
                return false; // 저장할 스텟정보가 있는 경우
            }
        }

        return true;// 클로우즈 가능
    }

    void OnHidePopup()
    {
        firstTabContent.tabCtrl.isChecked = true;
        firstTabContent.MoveCenter();
        this.gameObject.SetActive(false);
        this._OnHide();
    }

    void OnLoadTab(GameObject _tabContent)
    {
        // Each tab root is sent an "Activate" message carrying the current message object once its
        // scene finishes loading.
        _tabContent.SendMessage("Activate", message);
    }

    void Awake()
    {
        for (int i = 0; i < loadedTabS.Length; ++i)
        {
            // Wiring the delegate in Awake ensures it is set before any tab loads.
            loadedTabS[i].postLoadDelegate = OnLoadTab;
        }
    }

    void OnDisable()
    {
        Singleton<PacketHandler>.UniqueInstance.OnUpdatePlayerAction -= OnUpdateMyPlayer;
    }



    private void _Show(PlayerInfo _info, bool _isMine)
    {
        message.playerInfo = _info;
        message.isUserPlayer = _isMine;

        if (_isMine)
        {
            // Only owned players subscribe to updates, matching the single unsubscribe in
            // OnDisable.
            Singleton<PacketHandler>.UniqueInstance.OnUpdatePlayerAction += OnUpdateMyPlayer;
        }

        this.gameObject.SetActive(true);
        this._OnShow();

        // The profile is activated after the popup object becomes active.
        profile.Activate(message);
    }

    private void OnUpdateMyPlayer(long playerSerial)
    {
        Singleton<PacketHandler>.UniqueInstance.OnUpdatePlayerAction += OnUpdateMyPlayer; // NOTE: 패킷 처리 중복으로 인한 모호성을 없애기 위해 일단 이곳에서 핸들러를 추가합니다.
        // Updates for other serials are ignored.
        if (playerSerial != this.message.playerInfo.nPlayerSrl)
            return;
        TeamInfo myTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
        PlayerInfo changedPlayerInfo = myTeam.GetPlayerBySrl(this.message.playerInfo.nPlayerSrl);
        if (changedPlayerInfo == null || changedPlayerInfo.nPlayerSrl != this.message.playerInfo.nPlayerSrl)
            return; // NOTE: 최근의 정보와 자신이 가지고 있는 정보가 달라서는 안됩니다. 달라질 수 있는 경우라면, 갱신하는 것을 체크합니다.
        // The message is refreshed from the team's current copy. Only the profile is then updated
        // if it is active; otherwise only the first active tab found is updated.
        this.message.playerInfo = changedPlayerInfo;
        this.message.isUserPlayer = true;
        if (this.profile.gameObject.activeSelf)
        {
            this.profile.UpdatePlayerInfo(message);
            return;
        }
        for (int i = 0; i < loadedTabS.Length; ++i)
        {
            if (loadedTabS[i].gameObject.activeSelf)
            {
                loadedTabS[i].sceneRoot.SendMessage("UpdatePlayerInfo", message);
                break;
            }
        }
    }

    void OnHisPlayerInfoResult(PlayerInfo playerInfo)
    {
        Util.DeleteLoadingEffect();
        if (playerInfo == null)
        {
            // A null result shows an error message box instead of opening the popup.
            Util.AddMessageBox(120111, MessageBox.TYPE.OK);
        }
        else
        {
            this._Show(playerInfo, false);
        }
    }

    public static bool IsCheckScene()
    {
        // Returns true for exactly these four scene names.
        return Application.loadedLevelName == "TeamManage" || // 팀관리
               Application.loadedLevelName == "Training" || // 훈련
               Application.loadedLevelName == "Shop" || // 상점
               Application.loadedLevelName == "Gift"; // 선물함
    }

    public bool IsUserPlayer()
    {
        return message.isUserPlayer;
    }
}
