/*
 * Displays a player's contract: remaining days as a count, percentage and gauge, an expired
 * marker, the next contract price, and weekly auction and trade prices. It also shows renew,
 * release and sell buttons only to the owner. UpdateUI only stores the player and raises a flag,
 * and the next Update runs DelayUpdate once, so the view refreshes a frame later. Releasing takes
 * two calls: OnOpenRelease runs the checks and shows the confirm popup, and OnSendRelease sends
 * the release packet and closes the information views.
 */
using UnityEngine;

public class PlayerInformation_ContractController : MonoBehaviour
{
    public PlayerInfo pInfo;

    public UISprite spriteContractGage;
    public UILabel labelRemainDayCount;
    public UILabel labelRemainDayPercent;
    public UILabel labelNextSeasonContract;
    public UILabel labelAuctionPrice;
    public UILabel labelTradeMarket;

    public GameObject objectContractButton;
    public GameObject objectReleaseButton;

    public PlayerInformation_ContractPopupSetter contractPopupController;

    public GameObject objectReleasePopup;
    public GameObject expiredMarker;

    public UILabel labelMoAuctionContractFee;
    public UISprite spriteMoAuctionContractFee;
    public GameObject labelRemainDayStatic;

    [SerializeField]
    private HorizontalLayout layoutContractFee;	// 재계약 비용
    [SerializeField]
    private HorizontalLayout layoutAuctionPrice;	// 경매 옵션
    [SerializeField]
    private HorizontalLayout layoutAuctionContractFee;  // 경매 재계약 비용 	

    [SerializeField] private MoPlayerInfoSellPlayer moSellPlayer;

    public GameObject spriteContractGageBg;

    /// <summary>
    /// Gauge width at 100 percent, in local-scale units.
    /// </summary>
    private float fMoContractRemaining = 474.0f;

