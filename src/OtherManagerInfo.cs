/*
 * Groups everything known about another manager: user, team, PvE, PvP, league and friend-league
 * data, friends, cumulative record and emblem and jersey data, all created empty in the
 * constructor. Helper methods derive the table rank from the friend-league normal user list and
 * the longest winning run from the normal league match list.
 */
using UnityEngine;
using NetworkModule;
using Protocol;
using System;
using System.Collections.Generic;

public class OtherManagerInfo
{
    public System.DateTime startTime { get; set; }
    public System.DateTime checkTime { get; set; }
    public int nRefreshMinute = 20;
    public int nRefreshSecond = 5;

	public UserInfo UserInfo { get; set; }
	public TeamInfo TeamInfo { get; set; }
	public PVEInfo  PveInfo  { get; set; }
	public PVPInfo  PvpInfo  { get; set; }

	public LeagueInfo     LeagueInfo     { get; set; }
	public FriendLeagueInfo FriendLeagueInfo { get; set; }

	public List<FriendInfo> Friends { get; set; }

	public CumulativeRecord CumulativeRecord { get; set; }

	public OtherManagerInfo()
	{
		this.UserInfo = new UserInfo();
		// The team is built around the same UserInfo instance this entry exposes.
		this.TeamInfo = new TeamInfo(this.UserInfo);
		this.PveInfo  = new PVEInfo();
		this.PvpInfo  = new PVPInfo();
		this.FriendLeagueInfo = new FriendLeagueInfo();
		this.LeagueInfo       = new LeagueInfo();
		this.Friends = new List<FriendInfo>();

		this.CumulativeRecord = new CumulativeRecord();
		this.startTime = new DateTime();

		this.EmblemInfo = new FreeData();
		this.JerseyInfo = new FreeData();
	}

	public UserInfo GetUserInfo()
	{
		return this.UserInfo;
	}

	public FreeData EmblemInfo { get; set; }
	public FreeData JerseyInfo { get; set; }

    public bool CheckMgrInfoTime(int nCSN)
    {
		return true;
    }

	public int GetRank()
	{
		SimpleUserInfo simple =  GetSimpleUserInfo();
		if (null == simple)
		{
			return 0;
		}

		// The place in the table (NEW_RANK counts from 0); 0 when this manager is absent from the normal league user list.
		return simple.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.NEW_RANK) + 1;
	}
	public SimpleUserInfo GetSimpleUserInfo()
	{
		List<SimpleUserInfo> _Normal = this.FriendLeagueInfo.m_lNormalUserInfo;

		int _nCSN = this.UserInfo.CSN;
		// Linear search of the normal league users for this entry's CSN; null if absent.
		for(int i = 0; i < _Normal.Count;i++)
		{
			if(_Normal[i].nCSN == _nCSN)
			{
				return _Normal[i];
			}
		}
		return null;
	}

	public int GetWinningStreak()
	{
		// Reads the OtherManager entry for the current nCSN instead of this instance, so the
		// result follows that selection.
		FriendLeagueInfo _FriendLeagueInfo = Singleton<OtherManager>.UniqueInstance.GetOtherInfo().FriendLeagueInfo;
		UserInfo curUserInfo = Singleton<OtherManager>.UniqueInstance.GetOtherInfo().UserInfo;

		int nCount = _FriendLeagueInfo.m_lLeagueNormal.Count;
		int nRetMaxCount	 = 0;
		int nCurWinningCount = 0;

		// Counts consecutive wins in list order, keeping the longest run; a draw or loss ends a
		// run. For W, W, L, W, W, W the run of 2 is saved at the loss and the final run of 3 is
		// taken after the loop.
		for (int i = 0; i < nCount; i++)
		{
			if (_FriendLeagueInfo.m_lLeagueNormal[i].homeUser.nCSN == curUserInfo.CSN)
			{
				if (_FriendLeagueInfo.m_lLeagueNormal[i].nHomeGoal > _FriendLeagueInfo.m_lLeagueNormal[i].nAwayGoal)
				{
					++nCurWinningCount;
				}
				else
				{
					if (nCurWinningCount > nRetMaxCount)
					{
						nRetMaxCount = nCurWinningCount;
					}
					nCurWinningCount = 0;
				}

			}
			else if (_FriendLeagueInfo.m_lLeagueNormal[i].awayUser.nCSN == curUserInfo.CSN)
			{
				if (_FriendLeagueInfo.m_lLeagueNormal[i].nHomeGoal < _FriendLeagueInfo.m_lLeagueNormal[i].nAwayGoal)
				{
					++nCurWinningCount;
				}
				else
				{
					if (nCurWinningCount > nRetMaxCount)
					{
						nRetMaxCount = nCurWinningCount;
					}
					nCurWinningCount = 0;
				}
			}
			else
			{
				// A match without this manager logs an error and leaves the run unchanged.
				Debug.LogError("Unknown CSN");
			}
		}
		if (nCurWinningCount > nRetMaxCount)
		{
			nRetMaxCount = nCurWinningCount;
		}
		return nRetMaxCount;
	}
}
