/*
 * A buy popup for a scouted or youth player. UpdateUI fills the profile fields, foot, photo and
 * attack/defense/PM triangle, and computes the scout cash and 30-day contract price, both zero
 * when bIsFree is true. Depending on popupType it shows both prices, or folds them into one point
 * total and hides the scout-cost widgets. It stores the prices in CashPrice and PointPrice, which
 * OnScoutPlayer checks against the user's balance. OnScoutPlayer also requires a free player slot,
 * then sends CI_AgentGetPlayer with the player serial or CI_BuyYouthPlayer with the player ID, as
 * chosen by the IsScout argument.
 */
using UnityEngine;


public class TradeScout_BuyPopupSetter : MonoBehaviour
{

    // 유스, Scout Center에서 자원해서 쓰자...
    public enum BUY_POPUP_TYPE
    {
        SCOUT,
        YOUTH,
    }

    public PlayerInfo pInfo;

    /// <summary>
    /// Set in the inspector and independent of the IsScout argument: popupType decides the display
    /// and stored prices, while bIsScout decides the request sent.
    /// </summary>
    [SerializeField] BUY_POPUP_TYPE popupType;

    public UILabel labelName;
    public UIRole rolePrefer;
    public UILabel labelHeight;
    public UILabel labelWeight;
    public UILabel labelBodyType;
    public UISprite spriteFoot;
    public UITexture texPhoto;
    public UILabel labelFoot;
    public UILabel labelAge;
    public UILabel labelTotalScore;
    [SerializeField] UILabel labelStaticScoutCost;
    public UILabel labelScoutCost;
    [SerializeField] UISprite spriteScoutCost;
    public UILabel labelContract30Days;

    public UILabel labelBelowScoutCost;
    [SerializeField] UISprite spriteBelowScoutCost;
    public UILabel labelBelowContract30Days;

    public BuildFilledCircleMesh TriangleController;
    public HorizontalLayout horizonLayout;

    // [04/13/13] ADD_BEGIN :: 팝업 자체를 계산에 필요한 붙잡고 있자.
    long CashPrice = 0;
    long PointPrice = 0;
    // [04/13/13] ADD_END :: 팝업 자체를 계산에 필요한 붙잡고 있자.

    void Start()
    {
    }

    void Update()
    {
        
    }
    /// <summary>
    /// Defaults to true and is replaced on every UpdateUI call.
    /// </summary>
    private bool bIsScout = true;
    public void UpdateUI(PlayerInfo playerInfo, bool bIsFree, bool IsScout)
    {
        bIsScout = IsScout;
        // The mesh is recalculated before the three stat flags are set later in this method.
        TriangleController.RecalculateMesh();

        pInfo = playerInfo;

        labelName.text = Util.GetCombineString(
                                        pInfo.caConstAttr.sLastName,
                                        " ",
                                        pInfo.caConstAttr.sFirstName);

        int nTotalScore = pInfo.caVarAttr.GetStatSum();

        rolePrefer.Set((Position)pInfo.caConstAttr.nPreferPosition1);
        labelHeight.text = pInfo.caConstAttr.nHeight + string.Empty;
        labelWeight.text = pInfo.caConstAttr.nWeight + string.Empty;
        labelBodyType.text = pInfo.GetBodyTypeString();

        // Left uses "i_foot" unrotated. Right uses the same sprite mirrored by a 180° Y rotation.
        // Any other value uses "i_foot1" and the text "Either".
        if (pInfo.caConstAttr.nPreferredFoot == Foot.LEFT)
        {
            spriteFoot.spriteName = "i_foot";
            spriteFoot.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
            labelFoot.text = "Left";
        }
        else if (pInfo.caConstAttr.nPreferredFoot == Foot.RIGHT)
        {
            spriteFoot.spriteName = "i_foot";
            spriteFoot.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);            
            labelFoot.text = "Right";
        }
        else
        {
            spriteFoot.spriteName = "i_foot1";
            spriteFoot.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
            labelFoot.text = "Either";
        }

        labelAge.text = pInfo.caConstAttr.Age + string.Empty;

        long nScoutCash = pInfo.GetScoutCash();

        int nContractWeek;
        int nContractMonth;
        int nPricePoint;

        long nContractPrice = pInfo.GetContractPrice(Constant.CONTRACT_TYPE.CONTRACT_TYPE_30, out nContractWeek, out nContractMonth, out nPricePoint);

