/*
 * Handles the friends-schedule tab button. Each click tells the PvP tab manager about the press.
 * On the first click that finds at least one friend, it shows the calendar and combo panels,
 * labels them with the first friend's manager name, and sends that friend's league, cup, champions
 * and friendly-match schedule requests. With an empty friend list it shows only the no-friends
 * panel, and because bFriendCall stays false the next click checks again.
 */
using UnityEngine;

public class FriendsScheduleButton : MonoBehaviour {
    public GameObject PvPTabMgr;
    public UILabel labelNowName;

    public GameObject goNoFriends;
    public GameObject goFriendCalender;
    public GameObject goFriendCombo;

    /// <summary>
    /// Set only after the four requests go out, so they are sent at most once per component; later
    /// clicks neither resend them nor switch the panels back.
    /// </summary>
    private bool bFriendCall;

    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClick()
    {
        PvPTabMgr.SendMessage("OnFriendsSchedulePress");

        if (bFriendCall == false)
        {
            if (Singleton<UserManager>.UniqueInstance.Friends.Count != 0)
            {
                // The first entry of the friend list is the one whose name and schedules are
                // loaded.
                FriendInfo friendInfo = Singleton<UserManager>.UniqueInstance.Friends[0];

                goFriendCalender.SetActive(true);
                goFriendCombo.SetActive(true);
                goNoFriends.SetActive(false);

                labelNowName.text = friendInfo.StrManagerName;
                // The three CI_FriendLeagueInfo requests differ only in the league ID and the
                // third byte: 1 with the cup ID, 2 with the champions ID and 0 with the normal ID.
                // The fourth byte is 2 in each.
                NetworkModule.OutPacket kPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_FriendLeagueInfo);
                kPacket.Encode4(friendInfo.m_nCSN);
                kPacket.Encode4(friendInfo.m_nCupLeagueID);
                kPacket.Encode1(1);
                kPacket.Encode1(2);
                MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(kPacket, Protocol.EINTERCLIENT.NUM_IC);

                NetworkModule.OutPacket kChampsPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_FriendLeagueInfo);
                kChampsPacket.Encode4(friendInfo.m_nCSN);
                kChampsPacket.Encode4(friendInfo.m_nChampsLeagueID);
                kChampsPacket.Encode1(2);
                kChampsPacket.Encode1(2);
                MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(kChampsPacket, Protocol.EINTERCLIENT.NUM_IC);

                NetworkModule.OutPacket kFriendlyMatch = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_FriendlyMatchSchedule);
                kFriendlyMatch.Encode4(friendInfo.m_nCSN);
                kFriendlyMatch.Encode4(2);
                MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(kFriendlyMatch, Protocol.EINTERCLIENT.NUM_IC);

                NetworkModule.OutPacket kLeguePacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_FriendLeagueInfo);
                kLeguePacket.Encode4(friendInfo.m_nCSN);
                kLeguePacket.Encode4(friendInfo.m_nNormalLeagueID);
                kLeguePacket.Encode1(0);
                kLeguePacket.Encode1(2);
                MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(kLeguePacket, Protocol.EINTERCLIENT.NUM_IC);

                bFriendCall = true;
            }
            else
            {
                goFriendCalender.SetActive(false);
                goFriendCombo.SetActive(false);
                goNoFriends.SetActive(true);
            }
        }
    }
}
