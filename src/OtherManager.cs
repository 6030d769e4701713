/*
 * Fetches and caches profile data for another manager, identified by the selected nCSN, where a
 * negative value marks a bot. CheckOtherInfo either sends requests or opens the matching popup;
 * replies are decoded by DecodeFrom for managers and DecodeFromBot for bots into dictOtherInfo,
 * keyed by CSN. Manager requests also ask for the cup, champions, friendly and normal league
 * schedules.
 */
using NetworkModule;
using Protocol;
using UnityEngine;
using System.Collections.Generic;


public class OtherManager : Singleton<OtherManager>
{
	/// <summary>
	/// The manager being viewed; DecodeFrom stores into the cache entry for this value, so it must
	/// still match the request when the reply arrives.
	/// </summary>
	public int nCSN = 0;
	public Dictionary<int, OtherManagerInfo> dictOtherInfo = new Dictionary<int, OtherManagerInfo>();

	public OtherManager()
	{
	}

	public void CheckOtherInfo()
	{
		if(this.NeedUpdate() == true)
		{
			this.SendOtherInfo( nCSN );
		}
		else
		{
            if(nCSN < 0)
            {
                OpenBotInfoPopup();
			}
			else
			{
				OpenMgrInfoPopup();
			}
		}
	}

	public bool NeedUpdate()
	{
		// True when the CSN has no cache entry or its entry asks for a refresh.
		return ((dictOtherInfo.ContainsKey( nCSN )==false)|| (dictOtherInfo[ nCSN ].CheckMgrInfoTime(nCSN) == true) );
	}

	public OtherManagerInfo GetOtherInfo()
	{
		if(dictOtherInfo.ContainsKey( nCSN ) == true)
		{
			return dictOtherInfo[ nCSN ];
		}

		Debug.Log( "NO FIND" );
		return null;
	}

	public void OpenMgrInfoPopup()
	{
		MoManagerInfoPopup.instance.Show( Singleton<OtherManager>.UniqueInstance.nCSN );
	}

    public void OpenBotInfoPopup()
    {
		MoBotManagerInfoPopup.instance.Show( Singleton<OtherManager>.UniqueInstance.nCSN );
    }
    
    public void SendOtherInfo(int nCSN)
	{

        if (nCSN < 0)
        {
            OutPacket oPacket2 = new OutPacket(ECLIENTINTER.CI_RequestBotInfo);
            oPacket2.Encode4( nCSN );
            NetworkManager.UniqueInstance.SendPacket(oPacket2);
		}
		else
		{
			// The empty entry is created before the request because DecodeFrom only fills an
			// existing entry and drops the reply otherwise.
			if (dictOtherInfo.ContainsKey(nCSN) == false)
			{
				dictOtherInfo.Add(nCSN, new OtherManagerInfo());
			}

			OutPacket oPacket = new OutPacket(ECLIENTINTER.CI_ManagerInfoDBRequest);
			oPacket.Encode4(nCSN);
			NetworkManager.UniqueInstance.SendPacket(oPacket);

			SendOtherScheduleInfo(nCSN);
		}
	}

	public void SendOtherScheduleInfo( int nCSN )
	{
		UserInfo UserInfo =  Singleton<UserManager>.UniqueInstance.UserInfo;

		for(int i = 0; i < Singleton<UserManager>.UniqueInstance.Friends.Count;i++)
		{
			// A friend match takes the league IDs from that friend's entry and returns after
			// sending.
			if(Singleton<UserManager>.UniqueInstance.Friends[i].m_nCSN == nCSN)
			{
				int keyCup = Singleton<UserManager>.UniqueInstance.Friends[i].m_nCupLeagueID;			
				int keyChamp = Singleton<UserManager>.UniqueInstance.Friends[i].m_nChampsLeagueID;		
				int keyNormal = Singleton<UserManager>.UniqueInstance.Friends[i].m_nNormalLeagueID;		

				//Cup
				this.SendRequestOtherSchedule(nCSN, keyCup, Constant.LEAGUE_TYPE.LEAGUETYPE_CUP);		
				
				//Champ
				this.SendRequestOtherSchedule(nCSN, keyChamp, Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS);		
				
				// Requests go out in the order cup, champions, friendly match, normal, the same as
				// in the fallback below.
				OutPacket oPacket500 = new OutPacket(ECLIENTINTER.CI_FriendlyMatchSchedule);		
				oPacket500.Encode4(nCSN);															
				oPacket500.Encode4( 3);																
				
				NetworkManager.UniqueInstance.SendPacket(oPacket500);
				
				//노멀
				this.SendRequestOtherSchedule(nCSN, keyNormal, Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL);
				return;
			}
		}
		// Reached only when the CSN is not a friend; the player's own league IDs, indexed by
		// league type, are used instead.
		int keyArrange1 = (int)UserInfo.nLeagueID[(int)Constant.LEAGUE_TYPE.LEAGUETYPE_CUP];
		int keyArrange2 = (int)UserInfo.nLeagueID[(int)Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS];
		int keyArrange3 = (int)UserInfo.nLeagueID[(int)Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL];


		this.SendRequestOtherSchedule(nCSN, keyArrange1, Constant.LEAGUE_TYPE.LEAGUETYPE_CUP);
		this.SendRequestOtherSchedule(nCSN, keyArrange2, Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS);
		
		OutPacket oPacket2 = new OutPacket(ECLIENTINTER.CI_FriendlyMatchSchedule);
		oPacket2.Encode4(nCSN);
		oPacket2.Encode4(3); 
		NetworkManager.UniqueInstance.SendPacket(oPacket2);
		
		this.SendRequestOtherSchedule(nCSN, keyArrange3, Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL);
	}

