/*
 * Drives the friendly-match screen: the player picks a friend from friendListUI, can shift the
 * start time, and OK sends a CI_RequestFriendlyMatch packet. Start registers refresh and
 * ticket-use delegates, which OnDestroy removes, builds the time dropdown, clears the screen
 * through Reset, and then lets the list build itself. The selected FriendInfo is the shared state:
 * OnFriendClicked sets it, Reset clears it, GetSelectedFriendCSN exposes it to the list and its
 * rows, and OnOkClicked reads it.
 */
using UnityEngine;
using Protocol;
using NetworkModule;
using System.Collections.Generic;
using System;

public class MoFriendlyMatchUIController : MonoBehaviour 
{
    public FriendlyMatchUserInfo homeInfo;
    public FriendlyMatchUserInfo awayInfo;
    public MoFriendlyMatchHistoryInfo historyInfo;

    public UILabel labelTime;
    public UILabel labelTimeHidden;
    public UILabel labelCost;
    public UILabel labelRemaining;
    public UILabel labelTicketCount;
    
    public MoDropDownList dropdownList;
    public UIImageButton btnOK;
    public MoFriendlyMatchFriendList friendListUI;

    
    /// <summary>
    /// Minutes added to the current server time, taken from the dropdown key and sent with the
    /// request.
    /// </summary>
    private int nModifyTime;

    private FriendInfo friendInfo;

    /// <summary>
    /// Static, so the requested friend's Facebook id is held beyond this object's lifetime.
    /// </summary>
    public static string FriendFacebookId = string.Empty;

    void Start()
    {
        Singleton<TFSettingManager>.UniqueInstance.AddRefreshDelegate(UpdateRemaining);
        Singleton<UserManager>.UniqueInstance.inventoryManager.AddUseDelegate(ItemCode.E_CODE.FRIENDLY_MATCH_TICKET, UpdateTicketCount);

        InitDropdownList();
        homeInfo.InitLabel(Singleton<UserManager>.UniqueInstance.UserInfo);
        labelCost.text = (-5).ToString();
        // Reset runs before the auto-match lookup, so the friend chosen there is not cleared
        // again.
        Reset();

        if (Singleton<UserManager>.UniqueInstance.GetFriendlyMatchAutoFlag())
        {
            // The friend is stored without a click; the list later reads it through
            // GetSelectedFriendCSN, scrolls to it and clicks its row.
            SetAutoFriendlyMatchInfo();
        }

        // Passing 0 moves no friend to the top of the list.
        friendListUI.InitFriendList(0);
    }

    private void SetAutoFriendlyMatchInfo()
    {
        int nCSN = Singleton<OtherManager>.UniqueInstance.nCSN;
        friendInfo = Singleton<UserManager>.UniqueInstance.FindFriend(nCSN);
    }

    void OnDestroy()
    {
        Singleton<TFSettingManager>.UniqueInstance.DeleteRefreshDelegate(UpdateRemaining);
        Singleton<UserManager>.UniqueInstance.inventoryManager.DeleteUseDelegate(ItemCode.E_CODE.FRIENDLY_MATCH_TICKET, UpdateTicketCount);
    }

    public void Reset()
    {
        friendListUI.SetSelectButton(0);
        awayInfo.InitLabel();
        UpdateTime(0);
        UpdateRemaining();
        UpdateTicketCount();
        historyInfo.gameObject.SetActive(false);
        // OK stays disabled until OnFriendClicked picks a friend who is off cool time.
        btnOK.isEnabled = false;
        friendInfo = null;
    }
   

    void UpdateTime(int _time)
    {
        nModifyTime = _time;
        // For example, at 14:50 server time an offset of 20 shows "15 : 10".
        DateTime time = ServerTimer.Now.AddMinutes(nModifyTime);
        labelTime.text = time.ToString("HH : mm");
    }

    void TextLocalize()
    {
        UpdateRemaining();
    }


    public void UpdateRemaining()
    {
        labelRemaining.text = string.Format("{0} {1}/{2}", Singleton<StringTable>.UniqueInstance.GetString(180002),
                                                          Singleton<UserManager>.UniqueInstance.GetRemainingFriendlyMatchCount(),
                                                          Singleton<TFSettingManager>.UniqueInstance.GetFriendlyMatchCountPerDay());
    }

