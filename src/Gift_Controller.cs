/*
 * Runs the popup that sends a gift to a friend or asks a friend for an item. Awake fills up to
 * four item slots from fixed item IDs, hides slots the shop does not know, and starts with OK
 * disabled. SetData, called by the friend row right after instantiation, stores the friend and
 * mode and clears the choice. The four slot handlers set the selected ID and enable OK. OnOK sends
 * the matching server packet plus a Facebook request to the friend, then turns NGUI input off.
 */
using UnityEngine;
using Facebook;

public class Gift_Controller : MonoBehaviour {
    [SerializeField]
    private UILabel labelTop;
    [SerializeField]
    private UILabel labelExplane;
    [SerializeField]
    private UIImageButton buttonOk;

    [SerializeField]
    private GameObject[] objectItem;
    [SerializeField]
    private UISprite[] spriteItem;

    [SerializeField]
    private HorizontalLayout layout;

    private E_GIFT_POPUP_TYPE eType;
    /// <summary>
    /// Slot i of objectItem and spriteItem shows giftItemIdList[i], so both arrays need at least
    /// four entries.
    /// </summary>
    private int[] giftItemIdList = new int[4];

    private int   nSelectedItemID;
    private FriendInfo friendInfo;

    void Awake()
    {
        giftItemIdList[0] = 70006;
        giftItemIdList[1] = 50001;
        giftItemIdList[2] = 130001;
        giftItemIdList[3] = 40001;

        for( int i = 0; i < giftItemIdList.Length; ++i)
        {
            ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(giftItemIdList[i]);
            if (itemInfo != null)
            {
                F1Logger.Logger.Log(string.Format("[Gift_Controller::Awake] i[{0}] info.nItemId[{1}] info.sIconFileName[{2}]", i, itemInfo.nItemId, itemInfo.sIconFileName));
                spriteItem[i].spriteName = itemInfo.sIconFileName;
            }
            else
            {
                objectItem[i].SetActive(false);
            }

        }
        // Repositioning after hiding unknown slots closes the gaps they leave in the layout.
        layout.Reposition();
        UpdateOkButton();
    }

    public void SetData(E_GIFT_POPUP_TYPE _eGiftType, FriendInfo _friendInfo)
    {
        friendInfo = _friendInfo;
        // 0 means nothing is chosen; UpdateOkButton disables OK for it and OnOK returns on it.
        nSelectedItemID = 0;
        eType = _eGiftType;

        if (eType == E_GIFT_POPUP_TYPE.REQUEST_ITEM)
        {
            labelTop.text = "Request Gift";
            labelExplane.text = "Choose a request item to send [FFFF00]" + friendInfo.StrManagerName + "[-]";
        }
        else
        {
            labelTop.text = "Gift";
            labelExplane.text = "Choose a gift item for [FFFF00]" + friendInfo.StrManagerName + "[-]";
        }
    }

    private void OnEnergy()
    {
        OnClickItem(0);
    }

    private void OnHealth()
    {
        OnClickItem(1);
    }

    private void OnFP()
    {
        OnClickItem(2);
    }

    private void OnTreatment()
    {
        OnClickItem(3);
    }

    private void OnClickItem(int _nIndex)
    {
        // Picking a slot replaces any earlier choice, and nothing here sets the choice back to 0.
        nSelectedItemID = giftItemIdList[_nIndex];
        UpdateOkButton();
    }
    
    private void UpdateOkButton()
    {
        if ( nSelectedItemID == 0)
        {
            buttonOk.isEnabled = false;
            buttonOk.GetComponentInChildren<UILabel>().color = FontManager.FontColor.darkGray;
        }
        else
        {
            buttonOk.isEnabled = true;
            buttonOk.GetComponentInChildren<UILabel>().color = FontManager.FontColor.white;
        }
    }

    public void OnOK()
    {
        F1Logger.Logger.Log(string.Format("[Gift_Controller::OnOK] nSelectedItemID[{0}]", nSelectedItemID) );
        if (nSelectedItemID == 0)
            return;

        UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
        ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nSelectedItemID);
        F1Logger.Logger.Log(string.Format("[Gift_Controller::OnOK] pItemInfo[{0}]", itemInfo) );
        // The item is looked up again only to get its string-table name for the Facebook message.
        string itemName = Singleton<StringTable>.UniqueInstance.GetString(itemInfo.nNameStringId);
        if (eType == E_GIFT_POPUP_TYPE.SEND_GIFT)
        {
            // Fields, in order: friend CSN, item ID, a byte 1, an int 1, then a null string.
            NetworkModule.OutPacket aPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_SendGiftToFriend);
            aPacket.Encode4(friendInfo.m_nCSN);
            aPacket.Encode4(nSelectedItemID);
            aPacket.Encode1(1);
            aPacket.Encode4(1);
            string strNull = null;
            aPacket.EncodeStr(strNull);

            NetworkManager.UniqueInstance.SendPacket(aPacket, Protocol.EINTERCLIENT.NUM_IC);

            string strMessage = userInfo.StrManagerName + " is present to you " + itemName;
            FacebookController.UniqueInstance.OnSendFacebookRequest(friendInfo.m_strFacebookID, strMessage, OnFacebookCallback);
        }
        else
        {
            // A request carries only the friend CSN and item ID.
            NetworkModule.OutPacket aPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_RequestItemToFriend);
            aPacket.Encode4(friendInfo.m_nCSN);
            aPacket.Encode4(nSelectedItemID);
            NetworkManager.UniqueInstance.SendPacket(aPacket, Protocol.EINTERCLIENT.NUM_IC);

            string strMessage = userInfo.StrManagerName + " is want to receive " + itemName;
            FacebookController.UniqueInstance.OnSendFacebookRequest(friendInfo.m_strFacebookID, strMessage, OnFacebookCallback);
        }
        // Input is turned off after both requests are sent. OnFacebookCallback ignores the
        // Facebook reply.
        Util.EnableInputForNGUI(false);
    }

    public void OnFacebookCallback(FBResult result)
    {

    }

}