    private int nDayCount = 0;
    private bool bUpdate = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (bUpdate)
        {
            // If DelayUpdate throws, the flag is not cleared and it runs again on the next frame.
            DelayUpdate();
            bUpdate = false;
        }
    }

    private void DelayUpdate()
    {
        if (pInfo == null)
        {
            F1Logger.Logger.LogError(string.Format("Test_PlayerInfomration_ContractController : DelayUpdate pInfo is NULL, CSN : {0}", Singleton<UserManager>.UniqueInstance.UserInfo.CSN));
            return;
        }

        nDayCount = pInfo.GetRemainContractDay();
        labelRemainDayCount.text = nDayCount + "";
        // Scales days so that 100 days is 100 percent, e.g. 45 days gives 45.
        int nDayPercent = (int)(nDayCount / 100.0f * 100.0f);

        // The renew button is only considered at 60 days or fewer.
        if (nDayCount > 60)
        {
            objectContractButton.SetActive(false);
        }
        else
        {
            objectContractButton.SetActive(true);
        }

        // At zero or fewer days the count and percent are hidden and the expired marker is shown.
        bool hasLeft = nDayCount > 0;
        labelRemainDayCount.gameObject.SetActive(hasLeft);
        labelRemainDayPercent.gameObject.SetActive(hasLeft);
        labelRemainDayStatic.gameObject.SetActive(hasLeft);
        expiredMarker.gameObject.SetActive(!hasLeft);

        // Above 60 days this block is skipped, so the release and sell buttons keep whatever state
        // they had before.
        if (objectContractButton.activeSelf)
        {
            bool isCurrentTeam = MoPlayerInfoPopup.IsCheckScene();

            bool isUserPlayer = false;
            // Outside the current-team scene isUserPlayer stays false. Inside it, an open
            // MoPlayerInfoPopup decides, and only without one is the player's CSN compared with
            // the user's.
            if (MoFullMaskPopup<MoPlayerInfoPopup>.hasInstance && isCurrentTeam)
            {
                 isUserPlayer = MoFullMaskPopup<MoPlayerInfoPopup>.instance.IsUserPlayer();
            }
            else if (pInfo.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN && isCurrentTeam)
            {
                isUserPlayer = true;
            }

            objectContractButton.SetActive(isUserPlayer);
            objectReleaseButton.SetActive(isUserPlayer);

            if (moSellPlayer != null)
            {
                moSellPlayer.SetSellButtons(isUserPlayer, pInfo);
            }
        }

        //재계약 버튼 커스텀폰트 비율수치
        float fPercent = nDayPercent / 100.0f;
        // E.g. 45 days gives an x scale of 474 × 0.45 = 213.3, with the height fixed at 25.
        spriteContractGage.transform.localScale = new Vector3(fMoContractRemaining * fPercent, 25, 1);
        labelRemainDayPercent.text = "(" + nDayPercent + "%)";

        //재계약 비용
        int nContractProduction;
        int nSalary;
        int nCommission;

        // Price for the 30 contract type, shown with thousands separators, e.g. 12345 as "12,345";
        // the out values are not displayed.
        labelNextSeasonContract.text = pInfo.GetContractPrice(Constant.CONTRACT_TYPE.CONTRACT_TYPE_30, out nContractProduction, out nSalary, out nCommission).ToString("#,##0");
        labelAuctionPrice.text = Util.GetCostLabelStringMK(Singleton<MarketManager>.UniqueInstance.GetWeeklyPrice(market.E_TYPE.AUCTION, pInfo.nPlayerID));
        labelTradeMarket.text = Util.GetCostLabelStringMK(Singleton<MarketManager>.UniqueInstance.GetWeeklyPrice(market.E_TYPE.TRADE, pInfo.nPlayerID));

        // Layouts are repositioned after their labels change so spacing follows the new text
        // widths.
        layoutContractFee.Reposition();
        layoutAuctionPrice.Reposition();
        layoutAuctionContractFee.Reposition();
    }

    /// <summary>
    /// Only stores the player; the labels change on the next Update.
    /// </summary>
    public void UpdateUI(PlayerInfo pPlayerInfo)
    {
        pInfo = pPlayerInfo;
        bUpdate = true;
    }

    private void OnGotoShopPage()
    {
        Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.MONEY;
        UtilObject.UniqueInstance.CheckChangeInformation("Shop");
    }

    public void OnOpenContract()
    {
        MoInstancingPopup<MoContractPopup>.Create().Request(pInfo.nPlayerSrl);
    }

    /// <summary>
    /// Each check stops on failure, in this order: market lock (no message), serial not on the
    /// team, first auto-sub slot, and a team of 18 or fewer (no message). Last come the same
    /// formation-position rules as the sell handlers, with messages 260006 and 260007.
    /// </summary>
    public void OnOpenRelease()
    {
        // client such as release popup was devided by OnOpenRelease and OnSendRelease
        // because of securing board server attack
        if (pInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET)
        {
            return;
        }

        UserInfo ui = Singleton<UserManager>.UniqueInstance.UserInfo;
        TeamInfo ti = Singleton<UserManager>.UniqueInstance.TeamInfo;

        PlayerInfo playerInfo = ti.GetPlayerBySrl(pInfo.nPlayerSrl);
        if (playerInfo == null)
        {
            Util.AddMessageBox("This player is not correct. unknown serial.", MessageBox.TYPE.OK);
            F1Logger.Logger.LogWarning("Release can be done for user players");
            return;
        }

        // Second line check
        if (ti.m_aFormation[ui.nCurrentFormationNum].m_anAutoSubOrderPlayerSrl[0] == pInfo.nPlayerSrl)
        {
            Util.AddMessageBox(260005, MessageBox.TYPE.OK);
            return;
        }

        int count = ti.GetPlayerCount();
        if (count <= 18)
        {
            return;
        }

        int	nPos = ti.m_aFormation[ui.nCurrentFormationNum].GetPlayerPosBySrl(pInfo.nPlayerSrl);
        int nOriginPos = ti.m_aOriginFormation[ui.nCurrentFormationNum].GetPlayerPosBySrl(pInfo.nPlayerSrl);
        if (nPos == -1 && nPos != nOriginPos)
        {
            Util.AddMessageBox(260006, MessageBox.TYPE.OK);
            return;
        }
        else if (nPos == -1 && nPos == nOriginPos)
        {
        }
        else if (nPos < 33)
        {
            Util.AddMessageBox(260007, MessageBox.TYPE.OK);
            return;
        }

        objectReleasePopup.SetActive(true);
    }

    public void OnSendRelease()
    {
        NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_PlayerRelease);

        // The player's serial is the only field written to the release packet.
        packet.Encode8(pInfo.nPlayerSrl);

        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);

        objectReleasePopup.SetActive(false);

        // Relies on the controller sitting exactly three parents up; with a different hierarchy
        // this close is skipped.
        PlayerInformationController c = transform.parent.parent.parent.GetComponent<PlayerInformationController>();
        if (c != null)
        {
            c.OnClosePlayerInformation();
        }

        // Both callbacks of the message box hide any MoPlayerInfoPopup in the scene.
        Util.AddMessageBox(52011, MessageBox.TYPE.OK, OnClosePlayerInformation, OnClosePlayerInformation);
    }

    public void OnCloseReleasePopup()
    {
        objectReleasePopup.SetActive(false);
    }

    private void OnClosePlayerInformation()
    {
        MoPlayerInfoPopup popup = FindObjectOfType(typeof(MoPlayerInfoPopup)) as MoPlayerInfoPopup;
        if (popup != null)
        {
            popup.Hide();
        } 
    }
}
