/*
 * One friend row, used in every friend tab. A SetXxxData call picks the row mode through
 * SetContentActive. It also fills the shared name, photo and Facebook mark through SetCommonUI,
 * and stores the CSN and Facebook id that the button handlers send. In List and Request modes,
 * Update refreshes cooldown labels and button states each frame by comparing FriendInfo times with
 * ServerTimer.Now. Before opening MoFriendGiftPopup or sending packets, the handlers check daily
 * limits kept in FreeData records, where m_nArg1 is a count and m_nArg2 is a day of the month.
 */
using UnityEngine;

using System.Collections.Generic;

using Facebook;
using MiniJSON;

public class MoFriendListItem : MonoBehaviour
{
    public UILabel labelName;
    public UILabel labelLeagueLevel;
    public MoFriendPhotoUi photoUi;
    public UISprite facebookMark;
    public GameObject goCommon;
    /// <summary>
    /// Indexed by the numeric value of ListItemType: 0 Invite, 1 Standby, 2 List, 3 Request, 4
    /// Empty.
    /// </summary>
    public GameObject[] goContentObj;
    public InviteContent _invite;
    public ListContent _list;
    public RequestContent _request;
    
    int friendCSN;
    ListItemType eListItemType;
    MgrInfoOpenPopup mgrPopup;
    MoFriendInviteUI inviteUI;
    
    string facebookID = string.Empty;
    string friendName = string.Empty;
    string facebookPhotoUrl = string.Empty;

    [System.Serializable]
    public class InviteContent
    {
        public UIImageButton btnInvite;
        /// <summary>
        /// Kept so that InviteFacebookFriendCallback can mark this friend as inviting after a
        /// successful request.
        /// </summary>
        public FacebookFriend refFacebookFriend;
    }
  
    [System.Serializable]
    public class ListContent
    {
        public UIImageButton btnGift;
        public UILabel labelGiftCooltime;
        public UIImageButton btnRequest;
        public UILabel labelRequestCooltime;
        public UIImageButton btnRemove;

        FriendInfo friendInfo;

        /// <summary>
        /// Facebook-invited friends get the request button and all others get the remove button, so
        /// exactly one of the two is shown.
        /// </summary>
        public void SetData(FriendInfo pInfo)
        {
            friendInfo = pInfo;

            btnRequest.gameObject.SetActive(pInfo.m_nInveitedType == Constant.INVITE_FRIEND_TYPE.INVITE_FRIEND_TYPE_IN_FACEBOOK);
            btnRemove.gameObject.SetActive(pInfo.m_nInveitedType != Constant.INVITE_FRIEND_TYPE.INVITE_FRIEND_TYPE_IN_FACEBOOK);
        }

        /// <summary>
        /// Button state is switched only when it changes, so the cooldown label is shown or hidden
        /// once per change, while its text is rewritten every frame.
        /// </summary>
        public void Update()
        {
            System.DateTime now = ServerTimer.Now;

            System.TimeSpan spCoolGift = friendInfo.m_sendGiftCoolDateTime - now;
            // Positive ticks mean the cooldown end is still in the future.
            if (spCoolGift.Ticks > 0)
            {
                SetCooltime(spCoolGift, labelGiftCooltime);

                if (btnGift.isEnabled)
                {
                    btnGift.isEnabled = false;
                    labelGiftCooltime.gameObject.SetActive(true);
                }
            }
            else
            {
                if (btnGift.isEnabled == false )
                {
                    btnGift.isEnabled = true;
                    labelGiftCooltime.gameObject.SetActive(false);
                }
            }

            // The request cooldown uses the later of the two end times. For example, if the
            // friend-gift cooldown ends at 10:05 and the request cooldown at 10:02, the remaining
            // time is 10:05 minus now.
            System.TimeSpan spCoolRequest = ( friendInfo.m_friendSendGiftCoolDateTime > friendInfo.m_requestItemCoolDateTime 
                ? (friendInfo.m_friendSendGiftCoolDateTime - now)
                : (friendInfo.m_requestItemCoolDateTime - now));

            if (spCoolRequest.Ticks > 0)
            {
                SetCooltime(spCoolRequest, labelRequestCooltime);

                if (btnRequest.isEnabled)
                {
                    btnRequest.isEnabled = false;
                    labelRequestCooltime.gameObject.SetActive(true);
                }
            }
            else
            {
                if (btnRequest.isEnabled == false)
                {
                    btnRequest.isEnabled = true;
                    labelRequestCooltime.gameObject.SetActive(false);
                }
            }
        }
    }
    