        // [01/19/13] ADD_BEGIN
        // 유스센터에서 지명할 경우는 비용이
        if (bIsFree == true)
        {
            // Zeroing both prices makes a free pick display and store 0 for every cost.
            nScoutCash = 0;
            nContractPrice = 0;
        }
        // [01/19/13] ADD_END

        if (popupType == BUY_POPUP_TYPE.SCOUT)
        {
            labelScoutCost.text = nScoutCash.ToString("N0");
            labelContract30Days.text = nContractPrice.ToString("N0");

            // The lower labels mirror the main ones.
            labelBelowScoutCost.text = labelScoutCost.text;
            labelBelowContract30Days.text = labelContract30Days.text;

            // [04/13/13] ADD_BEGIN :: 팝업 자체를 계산에 필요한 붙잡고 있자.
            CashPrice = nScoutCash;
            PointPrice = nContractPrice;
            // [04/13/13] ADD_END :: 팝업 자체를 계산에 필요한 붙잡고 있자.
        }
        else if (popupType == BUY_POPUP_TYPE.YOUTH)
        {
            // For example, a scout cash of 2 and a contract price of 1,000 give 2 × 2375 + 1000 =
            // 5,750 points, and the cash price stays 0.
            long nTotalPoint = nScoutCash * 2375 + nContractPrice;

            labelContract30Days.text = nTotalPoint.ToString("N0");

            labelBelowContract30Days.text = labelContract30Days.text;

            // [03/27/13] ADD_BEGIN :: 선수 구매에 관한 것은 표기 하지 말자.
            labelStaticScoutCost.gameObject.SetActive(false);
            labelScoutCost.gameObject.SetActive(false);
            spriteScoutCost.gameObject.SetActive(false);

            labelBelowScoutCost.gameObject.SetActive(false);
            spriteBelowScoutCost.gameObject.SetActive(false);
            // [03/27/13] ADD_END :: 선수 구매에 관한 것은 표기 하지 말자.

            // [04/13/13] ADD_BEGIN :: 팝업 자체를 계산에 필요한 붙잡고 있자.
            CashPrice = 0;
            PointPrice = nTotalPoint;
            // [04/13/13] ADD_END :: 팝업 자체를 계산에 필요한 붙잡고 있자.
        }

        labelTotalScore.text = nTotalScore + string.Empty;

        // Each stat sum is scaled as a percentage of 600; for example, 450 gives 75.
        TriangleController.SetAttackFlag(true, (float)(pInfo.caVarAttr.GetOffenseStatSum() / 600.0f * 100.0f));
        TriangleController.SetDefenseFlag(true, (float)(pInfo.caVarAttr.GetDefenseStatSum() / 600.0f * 100.0f));
        TriangleController.SetPMFlag(true, (float)(pInfo.caVarAttr.GetPMStatSum() / 600.0f * 100.0f));

        SmallPlayerPhotoUi.Build(texPhoto, pInfo.nPlayerID);

        horizonLayout.Reposition();
    }

    public void OnClose()
    {
        // The photo texture is hidden along with the popup.
        texPhoto.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    public void OnScoutPlayer()
    {
        UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

        // Point and cash shortfalls return here without a message. The scout card's OnOpenBuyPopup
        // shows messages for these prices before opening the popup.
        if (userInfo.Point < PointPrice)
        {
            return;
        }

        if (userInfo.Cash < CashPrice)
        {
            return;
        }

        if (!Singleton<UserManager>.UniqueInstance.TeamInfo.HasEnoughPlayerSlot())
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_PLAYER_SLOT);
            return;
        }

        // The scout path encodes the 8-byte player serial; the youth path encodes the player ID as
        // 8 bytes.
        if (bIsScout == true)
        {
            NetworkModule.OutPacket pkt = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_AgentGetPlayer);

            pkt.Encode8(pInfo.nPlayerSrl);

            MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(pkt, Protocol.EINTERCLIENT.NUM_IC);
        }
        else
        {
            NetworkModule.OutPacket pkt = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_BuyYouthPlayer);

            pkt.Encode8(pInfo.nPlayerID);

            MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(pkt, Protocol.EINTERCLIENT.NUM_IC);
        }
        // The popup closes only after a request is sent; any failed check leaves it open.
        this.gameObject.SetActive(false);
    }
}
