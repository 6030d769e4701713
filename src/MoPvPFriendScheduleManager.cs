/*
 * Shows a chosen friend's PvP schedule. Init fills a dropdown with the user's friends keyed by
 * m_nCSN and switches between the with-friends and no-friends objects; if there are friends, it
 * requests the first one's schedule. Choosing another friend in the dropdown repeats the request.
 * A request sends four packets, for cup, champions, friendly and normal, and registers
 * OnResponseFriendSchedule, which loads friend data into the shared calendar and list through
 * SetData and removes the loading effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoPvPFriendScheduleManager : MoPvPScheduleManager
{
	public GameObject[]  friendsObjects;
    public GameObject[]  noFriendObjects;
    public UILabel       friendNameLabel;
    public MoDropDownList dropdownList;
    public MoCalenderHideButton hideButton;

    private bool bInit = false;

	protected override void Init()
	{
        InitDropdownList();

        bool isExist = (UserManager.UniqueInstance.Friends.Count != 0);
        for (int i = 0; i < friendsObjects.Length; ++i)
        {
            friendsObjects[i].SetActive(isExist);
        }
        
        for (int i = 0; i < noFriendObjects.Length; i++)
        {
            noFriendObjects[i].SetActive(!isExist);
        }

        if (isExist)
        {
            // Friends[0] only sets the label; the request reads the dropdown key, whose
            // selectedIndex was set to 0 in InitDropdownList.
            FriendInfo friendInfo = UserManager.UniqueInstance.Friends[0];
            for (int i = 0; i < friendsObjects.Length; ++i)
            {
                friendsObjects[i].SetActive(true);
            }
            for (int i = 0; i < noFriendObjects.Length; i++)
            {
                noFriendObjects[i].SetActive(false);
            }

            friendNameLabel.text = friendInfo.StrManagerName;
            friendNameLabel.transform.parent.GetComponent<UIEventListener>().onClick = OnFriendSelectBtnClicked;
            OnRequestFriendSchedule(true);
        }
        
        // bInit is false during the first request inside Init, so that request skips opening the
        // calendar and resetting bCreateObject.
        bInit = true;
	}

	protected override void OnPostChecked()
	{
        // The dropdown is hidden each time the tab is checked.
        dropdownList.visible = false;
	}

    void InitDropdownList()
    {
        dropdownList.visible = false;
        if (UserManager.UniqueInstance.Friends.Count == 0)
            return;

        int nFriendCount = UserManager.UniqueInstance.Friends.Count;
        List<MoDropDownItem> friendMap = new List<MoDropDownItem>();
        for (int i = 0; i < nFriendCount; ++i)
        {
            FriendInfo item = UserManager.UniqueInstance.Friends[i];
            // Each entry is keyed by the friend's m_nCSN, which OnRequestFriendSchedule matches
            // against.
            MoDropDownItem info = new MoDropDownItem(item.m_nCSN, item.StrManagerName, 0);
            friendMap.Add(info);
        }

        dropdownList.onEndSelect = OnRequestFriendSchedule;
        dropdownList.SetDropDownListItem(friendMap);
        dropdownList.selectedIndex = 0;
    }

    void OnFriendSelectBtnClicked(GameObject go)
    {
        dropdownList.visible = true;
        dropdownList.BeginSelect();
    }

    void OnRequestFriendSchedule(bool isChanged)
    {
        // If the selection did not change, no request is sent.
        if (isChanged == false)
            return;

        int nCSN = dropdownList.selectedKey;
        // int.MinValue is taken as no selection.
        if (nCSN == int.MinValue)
            return;

        List<FriendInfo> friends = UserManager.UniqueInstance.Friends;
        for (int i = 0; i < friends.Count; ++i)
        {
            FriendInfo info = friends[i];
            if (info.m_nCSN == nCSN)
            {
                friendNameLabel.text = info.StrManagerName;
                Util.LoadingEffect(0.0f);

                if(bInit == true){
                    // Passing false makes OnOffCalender call BeginOnCalender, which opens the
                    // calendar.
                    hideButton.OnOffCalender(false);
                    calendarDays.bCreateObject = false;
                }
                // Assignment replaces any earlier handler, so only this manager's handler receives
                // the response.
                FriendLeagueInfo.onResponseFriendSchedule = OnResponseFriendSchedule;

                NetworkModule.OutPacket cupPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_FriendLeagueInfo);
                cupPacket.Encode4(info.m_nCSN);
                cupPacket.Encode4(info.m_nCupLeagueID);
                // The two league packets and this one differ in their league ID and first one-byte
                // field (1 here, 2 for champions, 0 for normal); the second byte is 2 in all
                // three.
                cupPacket.Encode1(1);
                cupPacket.Encode1(2);
                MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(cupPacket, Protocol.EINTERCLIENT.NUM_IC);

                NetworkModule.OutPacket champsPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_FriendLeagueInfo);
                champsPacket.Encode4(info.m_nCSN);
                champsPacket.Encode4(info.m_nChampsLeagueID);
                champsPacket.Encode1(2);
                champsPacket.Encode1(2);
                MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(champsPacket, Protocol.EINTERCLIENT.NUM_IC);

                NetworkModule.OutPacket friendPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_FriendlyMatchSchedule);
                friendPacket.Encode4(info.m_nCSN);
                friendPacket.Encode4(2);
                MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(friendPacket, Protocol.EINTERCLIENT.NUM_IC);

                NetworkModule.OutPacket normalPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_FriendLeagueInfo);
                normalPacket.Encode4(info.m_nCSN);
                normalPacket.Encode4(info.m_nNormalLeagueID);
                normalPacket.Encode1(0);
                normalPacket.Encode1(2);
                MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(normalPacket, Protocol.EINTERCLIENT.NUM_IC);
                // Only the first friend with a matching CSN is requested.
                break;
            }
        }
    }

    void OnResponseFriendSchedule()
    {
        SetData(Constant.PVP_RECEIVE_TYPE.RECEIVE_TYPE_FRIEND);
        Util.DeleteLoadingEffect();
    }	
}