    [System.Serializable]
    public class RequestContent
    {
        public UITexture textureItem;        
        public UILabel labelGiftCooltime;
        public UIImageButton btnYes;
        public int nRequestItemID;

        FriendInfo friendInfo;

        public void SetData(CFriendRequestItem pInfo)
        {
            nRequestItemID = pInfo.m_nItemID;
            friendInfo = pInfo.pFriend;
            MoItemUi.Build(textureItem, pInfo.m_nItemID);
        }

        public void Update()
        {
            System.TimeSpan spCool = friendInfo.m_friendSendGiftCoolDateTime - ServerTimer.Now;
            if (spCool.Ticks > 0)
            {
                SetCooltime(spCool, labelGiftCooltime);

                if (btnYes.isEnabled)
                {
                    btnYes.isEnabled = false;
                    // For Request rows, the label's parent object is toggled rather than the label
                    // itself.
                    labelGiftCooltime.transform.parent.gameObject.SetActive(true);
                }
            }
            else
            {
                if (btnYes.isEnabled == false)
                {
                    btnYes.isEnabled = true;
                    labelGiftCooltime.transform.parent.gameObject.SetActive(false);
                }
            }
        }
    }
    
    public int FriendCSN { get { return friendCSN; } }

	/// <summary>
	/// goCommon is hidden as well, so placeholder rows show no name or photo.
	/// </summary>
	public void SetEmptyData()
	{
        SetContentActive(ListItemType.Empty);
        goCommon.SetActive(false);
	}

    

    

    /// <summary>
    /// Invite
    /// </summary>
    public void SetInviteData( FacebookFriend facebookFriend )
    {
        SetContentActive(ListItemType.Invite);
        
        SetCommonUI(facebookFriend.facebookID, facebookFriend.name, true, 0, null);
        // This checks the id just stored by SetCommonUI; for "0", the friend reference and button
        // state are not set.
        if (facebookID == "0")
        {
            // 이 페이스북 아이디를 가진 친구가 앱을 설치했는지 못했다고 함..
            return;
        }

        _invite.refFacebookFriend = facebookFriend;
        // The button stays disabled for a friend already marked as inviting, which
        // InviteFacebookFriendCallback sets.
        _invite.btnInvite.isEnabled = (facebookFriend.isInviting == false);
    }

    public void OnInviteBtnClicked()
    {
        // The button is disabled at once so the request cannot be sent twice; the callback turns
        // it back on if the request fails.
        _invite.btnInvite.isEnabled = false;

        UserInfo myInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
        string message = string.Format(Singleton<StringTable>.UniqueInstance.GetString(170040), myInfo.StrManagerName);

        MonoSingleton<FacebookController>.UniqueInstance.OnSendFacebookRequest(facebookID, message, InviteFacebookFriendCallback);
    }

    /// <summary>
    /// The request counts as successful only when the deserialized response contains both "request"
    /// and "to". In that case the friend is marked inviting and the button stays off. Any error or
    /// missing key turns the button back on.
    /// </summary>
    void InviteFacebookFriendCallback(FBResult result)
    {
        if (result.Error == null)
        {
            var friends = Json.Deserialize(result.Text) as Dictionary<string, object>;
            bool valid = true;
            object temp;
            if (friends.TryGetValue("request", out temp))
            {
                if (friends.TryGetValue("to", out temp))
                {
                    valid = false;
                }
            }
            
            if (valid == false)
            {
                _invite.refFacebookFriend.isInviting = true;
                return;
            }
        }

        // 실패했거나 강퇴했더라.. 다시 Enable시켜준다.
        _invite.btnInvite.isEnabled = true;
    }

    /// <summary>
    /// Standby
    /// </summary>
    public void SetStandbyData(CFriendInviteInfo pInfo)
    {
        SetContentActive(ListItemType.Standby);

        labelLeagueLevel.gameObject.SetActive(true);
        labelLeagueLevel.text = pInfo.m_nManagerLevel.ToString();
        
        SetCommonUI(pInfo.m_strFacebookID, pInfo.m_strManagerName, false, pInfo.m_nCSN, pInfo.m_txImage);
    }