	public void SendRequestOtherSchedule(int _nCSN, int _nLeagueID, Constant.LEAGUE_TYPE _eLeagueType)
	{
		// Layout: 4-byte CSN, 4-byte league ID, 1-byte league type, then a constant byte.
		OutPacket oPacket = new OutPacket(ECLIENTINTER.CI_FriendLeagueInfo);
		oPacket.Encode4(_nCSN);
		oPacket.Encode4(_nLeagueID);
		oPacket.Encode1((byte)_eLeagueType);
		oPacket.Encode1(3);

		NetworkManager.UniqueInstance.SendPacket(oPacket);
	}

	public void DecodeFromBot(InPacket iPacket)
	{
		OtherManagerInfo info  = new OtherManagerInfo();

		// Links the team and PvE objects to this entry's user info before any decoding.
		info.TeamInfo.pUserInfo = info.UserInfo;
		info.UserInfo.pPVEInfo	= info.PveInfo;


		// Each section is preceded by a status byte; zero logs a warning and stops, so a bot entry
		// is stored only when both sections decode.
		byte state				= iPacket.Decode1();
		if(0 == state)
		{
			F1Logger.Logger.LogWarning("Other UserInfo is Wrong!");
			return;
		}
		info.UserInfo.Decodefrom(iPacket);


		state					  = iPacket.Decode1();
		if(0 == state)
		{
			F1Logger.Logger.LogWarning("Other TeamInfo is Wrong!");
			return;
		}
		info.TeamInfo.Decodefrom(iPacket);

		// The fresh entry replaces any cached one for the decoded CSN rather than merging into it.
		if(dictOtherInfo.ContainsKey(info.UserInfo.CSN) == true)
		{
			dictOtherInfo.Remove(info.UserInfo.CSN);
		}
		dictOtherInfo.Add(info.UserInfo.CSN , info);
	}

	public void DecodeFrom(InPacket iPacket)
	{
		// Unlike the bot path, this writes into the existing entry for nCSN, not a key taken from
		// the packet.
		OtherManagerInfo info = GetOtherInfo();
		if(null == info)
		{
			F1Logger.Logger.LogWarning("DecodeFrom OtherManager.cs is NULL");
			return;
		}

		info.TeamInfo.pUserInfo = info.UserInfo;
		info.UserInfo.pPVEInfo	= info.PveInfo;


		// UserInfo
		byte state				= iPacket.Decode1();
		// A zero status byte stops decoding, leaving sections read so far in the cached entry and
		// the rest unread.
		if(0 == state)
		{
			F1Logger.Logger.LogWarning("Other UserInfo is Wrong!");
			return;
		}
		info.UserInfo.Decodefrom(iPacket);



		// TeamInfo
		state					  = iPacket.Decode1();
		if(0 == state)
		{
			F1Logger.Logger.LogWarning("Other TeamInfo is Wrong!");
			return;
		}
		info.TeamInfo.Decodefrom(iPacket);

		// CumulativeRecord
		state					  = iPacket.Decode1();
		if(0 == state)
		{
			F1Logger.Logger.LogWarning("Other CumulativeRecord is Wrong!");
			return;
		}
		info.CumulativeRecord.DecodeFrom(iPacket);

		// Trophy
		state					  = iPacket.Decode1();
		if(0 == state)
		{
			F1Logger.Logger.LogWarning("Other Trophy is Wrong!");
			return;
		}
		info.TeamInfo.DecodefromForTrophy(iPacket);

	}
}
