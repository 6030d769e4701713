/*
 * Fills and drives one row of a friend screen in a mode chosen by the UpdateUI overload called: a
 * Facebook friend to invite, an incoming friend invite, a listed friend with gift cooldowns, or a
 * friend's item request. Each overload toggles the mode objects, stores its record and ends in
 * CommonCheckUpdateUI, which flags the next Update to load the profile picture. Pictures go
 * through two FacebookController caches, a URL pool filled from a Graph API reply and a texture
 * pool filled by a WWW download. Button handlers check daily counters, then open the gift popup or
 * send packets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using MiniJSON;

/// <summary>
/// isDownload, assigned below, is not declared in this class and comes from the
/// TextureDownloadListItem base.
/// </summary>
public class Friend_PrefabSetter : TextureDownloadListItem
{

    void Start()
    {
    }

    void Awake()
    {
        
    }

    void Update()
    {
        // A single server-time read serves every comparison in this frame, so the send and receive
        // countdowns agree.
        DateTime now = ServerTimer.Now;
        if (objectList.activeInHierarchy)
        {
            // In list mode the send button stays locked while the friend's send-gift cooldown lies
            // ahead, and the label shows the remainder through ToStringDHMS.
            if (friendInfo != null && friendInfo.m_sendGiftCoolDateTime > now)
            {
                objectSendCool.SetActive(true);
                buttonSend.isEnabled = false;
                TimeSpan ts = (friendInfo.m_sendGiftCoolDateTime - now);
                labelSendCool.text = ts.ToStringDHMS();
            }
            else
            {
                objectSendCool.SetActive(false);
                buttonSend.isEnabled = true;
            }

            if (friendInfo != null)
            {
                // The receive side waits for whichever of the send-gift and request-item cooldowns
                // ends later. For example, with ends at now+2 min and now+10 min, rcdt is 10
                // minutes and the receive button stays disabled.
                TimeSpan rcdt = (friendInfo.m_friendSendGiftCoolDateTime > friendInfo.m_requestItemCoolDateTime)
                ? friendInfo.m_friendSendGiftCoolDateTime - now
                : friendInfo.m_requestItemCoolDateTime - now;

                if (rcdt.Ticks > 0)
                {
                    objectReceiveCool.SetActive(true);
                    buttonReceiveButton.isEnabled = false;
                    labelReceiveCool.text = rcdt.ToStringDHMS();
                }
                else
                {
                    objectReceiveCool.SetActive(false);
                    buttonReceiveButton.isEnabled = true;
                }
            }
        }
        else if (objectRequest.activeInHierarchy && friendInfo.m_sendGiftCoolDateTime > now && objectRequestReceiveCool.activeSelf)
        {
            TimeSpan ts = (friendInfo.m_sendGiftCoolDateTime - now);
            labelRequestReceiveCool.text = ts.ToStringDHMS();
        }
        

        // Picture loading is retried every frame while the picture is hidden, not only after the
        // flag is set. The flag is kept while Facebook is logged out, so loading starts once login
        // happens.
        if (this.gameObject.activeSelf && this.gameObject.activeInHierarchy)
        {
            if (bUpdatePhotoStart == true || this.texPicture.gameObject.activeSelf == false)
            {
                if (FB.IsLoggedIn == false)
                    return;

                bUpdatePhotoStart = false;
                UpdateFace(strID);
            }
        }
    }

    void CommonCheckUpdateUI(string strID)
    {
        // The picture is shown at once here. UpdateFace hides it again when no cached texture
        // exists, and that hidden state keeps Update calling UpdateFace until the texture arrives.
        this.texPicture.gameObject.SetActive(true);
        bUpdatePhotoStart = true;

        this.labelName.text = this.strName;

        CheckExistPanel();
    }

    void CheckExistPanel()
    {
        // GetComponentsInChildren includes this row's own GameObject, so a UIPanel on the row
        // itself is removed too. Only the components are destroyed; their GameObjects stay.
        UIPanel[] listPanel = transform.GetComponentsInChildren<UIPanel>();

        for (int i = 0; i < listPanel.Length; ++i)
        {
            Destroy(listPanel[i]);
        }
    }

    public void UpdateUI(FacebookFriend DictObject)
    {
        this.objectInvite.SetActive(true);
        this.objectStandby.SetActive(false);
        this.objectList.SetActive(false);
        this.labelLeagueLevel.gameObject.SetActive(false);

        facebookFriend = DictObject;
        // An ID of "0" leaves the row in invite mode but skips the ID, name, button and picture
        // updates below.
        if (facebookFriend.facebookID == "0")
            return;

        strID = facebookFriend.facebookID;
        strName = facebookFriend.name;

        // A friend already marked isInviting by InviteFacebookFriendCallback keeps a disabled
        // invite button.
        this.buttonInvite.isEnabled = !facebookFriend.isInviting;
        this.buttonInvite.UpdateImage();

        CommonCheckUpdateUI(strID);
    }

    void UpdateFace(string strFacebookID)
    {
        // Only a logged-in session with a non-null, non-empty ID other than "0" loads a picture;
        // every other case hides it.
        if (FB.IsLoggedIn && strFacebookID != "0" && strFacebookID != null && strFacebookID != string.Empty)
        {
            Texture aTexture = new Texture();
            // A texture already in the shared pool is shown at once. Otherwise the picture is
            // hidden and at most one fetch starts for this row.
            if (FacebookController.UniqueInstance.dictPhotoPool.TryGetValue(strFacebookID, out aTexture) == false)
            {
                string strURL = string.Empty;
                texPicture.gameObject.SetActive(false);

                // While a fetch runs, later Update calls return here. strDownloadID records the ID
                // the callback and coroutine store results under, since neither receives an ID.
                if (bNowUrlDown)
                    return;

                bNowUrlDown = true;
                strDownloadID = strFacebookID;

                // With no cached URL the Graph API is asked for a 128x128 picture and
                // GetPictureCallback continues. With a cached URL the download starts directly.
                // Starting the coroutine by name lets OnDisable stop it by the same name.
                if (!FacebookController.UniqueInstance.dictPhotoUrlPool.TryGetValue(strFacebookID, out strURL))
                {
                    string strUrl = FacebookController.UniqueInstance.GetPictureURL(strFacebookID, 128, 128);
                    FB.API(strUrl, Facebook.HttpMethod.GET, GetPictureCallback);
                }
                else
                {
                    StartCoroutine("OnPhotoDownStart", strURL);
                }
            }
            else
            {
                texPicture.mainTexture = aTexture;
                texPicture.gameObject.SetActive(true);
                isDownload = true;
            }
        }
        else
        {
            texPicture.gameObject.SetActive(false);
        }
    }

    void GetPictureCallback(FBResult result)
    {
        // Clearing the guard on error lets a later Update try the fetch again.
        if (result.Error != null)
        {
            Debug.LogWarning("!!!!!!!!!!!!!!!!!!!!!!!!FACEBOOK ERROR!!!!!!!!!!!!!!!!!!!!! : " + result.Error.ToString());
            bNowUrlDown = false;
            return;
        }

        F1Logger.Logger.Log(result.Text);

        Dictionary<string, object> aData = FacebookController.UniqueInstance.DeserializePhoto(result.Text);

        string strURL = string.Empty;

        object urlObject = "";
        // The URL is added under strDownloadID only when absent, because Dictionary.Add throws on
        // a duplicate key when several rows fetch the same friend.
        if (aData.TryGetValue("url", out urlObject))
        {
            strURL = (string)urlObject;

            F1Logger.Logger.Log(strURL);

            if (FacebookController.UniqueInstance.dictPhotoUrlPool.ContainsKey(strDownloadID) == false)
            {
                FacebookController.UniqueInstance.dictPhotoUrlPool.Add(strDownloadID, strURL);
            }

            StartCoroutine("OnPhotoDownStart", strURL);
        }
        else
        {
            // With no URL in the reply, bNowUrlDown stays true. This row then starts no other
            // download until OnDisable clears it.
            isDownload = true;
        }
    }


    IEnumerator OnPhotoDownStart(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        Texture2D textFb2 = new Texture2D(128, 128, TextureFormat.DXT1, false);
        www.LoadImageIntoTexture(textFb2);

        // Another row may already have stored a texture for this ID, in which case this one is not
        // added to the pool.
        if (FacebookController.UniqueInstance.dictPhotoPool.ContainsKey(strDownloadID) == false)
        {
            FacebookController.UniqueInstance.dictPhotoPool.Add(strDownloadID, textFb2);
        }

        www.Dispose();
        // Clearing bNowUrlDown last lets the next Update call UpdateFace, which now finds the
        // texture in the pool and shows it.
        isDownload = true;
        bNowUrlDown = false;
    }

    public void OnSendInviteFacebookFriend()
    {
        // The button is disabled before the request goes out; the callback enables it again unless
        // the invite was sent.
        this.buttonInvite.isEnabled = false;
        UserInfo uiUser = Singleton<UserManager>.UniqueInstance.UserInfo;
        string strMessage = uiUser.StrManagerName + " is invitation to the total football";
        FacebookController.UniqueInstance.OnSendFacebookRequest(facebookFriend.facebookID, strMessage, InviteFacebookFriendCallback);
        
    }

    void InviteFacebookFriendCallback(FBResult result)
    {
        if (result.Error == null)
        {
            // The invite counts as sent only when the reply has both a request key and a to key.
            // Then the friend is marked isInviting and the label is grayed; any other reply, or an
            // error, enables the button again.
            var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
            var bRet = true;

            object requestId = string.Empty;
            if (dict.TryGetValue("request", out requestId))
            {
                // 친구 요청을 보낸 경우
                if (dict.TryGetValue("to", out requestId))
                {
                    bRet = false;
                }
            }

            if (bRet == false)
            {
                facebookFriend.isInviting = true;
                labelInvite.color = new Color(0.13725491f, 0.13725491f, 0.13725491f);
            }
            else
            {
                this.buttonInvite.isEnabled = true;
            }
        }
        else
        {
            this.buttonInvite.isEnabled = true;
        }
    }


    public void OnStandbyYes()
    {
        // Yes and No send the same packet with the inviter's CSN, followed by a one-byte flag: 1
        // from Yes and 0 from No.
        NetworkModule.OutPacket aPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_AcceptInGameFriendRequest);
        aPacket.Encode4(friendInviteInfo.m_nCSN);
        aPacket.Encode1(1);
        NetworkManager.UniqueInstance.SendPacket(aPacket, Protocol.EINTERCLIENT.NUM_IC);
    }

    public void OnStandbyNo()
    {
        NetworkModule.OutPacket aPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_AcceptInGameFriendRequest);
        aPacket.Encode4(friendInviteInfo.m_nCSN);
        aPacket.Encode1(0);
        NetworkManager.UniqueInstance.SendPacket(aPacket, Protocol.EINTERCLIENT.NUM_IC);
    }

    public void OnOpenGiftPopup()
    {
        // Sending is refused with message 210006 once the day's GIVE_GIFT_COUNT_PER_DAY counter
        // reaches 30. A missing counter does not block.
        FreeData freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.GIVE_GIFT_COUNT_PER_DAY);
        if (freeData != null && freeData.m_nArg1 >= 30)
        {
            Util.AddMessageBox(210006, MessageBox.TYPE.OK );
            return;
        }
        GameObject go = Instantiate(Resources.Load("Prefabs/SendGiftPopup")) as GameObject;
        go.GetComponent<Gift_Controller>().SetData(E_GIFT_POPUP_TYPE.SEND_GIFT, friendInfo);
    }

    public void OnListSend()
    {
        FreeData freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.GET_FP_COUNT_BY_SENDING_GIFT_PER_DAY);
        // At 10 or more on this counter the user must confirm first, and OK runs OnOpenGiftPopup.
        // Below 10 the popup opens at once, and OnOpenGiftPopup still applies its own limit of 30.
        if (freeData != null && freeData.m_nArg1 >= 10)
        {
            Util.AddMessageBox(9200001, MessageBox.TYPE.OK_CANCEL, OnOpenGiftPopup);
            return;
        }
        OnOpenGiftPopup();
    }

    public void SendItemForRequest()
    {
        FreeData freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.GIVE_GIFT_COUNT_PER_DAY);
        if (freeData != null && freeData.m_nArg1 >= 30)
        {
            Util.AddMessageBox(210006, MessageBox.TYPE.OK);
            return;
        }

        // The requested item is sent at once without the popup. The fields are friend CSN, item
        // ID, a byte 1, an int 1 and a null string, in the same order Gift_Controller.OnOK uses
        // for a gift.
        NetworkModule.OutPacket aPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_SendGiftToFriend);
        aPacket.Encode4(friendRequestItem.m_nCSN);
        aPacket.Encode4(friendRequestItem.m_nItemID);
        aPacket.Encode1(1);
        aPacket.Encode4(1);
        string strNull = null;
        aPacket.EncodeStr(strNull);

        NetworkManager.UniqueInstance.SendPacket(aPacket, Protocol.EINTERCLIENT.NUM_IC);
    }

    public void OnListReceive()
    {
        // Requests are limited by SEND_REQUEST_COUNT_PER_DAY and report message 210007, separately
        // from the gift counter.
        FreeData freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.SEND_REQUEST_COUNT_PER_DAY);
        if (freeData != null && freeData.m_nArg1 >= 30)
        {
            Util.AddMessageBox(210007, MessageBox.TYPE.OK);
            return;
        }
        GameObject go = Instantiate(Resources.Load("Prefabs/SendGiftPopup")) as GameObject;
        go.GetComponent<Gift_Controller>().SetData(E_GIFT_POPUP_TYPE.REQUEST_ITEM, friendInfo);
    }

    public void OnListRemove()
    {
        // Only confirming the box runs SendRemoveMessage. The name is wrapped in NGUI color tags
        // so it shows in yellow.
        Util.AddMessageBox(string.Concat("Do you really remove [FFFF00]" + labelName.text + "[-] from friend list?"), MessageBox.TYPE.OK_CANCEL, SendRemoveMessage);
    }

    public void SendRemoveMessage()
    {
        NetworkModule.OutPacket aPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_RemoveInGameFriendRequest);
        aPacket.Encode4(friendInfo.m_nCSN);
        NetworkManager.UniqueInstance.SendPacket(aPacket, Protocol.EINTERCLIENT.NUM_IC);
    }

    public void SendRemoveRequestItem()
    {
         NetworkModule.OutPacket aPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_RemoveRequestItem);
        aPacket.Encode4(friendRequestItem.m_nCSN);
        NetworkManager.UniqueInstance.SendPacket(aPacket, Protocol.EINTERCLIENT.NUM_IC);
    }

    public void UpdateUI(FriendInfo pInfo)
    {
        strID = pInfo.m_strFacebookID;

        this.objectInvite.SetActive(false);
        this.objectStandby.SetActive(false);
        this.objectList.SetActive(true);
        friendInfo = pInfo;

        strName = friendInfo.StrManagerName;
        labelName.text = friendInfo.StrManagerName;
        labelLeagueLevel.gameObject.SetActive(true);
        labelLeagueLevel.text = friendInfo.m_nLeagueLevel.ToString() + string.Empty;

        // Facebook-invited friends get the mark and the receive button; other friends get the
        // remove button instead.
        if (friendInfo.m_nInveitedType == Constant.INVITE_FRIEND_TYPE.INVITE_FRIEND_TYPE_IN_FACEBOOK)
        {
            spriteFacebookMark.gameObject.SetActive(true);
            buttonReceiveButton.gameObject.SetActive(true);
            buttonRemoveFriendButton.gameObject.SetActive(false);
        }
        else
        {
            spriteFacebookMark.gameObject.SetActive(false);
            buttonReceiveButton.gameObject.SetActive(false);
            buttonRemoveFriendButton.gameObject.SetActive(true);
        }

        // These set only the starting cooldown state; Update keeps the cooldown objects, buttons
        // and labels current afterwards.
        if (friendInfo.m_sendGiftCoolDateTime > ServerTimer.Now)
        {
            objectSendCool.SetActive(true);
        }
        else
        {
            objectSendCool.SetActive(false);
        }

        if (friendInfo.m_requestItemCoolDateTime > ServerTimer.Now)
        {
            objectReceiveCool.SetActive(true);
        }
        else
        {
            objectReceiveCool.SetActive(false);
        }

        CommonCheckUpdateUI(pInfo.m_strFacebookID);
    }

    public void UpdateUI(CFriendRequestItem pInfo)
    {
        // strID is set before the null check, so a request without a friend record leaves strID
        // null.
        strID = pInfo.pFriend != null ? pInfo.pFriend.m_strFacebookID : null;

        this.objectInvite.SetActive(false);
        this.objectStandby.SetActive(false);
        this.objectList.SetActive(false);
        this.objectRequest.SetActive(true);

        friendRequestItem = pInfo;
        friendInfo = friendRequestItem.pFriend;
        // Without a friend record the row stays in request mode, and the name, icon and picture
        // updates are skipped.
        if (friendInfo == null)
        {
            Debug.LogError(string.Format("{0} csn has not friendinfo", pInfo.m_nCSN));
            return;
        }
        strName = friendInfo.StrManagerName;
        labelName.text = friendInfo.StrManagerName;
        labelLeagueLevel.gameObject.SetActive(false);

        spriteFacebookMark.gameObject.SetActive(false);
        buttonReceiveButton.gameObject.SetActive(false);
        buttonRemoveFriendButton.gameObject.SetActive(false);
        objectSendCool.SetActive(false);
        objectReceiveCool.SetActive(false);

        if (friendInfo.m_sendGiftCoolDateTime > ServerTimer.Now)
        {
            objectRequestReceiveCool.SetActive(true);
        }
        else
        {
            objectRequestReceiveCool.SetActive(false);
        }

        // The icon changes only when the shop knows the item ID; otherwise the sprite keeps its
        // previous name.
        ItemInfo pItemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(pInfo.m_nItemID);
        if(pItemInfo != null)
        {
            spriteItem.spriteName = pItemInfo.sIconFileName;
        }


        CommonCheckUpdateUI(pInfo.pFriend.m_strFacebookID);
    }

    public void UpdateUI(CFriendInviteInfo pInfo)
    {
        strID = pInfo.m_strFacebookID;

        this.objectInvite.SetActive(false);
        this.objectStandby.SetActive(true);
        this.objectList.SetActive(false);
                
        friendInviteInfo = pInfo;
        
        strName = friendInviteInfo.m_strManagerName;
        labelName.text = friendInviteInfo.m_strManagerName;

        labelLeagueLevel.gameObject.SetActive(true);
        labelLeagueLevel.text = friendInviteInfo.m_nManagerLevel.ToString() + string.Empty;

        CommonCheckUpdateUI(pInfo.m_strFacebookID);
    }

    /// <summary>
    /// A disabled row stops its download and clears bNowUrlDown, so a later try can start again.
    /// </summary>
    void OnDisable()
    {
        StopCoroutine("OnPhotoDownStart");
        bNowUrlDown = false;
    }

    /// <summary>
    /// Facebook ID that Update hands to UpdateFace for the picture.
    /// </summary>
    public string strID;
    private FacebookFriend facebookFriend;

    public FriendInfo friendInfo;
    private CFriendInviteInfo friendInviteInfo;
    private CFriendRequestItem friendRequestItem;
    /// <summary>
    /// ID under which the current fetch stores its URL and texture, set when the fetch starts.
    /// </summary>
    private string strDownloadID;

    private string strName;

    public UILabel labelName;
    public UILabel labelLeagueLevel;
    public UITexture texPicture;
    public UISprite spriteFacebookMark;

    public GameObject objectInvite;
    public GameObject objectStandby;
    public GameObject objectList;
    public GameObject objectRequest;

    public UIImageButton buttonReceiveButton;
    public UIImageButton buttonRemoveFriendButton;
    public UIImageButton buttonInvite;
    public UILabel labelInvite;

    public GameObject objectSendCool;
    public UILabel labelSendCool;
    public UIImageButton buttonSend;
    public GameObject objectReceiveCool;
    public UILabel labelReceiveCool;

    public UISprite spriteItem;
    public GameObject objectRequestReceiveCool;
    public UILabel labelRequestReceiveCool;
    public UIImageButton buttonYes;

    /// <summary>
    /// Set by CommonCheckUpdateUI and cleared by Update once picture loading starts with Facebook
    /// logged in.
    /// </summary>
    bool bUpdatePhotoStart = false;

    /// <summary>
    /// True while this row has a picture fetch running; cleared when the download finishes, the
    /// Graph call fails, or OnDisable runs.
    /// </summary>
    bool bNowUrlDown = false;
}