    /// <summary>
    /// List
    /// </summary>
    public void SetListData(FriendInfo pInfo)
    {
        SetContentActive(ListItemType.List);

        labelLeagueLevel.gameObject.SetActive(true);
        labelLeagueLevel.text = pInfo.m_nLeagueLevel.ToString();
        _list.SetData(pInfo);
        SetCommonUI(pInfo.m_strFacebookID, pInfo.StrManagerName, pInfo.m_nInveitedType == Constant.INVITE_FRIEND_TYPE.INVITE_FRIEND_TYPE_IN_FACEBOOK, pInfo.m_nCSN, pInfo.m_txImage);
    }

    /// <summary>
    /// Request
    /// </summary>
    public void SetRequestData(CFriendRequestItem pInfo)
    {
        SetContentActive(ListItemType.Request);
        _request.SetData(pInfo);        
        SetCommonUI(pInfo.pFriend.m_strFacebookID, pInfo.pFriend.StrManagerName, pInfo.pFriend.m_nInveitedType == Constant.INVITE_FRIEND_TYPE.INVITE_FRIEND_TYPE_IN_FACEBOOK, pInfo.m_nCSN, pInfo.pFriend.m_txImage);
    }

    void Update()
    {
        if (eListItemType == ListItemType.List)
        {
            _list.Update();
        }
        else if (eListItemType == ListItemType.Request)
        {
            _request.Update();
        }
    }

    /// <summary>
    /// Turns on only the content object whose index equals the type, except that Request also keeps
    /// the Standby object on. For example, Request (3) leaves objects 1 and 3 active.
    /// </summary>
    void SetContentActive(ListItemType eType)
    {
        eListItemType = eType;

        for (int i = 0; i < goContentObj.Length; ++i )
        {
            bool bActive = ( i == (int)eType );

            if(!bActive && i == (int)ListItemType.Standby && eType == ListItemType.Request)
            {
                bActive = true;
            }
            goContentObj[i].SetActive(bActive);
        }
    }

    /// <summary>
    /// A texture passed in is shown directly; otherwise photoUi.id is set to the Facebook id
    /// instead.
    /// </summary>
    void SetCommonUI(string id, string name, bool isFacebookFriend, int csn, Texture2D img)
    {
        facebookID = id;
        friendName = name;
        labelName.text = friendName;        
        friendCSN = csn;
        facebookMark.gameObject.SetActive(isFacebookFriend);

        if (img != null)
        {
            photoUi.texturePhoto.mainTexture = img;
        }
        else
        {
            photoUi.id = facebookID;
        }
	}

    public static void SetCooltime(System.TimeSpan spCool, UILabel label)
    {
        label.text = spCool.ToStringDHMS();
    }