    /// <summary>
    /// The bool argument from the use delegate is ignored, and the label always shows the current
    /// ticket count.
    /// </summary>
    public void UpdateTicketCount(bool anything = true)
    {
        labelTicketCount.text = Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.FRIENDLY_MATCH_TICKET).ToString();
    }

    void InitDropdownList()
    {
        dropdownList.visible = false;
        dropdownList.labelGroup.label = labelTimeHidden;
        dropdownList.onEndSelect = OnChangeTime;

        List<MoDropDownItem> contents = new List<MoDropDownItem>();

        // The first argument of each item is the minute offset later passed to UpdateTime, ranging
        // from 0 to 60.
        contents.Add(new MoDropDownItem(0, Singleton<StringTable>.UniqueInstance.GetString(180006), 0));
        contents.Add(new MoDropDownItem(5, Singleton<StringTable>.UniqueInstance.GetString(180007), 0));
        contents.Add(new MoDropDownItem(10, Singleton<StringTable>.UniqueInstance.GetString(180008), 0));
        contents.Add(new MoDropDownItem(20, Singleton<StringTable>.UniqueInstance.GetString(180009), 0));
        contents.Add(new MoDropDownItem(30, Singleton<StringTable>.UniqueInstance.GetString(180010), 0));
        contents.Add(new MoDropDownItem(40, Singleton<StringTable>.UniqueInstance.GetString(180011), 0));
        contents.Add(new MoDropDownItem(50, Singleton<StringTable>.UniqueInstance.GetString(180012), 0));
        contents.Add(new MoDropDownItem(60, Singleton<StringTable>.UniqueInstance.GetString(180013), 0));

        dropdownList.SetDropDownListItem(contents);
    }

    void OnChangeTime(bool changed)
    {
		if(!changed)
			return;
		
        int nInput = dropdownList.selectedKey;
        // A selectedKey of int.MinValue is skipped, which leaves the time unchanged.
        if (nInput == int.MinValue)
            return;

        UpdateTime(nInput);
    }

    public void OnFriendClicked(FriendInfo _friendInfo)
    {
        friendListUI.SetSelectButton(_friendInfo.m_nCSN);
        this.friendInfo = _friendInfo;
        awayInfo.InitLabel(friendInfo);

        historyInfo.gameObject.SetActive(true);
        historyInfo.SetFriendMatchInfo(friendInfo.m_nWinCount, friendInfo.m_nLoseCount, friendInfo.m_sRecentMatches);

        System.TimeSpan remainTime;
        // OK is enabled only when this friend has no remaining cool time.
        btnOK.isEnabled = !friendInfo.IsFriendlyMatchCoolTime(out remainTime);
    }

    void OnBtnModifyClicked()
    {
        dropdownList.visible = true;
        dropdownList.BeginSelect();
    }

    void OnOkClicked()
    {
		if(null == friendInfo)
			return;
		
        // Daily matches left plus tickets must be positive, so 0 matches left with 2 tickets still
        // allows the request.
        if (Singleton<UserManager>.UniqueInstance.GetRemainingFriendlyMatchCount() + Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.FRIENDLY_MATCH_TICKET) <= 0)
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.FRIENDLY_MATCH_OVER_5TIMES);

            return;
        }

        // 친선 경기 쿨타임이면 button이 비활성화 되어 있겠지만 혹시모르니 한번 더 체크
        long friendlyMatchCoolTime = friendInfo.m_nFriendlyMatchCool;

        // The stored cool time is converted by Util.ToCSharpTime and compared with server time in
        // UTC; a stored 0 means no cool time.
        DateTime milliTime = Util.ToCSharpTime(friendlyMatchCoolTime);
        DateTime UTC = ServerTimer.Now.ToUniversalTime();

        TimeSpan remainTime = milliTime - UTC;

        if (friendInfo.m_nFriendlyMatchCool != 0 && remainTime.TotalSeconds > 0)
        {
            Util.AddMessageBox(180005, MessageBox.TYPE.OK);
            return;
        }

		// The loading effect is shown before the packet goes out.
		Util.LoadingEffect(0);
        FriendFacebookId = friendInfo.m_strFacebookID;

        OutPacket packet = new OutPacket(ECLIENTINTER.CI_RequestFriendlyMatch);
        // The field order is the friend's CSN, then the minute offset from the dropdown.
        packet.Encode4(friendInfo.m_nCSN);
        packet.Encode4(nModifyTime);

        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, EINTERCLIENT.NUM_IC);
    }

    public int GetSelectedFriendCSN()
    {
        if (friendInfo != null)
        {
            return friendInfo.m_nCSN;
        }
        else
        {
            // The list's scroll and highlight code treats 0 as no selection.
            return 0;
        }
    }
}
