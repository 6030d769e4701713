/*
 * Keeps one team's identity and its per-competition statistics table, and rebuilds those
 * statistics from the match lists held by the UserManager singleton's LeagueInfo. DecodeFromUser
 * fills the identity fields, and its nCSN is what every match scan compares against the home and
 * away users. UpdateSimulationResult and UpdateLastFiveMatch add to existing values rather than
 * resetting them, so the table and list need to start from the desired baseline. The static Sort
 * methods are comparison functions over the same table for ordering teams within each competition.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkModule;
using System;

public class SimpleUserInfo
{
	/// <summary>
	/// Each member is a column index into data, so the member order fixes the table layout, and NUM
	/// sets the column count.
	/// </summary>
	public enum E_DATA_TYPE
	{
		PLAY_COUNT, 		// 경기수
		WIN_COUNT, 			// 승수
		DRAW_COUNT,			// 무승부수
		LOSE_COUNT,			// 패배수
		GOAL_DIFF_COUNT,	// 골득실
		GOAL_FIELD_COUNT,	// 득점
		GOAL_ALLOW_COUNT,	// 실점
		WIN_POINT,			// 승점
		OLD_RANK,			// 갱신 전 랭킹
		NEW_RANK,			// 갱신 후 랭킹
		GROUP_RANK,			// 챔스 그룹에서의 최종 순위

		NUM					// 카운트 수
	}

	// AccountOfTempTeam
	public int	nCSN;
	public uint nTeamEmblem;
	public byte bUser;
	public string strTeamName;
	public string strUserName;
	public uint nCountry;
	public string strFacebookID;
	public List<SingleLeague> lLastFiveMatch = new List<SingleLeague>();
	
	// PreLeagueTable
	// 리그정보 배열
	// 0 : Normal, 1 : Cup, 2:Champions
	public int[,] data = new int[3, (int)E_DATA_TYPE.NUM];
	
	public SimpleUserInfo()
	{
		
	}
	
	public int GetData(Constant.LEAGUE_TYPE _eLeagueType, E_DATA_TYPE _eDataType)
	{
		return data[(int)_eLeagueType, (int)_eDataType];
	}
	
	public void SetData(Constant.LEAGUE_TYPE _eLeagueType, E_DATA_TYPE _eDataType, int _nValue)
	{
		data[(int)_eLeagueType, (int)_eDataType] = _nValue;
	}
	
	public void UpdateDeltaData(Constant.LEAGUE_TYPE _eLeagueType, E_DATA_TYPE _eDataType, int _nDelta)
	{
		// Adds to the stored value rather than replacing it, so repeated scans keep accumulating.
		data[(int)_eLeagueType, (int)_eDataType] += _nDelta;
	}
	
	public int GetDeltaRank(Constant.LEAGUE_TYPE _eLeagueType)
	{
		// This is the size of the rank move without its direction: old 7 and new 3 give 4.
		// IsRankUp and IsRankDown give the direction.
		return Mathf.Abs(GetData(_eLeagueType, E_DATA_TYPE.NEW_RANK) - GetData(_eLeagueType, E_DATA_TYPE.OLD_RANK));
	}
	
	public bool IsRankUp(Constant.LEAGUE_TYPE _eLeagueType)
	{
		// A smaller rank number counts as better, so going from 7 to 3 is a rank up.
		return GetData(_eLeagueType, E_DATA_TYPE.NEW_RANK) < GetData(_eLeagueType, E_DATA_TYPE.OLD_RANK);
	}
	
	public bool IsRankDown(Constant.LEAGUE_TYPE _eLeagueType)
	{
		return GetData(_eLeagueType, E_DATA_TYPE.NEW_RANK) > GetData(_eLeagueType, E_DATA_TYPE.OLD_RANK);
	}

	public SimpleUserInfo Clone()
	{
		// The data table is copied element by element, so the clone's statistics are independent,
		// but lLastFiveMatch shares the same SingleLeague objects.
		SimpleUserInfo clone = new SimpleUserInfo();
		
		clone.nCSN = nCSN;
		clone.nTeamEmblem = nTeamEmblem;
		clone.bUser = bUser;
		clone.strTeamName = strTeamName;
		clone.strUserName = strUserName;
		clone.nCountry = nCountry;
		clone.strFacebookID = strFacebookID;
		
		for (int i = 0; i < 3; i++)
			for (int j = 0; j < (int)E_DATA_TYPE.NUM; j++)
				clone.data[i, j] = data[i, j];
				
		for (int i = 0; i < lLastFiveMatch.Count; i++)
			clone.lLastFiveMatch.Add(lLastFiveMatch[i]);
		
		return clone;
	}

	public void CopyFrom(SimpleUserInfo source)
	{
		// Unlike Clone, this leaves bUser and the data table as they were and copies only the
		// identity fields and the match list.
		nCSN = source.nCSN;
		nTeamEmblem = source.nTeamEmblem;
		strTeamName = source.strTeamName;
		strUserName = source.strUserName;
		nCountry = source.nCountry;
		strFacebookID = source.strFacebookID;
		lLastFiveMatch.Clear();
		for (int i = 0; i < source.lLastFiveMatch.Count; i++)
			lLastFiveMatch.Add(source.lLastFiveMatch[i]);
	}

	/// <summary>
	/// Sorting 관련
	/// </summary>
	public static int SortByPtsByNormal(SimpleUserInfo a, SimpleUserInfo b)
	{		
		// 리그전 타입
		Constant.LEAGUE_TYPE eLeagueType = Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL;
		// 1. 리그 순위
		int nA = a.GetData(eLeagueType, E_DATA_TYPE.NEW_RANK);
		int nB = b.GetData(eLeagueType, E_DATA_TYPE.NEW_RANK);
		// Comparing b to a sorts a higher NEW_RANK value first; ties fall through to goals scored,
		// also higher first.
		int nResult = (nB).CompareTo(nA);
		if (nResult != 0)
			return nResult;

		// 2. 득점 수
		nA = a.GetData(eLeagueType, E_DATA_TYPE.GOAL_FIELD_COUNT);		
		nB = b.GetData(eLeagueType, E_DATA_TYPE.GOAL_FIELD_COUNT);
				
		nResult = (nB).CompareTo(nA);
		if (nResult != 0)
			return nResult; 
		
		nResult = (nB).CompareTo(nA);
		return nResult; 
	}

	public static int SortByPtsByCup(SimpleUserInfo a, SimpleUserInfo b)
	{		
		// 리그전 타입
		Constant.LEAGUE_TYPE eLeagueType = Constant.LEAGUE_TYPE.LEAGUETYPE_CUP;
		// 1. 리그 순위
		int nA = a.GetData(eLeagueType, E_DATA_TYPE.NEW_RANK);
		int nB = b.GetData(eLeagueType, E_DATA_TYPE.NEW_RANK);
		// Same ordering as SortByPtsByNormal, applied to the cup row of the table.
		int nResult = (nB).CompareTo(nA);
		if (nResult != 0)
			return nResult;
		
		// 2. 득점 수
		nA = a.GetData(eLeagueType, E_DATA_TYPE.GOAL_FIELD_COUNT);		
		nB = b.GetData(eLeagueType, E_DATA_TYPE.GOAL_FIELD_COUNT);
		
		nResult = (nB).CompareTo(nA);
		if (nResult != 0)
			return nResult; 

		nResult = (nB).CompareTo(nA);
		return nResult; 
	}

	public static int SortByPtsByChamps(SimpleUserInfo a, SimpleUserInfo b)
	{	
		int nResult = 0;
		// 1. 그룹에서의 리그 순위
		int nA = a.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, E_DATA_TYPE.GROUP_RANK);
		int nB = b.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, E_DATA_TYPE.GROUP_RANK);
		// 그룹 스테이지에서 순위는 낮을 수록(번호가 낮을 수록) 좋다.
		nResult = nB.CompareTo(nA) * -1;
		return nResult;
	}
	
	public void DecodeFromUser(InPacket iPacket)
	{		
		// Fields are read in packet order; the data table and match list are not touched here.
		nCSN = (int)iPacket.Decode4();
		nTeamEmblem = iPacket.Decode4();
		bUser = iPacket.Decode1();
		strTeamName = iPacket.DecodeStr();
		strUserName = iPacket.DecodeStr();
		nCountry = iPacket.Decode4();
		strFacebookID = iPacket.DecodeStr();
	}

	public void UpdateLastFiveMatch()
	{
		LeagueInfo cLeagueInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo;
		int nCount = 0;
		// Scans from the end of the normal league list and takes finished matches this team played
		// in until five are found. The list is appended to, not cleared, so a second call adds
		// more entries.
		for (int i = cLeagueInfo.m_lLeagueNormal.Count - 1; i >= 0; i--)
		{
			if (cLeagueInfo.m_lLeagueNormal[i].eMatchState != MATCHSTATE.MATCH_FINISHED)
				continue;
			
			// A match counts for this team when nCSN equals either side's nCSN; the user objects
			// themselves are not compared.
			if (nCSN == cLeagueInfo.m_lLeagueNormal[i].homeUser.nCSN
			    || nCSN == cLeagueInfo.m_lLeagueNormal[i].awayUser.nCSN)
			{
				lLastFiveMatch.Add(cLeagueInfo.m_lLeagueNormal[i]);
				nCount++;
				if (nCount == 5)
					return;
			}
		}
	}
	
	public void UpdateSimulationResult(Constant.LEAGUE_TYPE eType)
	{
		// Each branch counts only finished matches involving nCSN and awards 3 points for a win, 1
		// for a draw and 0 for a loss; any other league type changes nothing.
		LeagueInfo cLeagueInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo;
		if (eType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
		{
			for (int i = 0; i < cLeagueInfo.m_lLeagueNormal.Count; i++)
			{
				if (cLeagueInfo.m_lLeagueNormal[i].eMatchState != MATCHSTATE.MATCH_FINISHED)
					continue;
				
				if (nCSN == cLeagueInfo.m_lLeagueNormal[i].homeUser.nCSN
				    || nCSN == cLeagueInfo.m_lLeagueNormal[i].awayUser.nCSN)
				{
					// Goals are added from this team's side, so an away 2–1 win adds 2 scored, 1
					// conceded, one win and 3 points.
					UpdateDeltaData(eType, E_DATA_TYPE.PLAY_COUNT, 1);
					
					SingleLeague cLeague = cLeagueInfo.m_lLeagueNormal[i];
					// 홈팀 인 경우
					if (nCSN == cLeague.homeUser.nCSN)
					{
						UpdateDeltaData(eType, E_DATA_TYPE.GOAL_FIELD_COUNT, (cLeague.nHomeGoal));
						UpdateDeltaData(eType, E_DATA_TYPE.GOAL_ALLOW_COUNT, (cLeague.nAwayGoal));
						// 홈팀 승리
						if (cLeague.nHomeGoal > cLeague.nAwayGoal)
						{
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_COUNT, 1);
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_POINT, 3);
						}
						// 홈팀 패배
						else if (cLeague.nHomeGoal < cLeague.nAwayGoal)
						{
							UpdateDeltaData(eType, E_DATA_TYPE.LOSE_COUNT, 1);
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_POINT, 0);
						}
						// 무승부
						else
						{
							UpdateDeltaData(eType, E_DATA_TYPE.DRAW_COUNT, 1);
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_POINT, 1);
						}
					}
					else
					{
						UpdateDeltaData(eType, E_DATA_TYPE.GOAL_FIELD_COUNT, (cLeague.nAwayGoal));
						UpdateDeltaData(eType, E_DATA_TYPE.GOAL_ALLOW_COUNT, (cLeague.nHomeGoal));
						
						// 원정팀 승리
						if (cLeague.nHomeGoal < cLeague.nAwayGoal)
						{
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_COUNT, 1);
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_POINT, 3);
						}
						// 원정팀 패배
						else if (cLeague.nHomeGoal > cLeague.nAwayGoal)
						{
							UpdateDeltaData(eType, E_DATA_TYPE.LOSE_COUNT, 1);
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_POINT, 0);
						}
						// 무승부
						else
						{
							UpdateDeltaData(eType, E_DATA_TYPE.DRAW_COUNT, 1);
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_POINT, 1);
						}
					}

				}
			}
			// Goal difference is set, not added, from the accumulated totals, so 12 scored and 9
			// conceded give 3.
			SetData(eType, E_DATA_TYPE.GOAL_DIFF_COUNT, GetData(eType, E_DATA_TYPE.GOAL_FIELD_COUNT) - GetData(eType, E_DATA_TYPE.GOAL_ALLOW_COUNT));
		}
		else if (eType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
		{
			// Cup matches are scored the same way as normal league matches.
			for (int i = 0; i < cLeagueInfo.m_lLeagueCup.Count; i++)
			{
				if (cLeagueInfo.m_lLeagueCup[i] == null || cLeagueInfo.m_lLeagueCup[i].eMatchState != MATCHSTATE.MATCH_FINISHED)
					continue;
				
				// The entry is null-checked before eMatchState is read; these checks guard the home
				// and away users.
				if (cLeagueInfo.m_lLeagueCup[i].homeUser == null)
				{
					continue;
				}
				else if (cLeagueInfo.m_lLeagueCup[i].awayUser == null)
				{
					continue;
				}
				
				if (nCSN == cLeagueInfo.m_lLeagueCup[i].homeUser.nCSN
				    || nCSN == cLeagueInfo.m_lLeagueCup[i].awayUser.nCSN)
				{
					UpdateDeltaData(eType, E_DATA_TYPE.PLAY_COUNT, 1);
					
					SingleLeague cLeague = cLeagueInfo.m_lLeagueCup[i];
					// 홈팀 인 경우
					if (nCSN == cLeague.homeUser.nCSN)
					{
						UpdateDeltaData(eType, E_DATA_TYPE.GOAL_FIELD_COUNT, (cLeague.nHomeGoal));
						UpdateDeltaData(eType, E_DATA_TYPE.GOAL_ALLOW_COUNT, (cLeague.nAwayGoal));
						
						// 홈팀 승리
						if (cLeague.nHomeGoal > cLeague.nAwayGoal)
						{
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_COUNT, 1);
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_POINT, 3);
						}
						// 홈팀 패배
						else if (cLeague.nHomeGoal < cLeague.nAwayGoal)
						{
							UpdateDeltaData(eType, E_DATA_TYPE.LOSE_COUNT, 1);
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_POINT, 0);
						}
						// 무승부
						else
						{
							UpdateDeltaData(eType, E_DATA_TYPE.DRAW_COUNT, 1);
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_POINT, 1);
						}
					}
					else
					{
						UpdateDeltaData(eType, E_DATA_TYPE.GOAL_FIELD_COUNT, (cLeague.nAwayGoal));
						UpdateDeltaData(eType, E_DATA_TYPE.GOAL_ALLOW_COUNT, (cLeague.nHomeGoal));
						
						// 원정팀 승리
						if (cLeague.nHomeGoal < cLeague.nAwayGoal)
						{
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_COUNT, 1);
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_POINT, 3);
						}
						// 원정팀 패배
						else if (cLeague.nHomeGoal > cLeague.nAwayGoal)
						{
							UpdateDeltaData(eType, E_DATA_TYPE.LOSE_COUNT, 1);
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_POINT, 0);
						}
						// 무승부
						else
						{
							UpdateDeltaData(eType, E_DATA_TYPE.DRAW_COUNT, 1);
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_POINT, 1);
						}
					}
				}
			}	
			SetData(eType, E_DATA_TYPE.GOAL_DIFF_COUNT, GetData(eType, E_DATA_TYPE.GOAL_FIELD_COUNT) - GetData(eType, E_DATA_TYPE.GOAL_ALLOW_COUNT));
		}
		else if (eType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
		{
			for (int i = 0; i < cLeagueInfo.m_lLeagueChamps.Count; i++)
			{
				if (cLeagueInfo.m_lLeagueChamps[i].eMatchState != MATCHSTATE.MATCH_FINISHED)
					continue;
				
				// Only matches from round 5 or below enter the Champions totals.
				if (cLeagueInfo.m_lLeagueChamps[i].nRound > 5)
					continue;
				
				if (nCSN == cLeagueInfo.m_lLeagueChamps[i].homeUser.nCSN
				    || nCSN == cLeagueInfo.m_lLeagueChamps[i].awayUser.nCSN)
				{
					UpdateDeltaData(eType, E_DATA_TYPE.PLAY_COUNT, 1);
					
					SingleLeague cLeague = cLeagueInfo.m_lLeagueChamps[i];
					// 홈팀 인 경우
					if (nCSN == cLeague.homeUser.nCSN)
					{
						UpdateDeltaData(eType, E_DATA_TYPE.GOAL_FIELD_COUNT, (cLeague.nHomeGoal));
						UpdateDeltaData(eType, E_DATA_TYPE.GOAL_ALLOW_COUNT, (cLeague.nAwayGoal));
						
						// 홈팀 승리
						if (cLeague.nHomeGoal > cLeague.nAwayGoal)
						{
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_COUNT, 1);
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_POINT, 3);
						}
						// 홈팀 패배
						else if (cLeague.nHomeGoal < cLeague.nAwayGoal)
						{
							UpdateDeltaData(eType, E_DATA_TYPE.LOSE_COUNT, 1);
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_POINT, 0);
						}
						// 무승부
						else
						{
							UpdateDeltaData(eType, E_DATA_TYPE.DRAW_COUNT, 1);
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_POINT, 1);
						}
					}
					else
					{
						UpdateDeltaData(eType, E_DATA_TYPE.GOAL_FIELD_COUNT, (cLeague.nAwayGoal));
						UpdateDeltaData(eType, E_DATA_TYPE.GOAL_ALLOW_COUNT, (cLeague.nHomeGoal));
						
						// 원정팀 승리
						if (cLeague.nHomeGoal < cLeague.nAwayGoal)
						{
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_COUNT, 1);
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_POINT, 3);
						}
						// 원정팀 패배
						else if (cLeague.nHomeGoal > cLeague.nAwayGoal)
						{
							UpdateDeltaData(eType, E_DATA_TYPE.LOSE_COUNT, 1);
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_POINT, 0);
						}
						// 무승부
						else
						{
							UpdateDeltaData(eType, E_DATA_TYPE.DRAW_COUNT, 1);
							UpdateDeltaData(eType, E_DATA_TYPE.WIN_POINT, 1);
						}
					}
				}
				// Unlike the other branches, this runs inside the loop, so with an empty Champions
				// list the stored difference is left unchanged.
				SetData(eType, E_DATA_TYPE.GOAL_DIFF_COUNT, GetData(eType, E_DATA_TYPE.GOAL_FIELD_COUNT) - GetData(eType, E_DATA_TYPE.GOAL_ALLOW_COUNT));
			}
		}	
	}
}
