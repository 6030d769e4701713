/*
 * Fills the 30-day contract popup for one player and sends the contract request. UpdateUI gets the
 * total price, discount percent and real price from GetContractPrice. It shows the discount arrow
 * and its tooltip when there is a discount, and the sale price when that differs from the total.
 * The 30-day button is enabled only when the user can pay and the contract would stay within 90
 * days. On30Day sends CI_PlayerContractRequest. The tooltip text is sent once more on the next
 * FixedUpdate through strSendMessage and bStartSendMessage.
 */
using UnityEngine;
using Protocol;

public class PlayerInformation_ContractPopupSetter : MonoBehaviour
{ 
    public PlayerInfo pInfo;
    public UILabel labelPlayerName;
    public UILabel label30DayMoney;
    public UIImageButton button30Day;
    public UISprite spriteThinArrow;
    public UILabel labelSaledPrice;
    public GameObject objectOrangeDownArrow;
    public UILabel labelOrangeDownArrow;
    public UILabel labelUpPointValue;
    public UISprite spritePointMark;

    string strSendMessage;
    bool bStartSendMessage = false;
    [SerializeField]
    private HorizontalLayout moLayout;
    // Use this for initialization
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Sends the stored tooltip text a second time and clears the flag, so each UpdateUI with a
    /// discount causes exactly one extra send.
    /// </summary>
    void FixedUpdate()
    {
        if(bStartSendMessage)
        {
            bStartSendMessage = false;
            objectOrangeDownArrow.SendMessage("SetTooltipData", strSendMessage, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void UpdateUI(PlayerInfo pPlayerInfo)
    {
        UserInfo pUserInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

        pInfo = pPlayerInfo;

        UILabelExtension.ShortenNameText(labelPlayerName, pInfo.caConstAttr.sFirstName, pInfo.caConstAttr.sLastName, "...");
        
        int nTotalContractPrice;
        int nDiscountPrc;        
        int nRealContractPrice;
        //30일 가격
        nRealContractPrice = pInfo.GetContractPrice(Constant.CONTRACT_TYPE.CONTRACT_TYPE_30, out nTotalContractPrice, out nDiscountPrc, out nRealContractPrice);
        if (labelUpPointValue != null)
        {
            labelUpPointValue.text = nTotalContractPrice + string.Empty;
        }        

        if (objectOrangeDownArrow != null)
        {
            // A discount of 0 hides the arrow and skips the tooltip, so bStartSendMessage is not
            // set on this path.
            if(nDiscountPrc == 0)
            {
                objectOrangeDownArrow.SetActive(false);
            }
            else
            {
                objectOrangeDownArrow.SetActive(true);
                // The string table entry is formatted with the discount percent as argument 0 and
                // the player's age as argument 1.
                string sPeiceTooltipMessage = string.Format(Singleton<StringTable>.UniqueInstance.GetString(91001037), nDiscountPrc, pInfo.caConstAttr.Age);

                // 보냄과 동시에 쓰는 버그로 인해 FixedUpdate에서 한 번 더 보낸다.
                strSendMessage = sPeiceTooltipMessage;
                bStartSendMessage = true;

                objectOrangeDownArrow.SendMessage("SetTooltipData", sPeiceTooltipMessage, SendMessageOptions.DontRequireReceiver);
                labelOrangeDownArrow.text = nDiscountPrc + "%";
            }
        }

        if (spritePointMark != null)
        {
            // Checked only when spritePointMark is assigned, although only labelSaledPrice and
            // spriteThinArrow are changed. Equal prices hide both of them.
            if (nTotalContractPrice == nRealContractPrice)
            {
                 labelSaledPrice.gameObject.SetActive(false);
                 spriteThinArrow.gameObject.SetActive(false);
            }
            else
            {
                spriteThinArrow.gameObject.SetActive(true);
                labelSaledPrice.gameObject.SetActive(true);
                labelSaledPrice.text = nRealContractPrice + string.Empty;
            }
        }

        int nRemainContractDay = pInfo.GetRemainContractDay();


        //잔액이 부족하거나 계약기간 최대 3개월인데
        if ( pUserInfo.Point < nRealContractPrice || (nRemainContractDay + 30) > 90)
        {
            button30Day.isEnabled = false;
        }
        else
        {
            button30Day.isEnabled = true;
        }
        // Runs after all the SetActive changes above, so the layout is arranged around only the
        // visible items.
        moLayout.Reposition();
    }
    public void On30Day()
    {
        // On30Day returns without effect unless UpdateUI enabled the button.
        if (!button30Day.isEnabled)
            return;

        // A player locked to the market gets message 220013 instead of a request.
        if (pInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET)
        {
            Util.AddMessageBox(220013, MessageBox.TYPE.OK);
            return;
        }

        // The packet body is the player serial as 8 bytes followed by the day count 30 as 1 byte.
        NetworkModule.OutPacket pPacket = new NetworkModule.OutPacket(ECLIENTINTER.CI_PlayerContractRequest);
        pPacket.Encode8(pInfo.nPlayerSrl);
        pPacket.Encode1(30);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(pPacket, EINTERCLIENT.NUM_IC);


    }
    public void OnClosePopup() 
    {
        gameObject.SetActive(false);
    }
}
