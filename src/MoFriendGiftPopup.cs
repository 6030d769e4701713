/*
 * Popup for either sending a gift to a friend or requesting an item from one. Create loads the
 * prefab, parents it under "Anchor" and places it in depth. Show sets the mode, the title and
 * message, and the target, then clears any selection. OnGiftClicked keeps track of a single
 * selected gift. OnOkClicked sends the packet for the current mode, posts a Facebook request with
 * a formatted message, and disables NGUI input.
 */
using UnityEngine;

using Facebook;

public class MoFriendGiftPopup : MonoBehaviour 
{
    public MoFriendGift[] friendGifts;

    public UILabel labelTitle;
    public UILabel labelMessage;

    public enum GiftPopupType
    {
        Gift,
        Request
    }

    GiftPopupType eType;
    int nSelectedItemId = 0;
    int friendCSN;

    string facebookId = string.Empty;

    /// <summary>
    /// Requires a scene object named "Anchor". Without tr, the popup sits at local z -300. With tr,
    /// it sits 50 units nearer than tr in Anchor space; for example, tr at local z -300 gives -350.
    /// </summary>
    public static MoFriendGiftPopup Create(Transform tr = null)
    {
        GameObject goPopup = Instantiate(Resources.Load("Prefabs/Popup/M_FriendGiftPopup", typeof(GameObject))) as GameObject;
		if (goPopup == null)
		{
			return null;
		}

        Transform parent = GameObject.Find("Anchor").transform;        
        goPopup.transform.parent = parent;
		goPopup.transform.localScale = Vector3.one;
        
        float fZ = -300f;
        if(tr != null)
        {
            Vector3 localDlgPosition = parent.InverseTransformPoint(tr.position);
            fZ = localDlgPosition.z - 50;
        }

        goPopup.transform.localPosition = new Vector3(0f, 0f, fZ);

        return goPopup.GetComponent<MoFriendGiftPopup>();
    }

    /// <summary>
    /// Both modes format the friend's name into a mode-specific message. The final
    /// OnGiftClicked(null) matches no gift, so every gift is deselected and the selection is set to
    /// 0.
    /// </summary>
    public void Show(GiftPopupType type, string _facebookId, int csn, string friendManagerName)
    {
        eType = type;
        facebookId = _facebookId;
        friendCSN = csn;
        
        if(type == GiftPopupType.Gift)
        {
            labelTitle.stringId = 170028;           
            labelMessage.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(170030), friendManagerName);
        }
        else
        {
            labelTitle.stringId = 170029;            
            labelMessage.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(170031), friendManagerName);
        }
        
        gameObject.SetActive(true);

        OnGiftClicked(null);
    }

    /// <summary>
    /// Highlights the gift whose object was clicked, unhighlights the rest, and records that gift's
    /// itemId; a click that matches no gift leaves the selection at 0.
    /// </summary>
    void OnGiftClicked(GameObject go)
    {
        nSelectedItemId = 0;
        for(int i = 0;i<friendGifts.Length;++i)
        {
            MoFriendGift gift = friendGifts[i];
            if(gift.gameObject == go)
            {
                gift.SetState(true);
                nSelectedItemId = gift.itemId;
            }
            else
            {
                gift.SetState(false);
            }
        }
    }
    
    void OnOkClicked(GameObject go)
    {
        // OK does nothing until a gift is chosen and a friend CSN is set. When both are present,
        // the popup hides itself before sending.
        if(nSelectedItemId == 0)
        {
            return;
        }

        if(friendCSN == 0)
        {
            return;
        }

        gameObject.SetActive(false);
        
        UserInfo myInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
        ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nSelectedItemId);
        // The item's display name is needed for the Facebook message in both modes.
        string strItemName = Singleton<StringTable>.UniqueInstance.GetString(itemInfo.nNameStringId);

        if(eType == GiftPopupType.Gift)
        {
            // Gift packet: friend CSN, item id, then a byte 1, an int 1 and an empty string, the
            // same layout that MoFriendListItem.SendGiftToFriend uses.
            NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_SendGiftToFriend);
            packet.Encode4(friendCSN);
            packet.Encode4(nSelectedItemId);
            packet.Encode1(1);
            packet.Encode4(1);
            packet.EncodeStr(string.Empty);

            MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);

            SendFacebookRequest( string.Format(Singleton<StringTable>.UniqueInstance.GetString(170037), myInfo.StrManagerName, strItemName));
        }
        else
        {
            // The request packet carries only the friend CSN and the item id.
            NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_RequestItemToFriend);
            packet.Encode4(friendCSN);
            packet.Encode4(nSelectedItemId);

            MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);

            SendFacebookRequest(string.Format(Singleton<StringTable>.UniqueInstance.GetString(170038), myInfo.StrManagerName, strItemName));
        }

        Util.EnableInputForNGUI(false);
    }

    void SendFacebookRequest(string message)
    {
        // The callback discards the result, so a Facebook failure has no effect on the packet
        // already sent.
        MonoSingleton<FacebookController>.UniqueInstance.OnSendFacebookRequest(facebookId, message, (result) => { });
    }
}
