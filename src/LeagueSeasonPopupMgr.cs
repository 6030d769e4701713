/*
 * Requests season reward results with the user's CSN when the object starts, and turns each
 * decoded record into a LeagueSeasonPopup. Every frame it shows the dimming backdrop only while
 * such a popup exists in the scene. DecodeSeasonReward reads its packet as a count followed by
 * that many ClubHistoryData records.
 */
using UnityEngine;

using Protocol;
using NetworkModule;


public class LeagueSeasonPopupMgr : MonoBehaviour {
    
    public UISprite spriteAlphaBack;
    float fPosZ = -5f;
	// Use this for initialization
	void Start () {
        // 초기화
        OutPacket sendPacket = new OutPacket(Protocol.ECLIENTINTER.CI_SeasonRewardPopupRequest);

        int nCSN = Singleton<UserManager>.UniqueInstance.UserInfo.CSN;

        sendPacket.Encode4(nCSN);

        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(sendPacket, Protocol.EINTERCLIENT.NUM_IC);        
	}
	
	// Update is called once per frame
	void Update () {
        CheckRemainPopup();
	}

    public void DecodeSeasonReward(InPacket iPacket)
    {        
        uint size = iPacket.Decode4();

        for (int i = 0; i < size; i++)
        {
            ClubHistoryData pData = new ClubHistoryData();
            pData.DecodeFrom(iPacket);

            CreateSeasonRewardPopup(pData, fPosZ);
            fPosZ -= 5f;
        }

        // size가 0이상 일때만 팝업 띄운 뒤에 음악 재생
        if (size > 0)
        {
            // The music changes whenever the count is above zero, even if CreateSeasonRewardPopup
            // dropped every record and no popup appeared.
            MonoSingleton<SoundManager>.UniqueInstance.StopBgm();
            MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_LeaguePopup, false);
        }
    }

    void CreateSeasonRewardPopup(ClubHistoryData pData, float _fPosZ)
    {
        // Only placings 1–8 with a nonzero reward get a popup; any other record is dropped without
        // creating anything.
        if (pData.nLeagueRank > 8)
        {
            return;
        }
        if ( pData.nReward == 0)
        {
            return;
        }
        
        GameObject objecSeasonPopup = Instantiate(Resources.Load("Prefabs/SeasonLeaguePopup")) as GameObject;

        LeagueSeasonPopup popupRewardPopup = objecSeasonPopup.GetComponent<LeagueSeasonPopup>();

        if (popupRewardPopup)
        {            
            popupRewardPopup.SetLeagueLabel(pData.eLeagueType, pData.nReward);
            popupRewardPopup.SetLeagueRank(pData.nLeagueRank);
        }
    }

    public void CheckRemainPopup()
    {
        // FindObjectOfType searches the scene every frame and finds only active objects, so the
        // backdrop hides as soon as the last popup is destroyed or deactivated.
        LeagueSeasonPopup seasonRewardPopup = FindObjectOfType(typeof(LeagueSeasonPopup)) as LeagueSeasonPopup;

        if (seasonRewardPopup)
        {
            spriteAlphaBack.gameObject.SetActive(true);
        }
        else
        {
            spriteAlphaBack.gameObject.SetActive(false);
        }
    }
}