    void OnBtnGiftClicked()
    {
        // The daily gift warning applies only when the record's day equals today's day of the
        // month and the count is at least 10. For example, m_nArg2 14 with m_nArg1 10 on the 14th
        // asks for confirmation, and OK continues to OnOpenGiftPopup. On the 15th the old count is
        // ignored.
        FreeData freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.GET_FP_COUNT_BY_SENDING_GIFT_PER_DAY);
        if (freeData != null)
        {
            if (freeData.m_nArg2 == ServerTimer.Now.Day)
            {
                if (freeData.m_nArg1 >= 10)
                {
                    Util.AddMessageBox(-9200001, MessageBox.TYPE.OK_CANCEL, OnOpenGiftPopup);
                    return;
                }
            }
        }
        OnOpenGiftPopup();
    }
    
    void OnOpenGiftPopup()
    {
        // The per-day give limit is checked here, after any confirmation, so it applies both with
        // and without the warning.
        if (IsPossibleSendGift() == false)
        {
            return;
        }
        
        MoFriendGiftPopup item = MoFriendGiftPopup.Create();
        item.Show(MoFriendGiftPopup.GiftPopupType.Gift, facebookID, friendCSN, friendName);
    }

    void OnBtnRequestClicked()
    {
        // Once the daily request limit of 30 is reached for today, a message is shown and no popup
        // opens; there is no confirmation step.
        FreeData freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.SEND_REQUEST_COUNT_PER_DAY);
        if (freeData != null)
        {
            if (freeData.m_nArg2 == ServerTimer.Now.Day)
            {
                if (freeData.m_nArg1 >= 30)
                {
                    Util.AddMessageBox(170042, MessageBox.TYPE.OK);
                    return;
                }
            }
        }
        
        MoFriendGiftPopup item = MoFriendGiftPopup.Create();

        item.Show(MoFriendGiftPopup.GiftPopupType.Request, facebookID, friendCSN, friendName);
    }

    void OnBtnRemoveClicked()
    {
        // The removal packet is sent only from the OK callback of the confirmation box.
        Util.AddMessageBox(string.Format(Singleton<StringTable>.UniqueInstance.GetString(170039), friendName), MessageBox.TYPE.OK_CANCEL
            , () =>
            {
                NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_RemoveInGameFriendRequest);
                packet.Encode4(friendCSN);
                MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);
            });
    }

    /// <summary>
    /// For a Standby row this accepts the friend request with flag 1. For a Request row it gives
    /// the requested item, after the same give-limit and warning checks as the gift button.
    /// </summary>
    void OnYesClicked()
    {
        if (eListItemType == ListItemType.Standby)
        {
            NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_AcceptInGameFriendRequest);
            packet.Encode4(friendCSN);
            packet.Encode1( 1 );
            MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);            
        }
        else if(eListItemType == ListItemType.Request)
        {
            if (IsPossibleSendGift() == false)
            {
                return;
            }

            FreeData freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.GET_FP_COUNT_BY_SENDING_GIFT_PER_DAY);
            if (freeData != null)
            {
                if (freeData.m_nArg2 == ServerTimer.Now.Day)
                {
                    if (freeData.m_nArg1 >= 10)
                    {
                        Util.AddMessageBox(-9200001, MessageBox.TYPE.OK_CANCEL, SendGiftToFriend);
                        return;
                    }
                }
            }
            SendGiftToFriend();
        }
    }

    /// <summary>
    /// Uses the same packet layout as the gift popup, but sends the item id requested by the
    /// friend.
    /// </summary>
    void SendGiftToFriend()
    {
        NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_SendGiftToFriend);
        packet.Encode4(friendCSN);
        packet.Encode4(_request.nRequestItemID);
        packet.Encode1( 1 );
        packet.Encode4(1);
        packet.EncodeStr(string.Empty);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);

        Util.EnableInputForNGUI(false);
    }
    
    /// <summary>
    /// Returns false, after showing a message, when today's give count has reached 30. When there
    /// is no record, or the record is from another day, it returns true.
    /// </summary>
    bool IsPossibleSendGift()
    {
        FreeData freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.GIVE_GIFT_COUNT_PER_DAY);
        if (freeData != null)
        {
            if (freeData.m_nArg2 == ServerTimer.Now.Day)
            {
                if (freeData.m_nArg1 >= 30)
                {
                    Util.AddMessageBox(160011, MessageBox.TYPE.OK);
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// For a Standby row this declines the friend request with flag 0; for a Request row it deletes
    /// the item request.
    /// </summary>
    void OnNoClicked()
    {
        if (eListItemType == ListItemType.Standby)
        {
            NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_AcceptInGameFriendRequest);
            packet.Encode4(friendCSN);
            packet.Encode1( 0 );
            MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);
        }
        else if (eListItemType == ListItemType.Request)
        {
            NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_RemoveRequestItem);
            packet.Encode4(friendCSN);
            MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);
        }
    }

    /// <summary>
    /// Invite and Empty rows, and rows with CSN 0, do nothing. The MgrInfoOpenPopup component is
    /// looked up on this object once and then cached.
    /// </summary>
    public void OnClickFriendMgrInfoPopup()
    {
        if (eListItemType == ListItemType.Invite || eListItemType == ListItemType.Empty)
        {
            return;
        }

        if(FriendCSN != 0)
        {
            if(mgrPopup == null)
            {
                mgrPopup = this.gameObject.GetComponent<MgrInfoOpenPopup>();
            }

            mgrPopup.SendMgrInfoPacket(FriendCSN);
        }
    }

    enum ListItemType
    {
        Invite,
        Standby,
        List,
        Request,
        Empty
    }
}
