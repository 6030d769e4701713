/*
 * Start sends a season reward popup request carrying the user's CSN. DecodeSeasonReward reads a
 * count and then that many club history records, spawning one popup per qualifying record under
 * this object, stacked along z. When the count is non-zero it stops the music and plays the league
 * popup sound.
 */
using UnityEngine;
using Protocol;
using NetworkModule;
using F1Logger;

public class MoSeasonResultPopupMgr : MonoBehaviour {

	/// <summary>
	/// Local z for the next popup; it is never reset, so popups from later calls stack further out.
	/// </summary>
	private float fPosZ = -5.0f;

	// Use this for initialization
	void Start () {

		OutPacket outPkt		= new OutPacket(Protocol.ECLIENTINTER.CI_SeasonRewardPopupRequest);

		int nCSN				= Singleton<UserManager>.UniqueInstance.UserInfo.CSN;
		outPkt.Encode4			(nCSN);

		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPkt,Protocol.EINTERCLIENT.NUM_IC);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void DecodeSeasonReward( NetworkModule.InPacket iPacket )
	{
		uint nCount = iPacket.Decode4();
		for (int i = 0; i < nCount; ++i)
		{
			ClubHistoryData pData = new ClubHistoryData();
			// Every record is decoded even when no popup follows, which keeps the packet read
			// position in step.
			pData.DecodeFrom(iPacket);

			CreateSeasonRewardPopup(pData, fPosZ);
			// Three records land at -5, -20 and -35.
			fPosZ += -15.0f;
		}
		
		if (nCount > 0)
		{
			MonoSingleton<SoundManager>.UniqueInstance.StopBgm();
			MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_LeaguePopup);
		}
	}

	private void CreateSeasonRewardPopup( ClubHistoryData pData, float _fPosZ)
	{
		// Ranks above 8 or a zero reward get no popup but still use up a z slot.
		if (pData.nLeagueRank > 8 || pData.nReward == 0)
			return;

		GameObject rewardObject = (GameObject)Instantiate( Resources.Load( "Prefabs/Main/SeasonResultPopup" ));
		rewardObject.transform.parent			= transform;
		rewardObject.transform.localScale		= Vector3.one;
		rewardObject.transform.localPosition	= new Vector3 (0.0f, 0.0f, _fPosZ);

		//Set Data
		MoSeasonResultPopup pPopup				= rewardObject.GetComponent<MoSeasonResultPopup>();
		if (pPopup)
		{
			pPopup.SetSeasonResultImg((int)pData.eLeagueType);
			pPopup.SetRankingImg((int)pData.eLeagueType, pData.nLeagueRank);
			pPopup.SetRewardValue(pData.nReward);
		}
	}
}
