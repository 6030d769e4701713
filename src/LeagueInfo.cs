/*
 * Keeps the current user's own league data for the normal, cup and champions leagues. DecodeFrom
 * fills it from a packet that carries one league type at a time. Each type has start times indexed
 * by round, matches, and the users that matches point to by slot; the normal league also keeps a
 * copy of its users sorted by points. GetLastRound, GetSingleLeague and GetRank pick a league's
 * lists by type and find the current user by comparing CSN with UserManager's UserInfo. Those
 * lookups read the homeUser and awayUser links that DecodeFrom sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NetworkModule;

// 리그 정보(슈퍼리그, 컵리그, 챔피언스 리그를 나누어서 사용합니다)
public class LeagueInfo
{
    /// <summary>
    /// Set to true at the end of every DecodeFrom call, even for an unknown type; nothing here
    /// clears it.
    /// </summary>
    public bool fInit = false;                                  //서버로 요청을 했는지 받았는지.

    #region 원본정보        -   슈퍼리그 , 컵리그, 챔피언스 리그 통합해서 만든 정보
    public ushort nLeagueType;                                  //리그 타입. Constant.LEAGUE_TYPE
    public uint nLeagueID;                                      //내 리그 id, csn을 읽어 낸 값    
    public ushort nDeltaMin;                                    //1분당 몇 슬롯인지

    /// <summary>
    /// Start times are indexed by SingleLeague.nRound. Matches refer to entries of the matching
    /// user list by their home and away slot index.
    /// </summary>
    public List<DateTime> m_lLeagueNormalTime = new List<DateTime>();
    public List<SingleLeague> m_lLeagueNormal = new List<SingleLeague>();
    public List<SimpleUserInfo> m_lNormalUserInfo = new List<SimpleUserInfo>();
    /// <summary>
    /// Holds what Clone returns for each normal-league user, ordered by SortByPtsByNormal; it is
    /// rebuilt on each normal-league decode.
    /// </summary>
    public List<SimpleUserInfo> m_lNormalUserInfoByGrade = new List<SimpleUserInfo>();

    public List<DateTime> m_lLeagueCupTime = new List<DateTime>();
    public List<SingleLeague> m_lLeagueCup = new List<SingleLeague>();
    public List<SimpleUserInfo> m_lCupUserInfo = new List<SimpleUserInfo>();

    public List<DateTime> m_lLeagueChampsTime = new List<DateTime>();
    public List<SingleLeague> m_lLeagueChamps = new List<SingleLeague>();
    public List<SimpleUserInfo> m_lChampsUserInfo = new List<SimpleUserInfo>();
    #endregion

    public LeagueInfo()
    {
    }

    /// <summary>
    /// Returns the round of the last finished, simulating or pending match that the current user
    /// plays in, or of any such match when fAllLeague is true. Returns 0 when there is none or the
    /// type is unknown. The non-champions lists are sorted in place first, so "last" follows
    /// SingleLeague's ordering. The champions list keeps its packet order.
    /// </summary>
    public int GetLastRound(Constant.LEAGUE_TYPE _eLeagueType, bool fAllLeague = false)
    {
        List<SingleLeague> lSchedule = null;

        if (_eLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
            lSchedule = m_lLeagueNormal;
        else if (_eLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
            lSchedule = m_lLeagueCup;
        else if (_eLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
            lSchedule = m_lLeagueChamps;

        if (lSchedule != null)
        {
            if (_eLeagueType != Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)      // 챔스에 대한 처리. 한 라운드에서 그룹별로 한경기씩 해야 하므로.
            {
                lSchedule.Sort();
            }
            //구해 진 라운드를 돌면서 내가 있는지 체크한다.
            //있으면 그 라운드를 뱉어낸다. 결과적으로 항상 가장 마지막 라운드가 나옴. 
            if (lSchedule.Count > 0)
            {
                // Scans backward, so the first hit is the latest qualifying match in list order.
                for (int i = lSchedule.Count - 1; i >= 0; --i)
                {
                    if (lSchedule[i].eMatchState == MATCHSTATE.MATCH_FINISHED ||
                        lSchedule[i].eMatchState == MATCHSTATE.MATCH_SIMULATING ||
                        lSchedule[i].eMatchState == MATCHSTATE.MATCH_PENDING)
                    {
                        // When fAllLeague is true, the check short-circuits and homeUser and
                        // awayUser are not read.
                        if (fAllLeague ||
                            (lSchedule[i].homeUser.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN ||
                            lSchedule[i].awayUser.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN))
                        {
                            return lSchedule[i].nRound;
                        }
                    }
                }
            }
        }
        // Also covers an empty list and an unknown league type.
        return 0;
    }

    // 자신의 순위를 구한다.
    public int GetRank(Constant.LEAGUE_TYPE _eLeagueType)
    {
        // Champions rank is the position within the user's own four-user group. The other leagues
        // return the stored NEW_RANK, which starts at 0, plus 1.
        if (_eLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)      // 챔피언스 리그의 경우 자신이 속한 그룹에서의 순위를 구한다.
        {
            List<SimpleUserInfo> lChampsUserInfoGroup = new List<SimpleUserInfo>();

            Constant.CHAMPS_USER_GROUP eGroup = Constant.CHAMPS_USER_GROUP.CHAMPS_USER_GROUP_A;
            // The group is the user's list position divided by 4. For example, position 9 gives 9
            // / 4 = 2, the third group. If the user is not found, eGroup stays at group A.
            for (int i = 0; i < m_lChampsUserInfo.Count; i++)
            {
                SimpleUserInfo item = m_lChampsUserInfo[i];
                if (item.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN)
                    eGroup = (Constant.CHAMPS_USER_GROUP)(i / 4);
            }

            // Copies the group's four entries. For example, group 2 takes positions 8 to 11. The
            // list needs at least (group + 1) × 4 users.
            for (int i = 0; i < 4; i++)
            {
                lChampsUserInfoGroup.Add(m_lChampsUserInfo[i + ((int)eGroup * 4)]);
            }

            // Sorted by group rank, best first, so rank = index + 1.
            lChampsUserInfoGroup.Sort(SimpleUserInfo.SortByPtsByChamps);

            for (int i = 0; i < lChampsUserInfoGroup.Count; i++)
            {
                SimpleUserInfo item = lChampsUserInfoGroup[i];
                if (item.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN)
                    return i + 1;
            }
        }
        else                                                                // 챔피언스 리그를 제외한 나머지 리그.
        {
            // NEW_RANK is the position in the rank table DecodeFrom read. For example, table
            // position 0 returns rank 1.
            SimpleUserInfo user = GetMySimpleUserInfo(_eLeagueType);
            return user.GetData(_eLeagueType, SimpleUserInfo.E_DATA_TYPE.NEW_RANK) + 1;

        }
        // Reached only on the champions path, when the current user is not in the sorted group.
        return 1;
    }

    /// <summary>
    /// Looks up the user whose CSN equals the current user's CSN.
    /// </summary>
    public SimpleUserInfo GetMySimpleUserInfo(Constant.LEAGUE_TYPE _eLeagueType)
    {
        return GetSimpleUserInfo(_eLeagueType, Singleton<UserManager>.UniqueInstance.UserInfo.CSN);
    }

    /// <summary>
    /// Returns the first user in that league's list with the given CSN, or null if none matches or
    /// the type is unknown.
    /// </summary>
    public SimpleUserInfo GetSimpleUserInfo(Constant.LEAGUE_TYPE _eLeagueType, int _nCSN)
    {
        List<SimpleUserInfo> lSimpleUserInfo = null;

        if (_eLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
        {
            lSimpleUserInfo = m_lNormalUserInfo;
        }
        else if (_eLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
        {
            lSimpleUserInfo = m_lCupUserInfo;
        }
        else if (_eLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
        {
            lSimpleUserInfo = m_lChampsUserInfo;
        }

        if (lSimpleUserInfo != null)
        {
            return lSimpleUserInfo.Find((item) =>
            {
                return (item.nCSN == _nCSN);
            });
        }

        return null;
    }
    /// <summary>
    /// Returns the first match in list order for the given round that the current user plays in, or
    /// null. Unlike GetLastRound, it reads homeUser and awayUser for every match in the round.
    /// </summary>
    public SingleLeague GetSingleLeague(Constant.LEAGUE_TYPE _eLeagueType, int _nRound)
    {
        List<SingleLeague> lSchedule = null;

        if (_eLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
            lSchedule = m_lLeagueNormal;
        else if (_eLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
            lSchedule = m_lLeagueCup;
        else if (_eLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
            lSchedule = m_lLeagueChamps;

        if (lSchedule != null)
        {
            for (int j = 0; j < lSchedule.Count; j++)
            {
                if (lSchedule[j].nRound == _nRound)
                {
                    if (lSchedule[j].homeUser.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN ||
                        lSchedule[j].awayUser.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN)
                    {
                        return lSchedule[j];
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Reads type, ID and delta, then decodes the body for that type only; the other leagues' lists
    /// keep their earlier contents. Each branch reads users, a fixed number of start times, two
    /// per-slot values, the matches and the rank tables. It then links users to matches and
    /// refreshes per-user results. An unknown type reads nothing further but still sets fInit.
    /// </summary>
    public void DecodeFrom(NetworkModule.InPacket iPacket)
    {
        nLeagueType = iPacket.Decode2();
        nLeagueID = iPacket.Decode4();                // _nID
        nDeltaMin = iPacket.Decode2();                // m_nDeltaTimeMin

        if (nLeagueType == (int)Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
        {
            m_lNormalUserInfo.Clear();
            // A one-byte user count, so at most 255 users.
            byte nLength = iPacket.Decode1();
            for (int i = 0; i < nLength; ++i)
            {
                SimpleUserInfo user = new SimpleUserInfo();
                user.DecodeFromUser(iPacket);

                m_lNormalUserInfo.Add(user);
            }

            m_lLeagueNormalTime.Clear();
            // Reads 30 start times; list position i holds the i-th time read, which lines up with
            // nRound as an index.
            for (int i = 1; i <= 30; ++i)       // 매치 스케줄
            {
                DateTime stTime = iPacket.DecodeDateTime(true);
                m_lLeagueNormalTime.Add(stTime);
            }

            // The normal league uses only nMinPerSlot, but both values are read to keep the read
            // position right for the match count.
            uint nMinPerSlot = iPacket.Decode4();           // 슈퍼리그 m_nMinPerSlot
            uint nDeltaNormalPerSlot = iPacket.Decode4();   // 컵리그 m_nDeltaNormalPerSlot

            // The match count is read as four bytes; its loops run with an int counter.
            long nSize = iPacket.Decode4();

            m_lLeagueNormal.Clear();
            for (int i = 0; i < nSize; ++i)
            {
                SingleLeague singleLeague = new SingleLeague();

                singleLeague.nLeagueID = (uint)this.nLeagueID;                          // 리그id
                singleLeague.nLeagueType = (Constant.LEAGUE_TYPE)this.nLeagueType;      // 리그타입
                singleLeague.nRound = iPacket.Decode1();                                // 몇라운드 인지
                singleLeague.nMatchSlot = iPacket.Decode1();                            // 몇 순서인지 
                singleLeague.nHomeSlot = iPacket.Decode1();                             // 홈 순서
                singleLeague.nAwaySlot = iPacket.Decode1();                             // 어웨이 순서
                singleLeague.eMatchState = (MATCHSTATE)iPacket.Decode1();               // 라이브 매치 상태(라운드 정보)
                singleLeague.nHomeGoal = iPacket.Decode1();                             // 골수
                singleLeague.nHomePKGoal = iPacket.Decode1();                           // 홈 페널티킥 골수
                singleLeague.nAwayGoal = iPacket.Decode1();                             // 어웨이 골 수
                singleLeague.nAwayPKGoal = iPacket.Decode1();                           // 어웨이 페널티킥 골수

                // For example, nRound 2, nMatchSlot 3 and nMinPerSlot 25 give
                // m_lLeagueNormalTime[2] + 75 minutes.
                singleLeague.stMatchTime = m_lLeagueNormalTime[singleLeague.nRound].AddMinutes(singleLeague.nMatchSlot * (int)(nMinPerSlot));

                m_lLeagueNormal.Add(singleLeague);
            }

            // In this table, position i is the rank and the byte is a user index. For example, if
            // the first byte is 7, user 7 gets NEW_RANK 0. Indices out of range are still read but
            // skipped. The table after it fills OLD_RANK the same way.
            nLength = iPacket.Decode1();
            for (int i = 0; i < nLength; i++)
            {
                int nIndex = iPacket.Decode1();
                if (nIndex >= m_lNormalUserInfo.Count)
                    continue;
                m_lNormalUserInfo[nIndex].SetData((Constant.LEAGUE_TYPE)nLeagueType, SimpleUserInfo.E_DATA_TYPE.NEW_RANK, i);
            }

            nLength = iPacket.Decode1();
            for (int i = 0; i < nLength; i++)
            {
                int nIndex = iPacket.Decode1();
                if (nIndex >= m_lNormalUserInfo.Count)
                    continue;
                m_lNormalUserInfo[nIndex].SetData((Constant.LEAGUE_TYPE)nLeagueType, SimpleUserInfo.E_DATA_TYPE.OLD_RANK, i);
            }

            // Links each match to its users by slot index; both slots must be below
            // m_lNormalUserInfo.Count.
            for (int i = 0; i < nSize; ++i)
            {
                int nHomeUserIndex = m_lLeagueNormal[i].nHomeSlot;
                int nAwayUserIndex = m_lLeagueNormal[i].nAwaySlot;

                m_lLeagueNormal[i].homeUser = m_lNormalUserInfo[nHomeUserIndex];
                m_lLeagueNormal[i].awayUser = m_lNormalUserInfo[nAwayUserIndex];
            }

            // Cleared before refilling so that users from an earlier decode do not linger.
            m_lNormalUserInfoByGrade.Clear();

            // Per-user results are refreshed after matches are linked and before Clone is called,
            // so each copy is taken from the refreshed user.
            for (int i = 0; i < m_lNormalUserInfo.Count; i++)
            {
                m_lNormalUserInfo[i].UpdateSimulationResult(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL);
                m_lNormalUserInfo[i].UpdateLastFiveMatch();

                SimpleUserInfo item = m_lNormalUserInfo[i].Clone();
                m_lNormalUserInfoByGrade.Add(item);
            }

            // The sorted copy is separate from m_lNormalUserInfo, which keeps packet order because
            // slots and rank tables index into it.
            m_lNormalUserInfoByGrade.Sort(SimpleUserInfo.SortByPtsByNormal);
        }

        // 컵리그
        else if (nLeagueType == (int)Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
        {
            // The cup body has the same layout as the normal one, with 13 start times and no extra
            // tables.
            byte nLength = iPacket.Decode1();

            m_lCupUserInfo.Clear();
            for (int i = 0; i < nLength; i++)
            {
                SimpleUserInfo user = new SimpleUserInfo();
                user.DecodeFromUser(iPacket);

                m_lCupUserInfo.Add(user);
            }

            m_lLeagueCupTime.Clear();
            for (int i = 1; i <= 13; ++i)       // 매치 스케줄
            {
                DateTime stTime = iPacket.DecodeDateTime(true);
                m_lLeagueCupTime.Add(stTime);
            }

            // The cup league spaces matches by nDeltaNormalPerSlot; nMinPerSlot is read only to
            // keep the read position.
            uint nMinPerSlot = iPacket.Decode4();           //슈퍼리그 20분, 컵리그 5분
            uint nDeltaNormalPerSlot = iPacket.Decode4();   //컵리그 5분
            long nSize = iPacket.Decode4();

            m_lLeagueCup.Clear();
            for (int i = 0; i < nSize; ++i)
            {
                SingleLeague singleLeague = new SingleLeague();

                singleLeague.nLeagueID = (uint)this.nLeagueID;                          // 리그id
                singleLeague.nLeagueType = (Constant.LEAGUE_TYPE)this.nLeagueType;      // 리그타입
                singleLeague.nRound = iPacket.Decode1();                                // 몇라운드 인지
                singleLeague.nMatchSlot = iPacket.Decode1();                            // 몇 순서인지 
                singleLeague.nHomeSlot = iPacket.Decode1();                             // 홈 순서
                singleLeague.nAwaySlot = iPacket.Decode1();                             // 어웨이 순서
                singleLeague.eMatchState = (MATCHSTATE)iPacket.Decode1();               // 라이브 매치 상태(라운드 정보)
                singleLeague.nHomeGoal = iPacket.Decode1();                             // 골수
                singleLeague.nHomePKGoal = iPacket.Decode1();                           // 홈 페널티킥 골수
                singleLeague.nAwayGoal = iPacket.Decode1();                             // 어웨이 골 수
                singleLeague.nAwayPKGoal = iPacket.Decode1();                           // 어웨이 페널티킥 골수

                // For example, nMatchSlot 4 with nDeltaNormalPerSlot 5 gives the round time + 20
                // minutes.
                singleLeague.stMatchTime = m_lLeagueCupTime[singleLeague.nRound].AddMinutes(singleLeague.nMatchSlot * (int)(nDeltaNormalPerSlot));

                m_lLeagueCup.Add(singleLeague);
            }

            int nUserLength = iPacket.Decode1();
            for (int i = 0; i < nUserLength; i++)
            {
                int nIndex = iPacket.Decode1();
                if (nIndex >= m_lCupUserInfo.Count)
                    continue;
                m_lCupUserInfo[nIndex].SetData((Constant.LEAGUE_TYPE)nLeagueType, SimpleUserInfo.E_DATA_TYPE.NEW_RANK, i);
            }

            nUserLength = iPacket.Decode1();
            for (int i = 0; i < nUserLength; i++)
            {
                int nIndex = iPacket.Decode1();
                if (nIndex >= m_lCupUserInfo.Count)
                    continue;
                m_lCupUserInfo[nIndex].SetData((Constant.LEAGUE_TYPE)nLeagueType, SimpleUserInfo.E_DATA_TYPE.OLD_RANK, i);
            }

            // Same slot-index linking as the normal league; slots must be below
            // m_lCupUserInfo.Count.
            for (int i = 0; i < nSize; ++i)
            {
                int nHomeUserIndex = m_lLeagueCup[i].nHomeSlot;
                int nAwayUserIndex = m_lLeagueCup[i].nAwaySlot;

                m_lLeagueCup[i].homeUser = m_lCupUserInfo[nHomeUserIndex];
                m_lLeagueCup[i].awayUser = m_lCupUserInfo[nAwayUserIndex];
            }
            // Unlike the normal league, there is no UpdateLastFiveMatch call and no sorted copy.
            for (int i = 0; i < m_lCupUserInfo.Count; i++)
                m_lCupUserInfo[i].UpdateSimulationResult(Constant.LEAGUE_TYPE.LEAGUETYPE_CUP);
        }

        // 챔피언스 리그
        else if (nLeagueType == (int)Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
        {
            // The champions body matches the cup layout, plus a third table of group ranks after
            // the rank tables.
            byte nLength = iPacket.Decode1();

            m_lChampsUserInfo.Clear();
            for (int i = 0; i < nLength; i++)
            {
                SimpleUserInfo user = new SimpleUserInfo();
                user.DecodeFromUser(iPacket);

                m_lChampsUserInfo.Add(user);
            }

            m_lLeagueChampsTime.Clear();
            for (int i = 1; i <= 13; ++i)       // 매치 스케줄
            {
                DateTime stTime = iPacket.DecodeDateTime(true);
                m_lLeagueChampsTime.Add(stTime);
            }

            uint nMinPerSlot = iPacket.Decode4();               //슈퍼리그25분 컵리그5분 챔피언리그25분
            uint nDeltaNormalPerSlot = iPacket.Decode4();       //컵리그5분 챔피언리그5분
            long nSize = iPacket.Decode4();

            m_lLeagueChamps.Clear();
            for (int i = 0; i < nSize; ++i)
            {
                SingleLeague singleLeague = new SingleLeague();

                singleLeague.nLeagueID = (uint)this.nLeagueID;                          // 리그id
                singleLeague.nLeagueType = (Constant.LEAGUE_TYPE)this.nLeagueType;      // 리그타입
                singleLeague.nRound = iPacket.Decode1();                                // 몇라운드 인지
                singleLeague.nMatchSlot = iPacket.Decode1();                            // 몇 순서인지 
                singleLeague.nHomeSlot = iPacket.Decode1();                             // 홈 순서
                singleLeague.nAwaySlot = iPacket.Decode1();                             // 어웨이 순서
                singleLeague.eMatchState = (MATCHSTATE)iPacket.Decode1();               // 라이브 매치 상태(라운드 정보)
                singleLeague.nHomeGoal = iPacket.Decode1();                             // 골수
                singleLeague.nHomePKGoal = iPacket.Decode1();                           // 홈 페널티킥 골수
                singleLeague.nAwayGoal = iPacket.Decode1();                             // 어웨이 골 수
                singleLeague.nAwayPKGoal = iPacket.Decode1();                           // 어웨이 페널티킥 골수
                
                // Rounds 6 and up use cup-style spacing, slot × nDeltaNormalPerSlot.
                if (singleLeague.nRound >= 6)
                {
                    singleLeague.stMatchTime = m_lLeagueChampsTime[singleLeague.nRound].AddMinutes(singleLeague.nMatchSlot * (int)(nDeltaNormalPerSlot));
                }
                else if (singleLeague.nRound < 6)
                {
                    // Before round 6, slot % 2 picks one of two offsets. For example, with
                    // nMinPerSlot 25, slot 5 gives +25 minutes and slot 6 gives +0.
                    singleLeague.stMatchTime = m_lLeagueChampsTime[singleLeague.nRound].AddMinutes(singleLeague.nMatchSlot % 2 * (int)(nMinPerSlot));
                }

                m_lLeagueChamps.Add(singleLeague);
            }

            int nUserLength = iPacket.Decode1();
            for (int i = 0; i < nUserLength; i++)
            {
                int nIndex = iPacket.Decode1();
                if (nIndex >= m_lChampsUserInfo.Count)
                    continue;
                m_lChampsUserInfo[nIndex].SetData((Constant.LEAGUE_TYPE)nLeagueType, SimpleUserInfo.E_DATA_TYPE.NEW_RANK, i);
            }

            nUserLength = iPacket.Decode1();
            for (int i = 0; i < nUserLength; i++)
            {
                int nIndex = iPacket.Decode1();
                if (nIndex >= m_lChampsUserInfo.Count)
                    continue;
                m_lChampsUserInfo[nIndex].SetData((Constant.LEAGUE_TYPE)nLeagueType, SimpleUserInfo.E_DATA_TYPE.OLD_RANK, i);
            }

            // In the group-rank table, position i is the user index and the byte is the value
            // stored, the reverse of the two rank tables above. GetRank sorts groups with
            // SortByPtsByChamps.
            nUserLength = iPacket.Decode1();
            for (int i = 0; i < nUserLength; i++)
            {
                int nGroupRank = iPacket.Decode1();
                m_lChampsUserInfo[i].SetData((Constant.LEAGUE_TYPE)nLeagueType, SimpleUserInfo.E_DATA_TYPE.GROUP_RANK, nGroupRank);
            }

            // Links champions matches to users by slot index, as in the other leagues.
            for (int i = 0; i < nSize; ++i)
            {
                int nHomeUserIndex = m_lLeagueChamps[i].nHomeSlot;
                int nAwayUserIndex = m_lLeagueChamps[i].nAwaySlot;

                m_lLeagueChamps[i].homeUser = m_lChampsUserInfo[nHomeUserIndex];
                m_lLeagueChamps[i].awayUser = m_lChampsUserInfo[nAwayUserIndex];

            }
            for (int i = 0; i < m_lChampsUserInfo.Count; i++)
            {
                m_lChampsUserInfo[i].UpdateSimulationResult(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS);
            }
        }

        // Set after any branch, including when the type matched no branch.
        fInit = true;
    }
}
