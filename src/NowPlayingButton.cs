/*
 * Drives the now-playing tab button. On Start it empties the cached now-playing list and requests
 * it again from the server with an empty payload. Each click notifies the PvP tab manager and, if
 * a ScheduleNowPlaying is linked, rebuilds its list.
 */
using UnityEngine;

public class NowPlayingButton : MonoBehaviour {
    public GameObject PvPTabMgr;
    public ScheduleNowPlaying nowPlaying;

    void Start () {

        UserManager userManager = Singleton<UserManager>.UniqueInstance;
        userManager.PvpInfo.m_lNowPlayeing.Clear();

        NetworkModule.OutPacket kPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_NowPlayingLeagueInfo);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(kPacket, Protocol.EINTERCLIENT.NUM_IC);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        PvPTabMgr.SendMessage("OnNowPlayingPress");

        if(nowPlaying != null)
            nowPlaying.SetNowPlaying();
    }
}
