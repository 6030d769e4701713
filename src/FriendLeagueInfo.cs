/*
 * Gathers a friend's league schedules, which come as separate packets for the normal, cup and
 * champions leagues. DecodeFrom decodes each packet into that league's own lists of times, matches
 * and users. Each packet, whether it carries a schedule or a no-league marker, sets one flag in
 * aFriendSchedule, and the matches are also staged in m_lTempAllLeague. When
 * CheckFriendRecevePacket finds every flag set, it moves the staged matches into m_lAllLeague,
 * fires the one-shot onResponseFriendSchedule callback and clears the flags for the next set.
 * SetLeagueTypeList holds the body decoding that all three league types share.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NetworkModule;

public class FriendLeagueInfo
{
    public uint nCSN;
    public ushort nLeagueType;
    public uint nLeagueID;
    public ushort nDeltaMin;
    /// <summary>
    /// Set to true by CheckFriendRecevePacket once a full set of packets has arrived; nothing in
    /// this class sets it back to false.
    /// </summary>
    public bool bReceiveSchedule;

    /// <summary>
    /// Each league keeps three lists: start times indexed by SingleLeague.nRound, the matches, and
    /// the users that matches point to by slot index.
    /// </summary>
    public List<DateTime> m_lLeagueNormalTime = new List<DateTime>();
    public List<SingleLeague> m_lLeagueNormal = new List<SingleLeague>();
    public List<SimpleUserInfo> m_lNormalUserInfo = new List<SimpleUserInfo>();

    public List<DateTime> m_lLeagueCupTime = new List<DateTime>();
    public List<SingleLeague> m_lLeagueCup = new List<SingleLeague>();
    public List<SimpleUserInfo> m_lCupUserInfo = new List<SimpleUserInfo>();

    public List<DateTime> m_lLeagueChampsTime = new List<DateTime>();
    public List<SingleLeague> m_lLeagueChamps = new List<SingleLeague>();
    public List<SimpleUserInfo> m_lChampsUserInfo = new List<SimpleUserInfo>();

    /// <summary>
    /// m_lAllLeague is the published union of every league's matches; m_lTempAllLeague gathers them
    /// while packets are still arriving, and CheckFriendRecevePacket moves them across.
    /// </summary>
    public List<SingleLeague> m_lAllLeague = new List<SingleLeague>();
    public List<SingleLeague> m_lTempAllLeague = new List<SingleLeague>();

    public List<SingleLeague> m_lFriendlyMatch = new List<SingleLeague>();

    /// <summary>
    /// One received flag per packet kind: DecodeFrom sets index 0 for normal, 1 for cup and 2 for
    /// champions. CheckFriendRecevePacket requires every entry, index 3 included, to be true.
    /// </summary>
    public bool[] aFriendSchedule = new bool[4];

    public FriendLeagueInfo()
    {
    }

    #region 스케줄 받아온 경우 해줄 콜백
    /// <summary>
    /// Static, so it is shared by all instances. CheckFriendRecevePacket calls it once and then
    /// nulls it, so a caller has to register again for each wait.
    /// </summary>
    public static Action onResponseFriendSchedule = null;
    #endregion

    /// <summary>
    /// Reads the league type first. A no-league marker clears that league's three lists, marks it
    /// as received and returns false at once, so it never completes the set. A schedule type
    /// decodes its body and returns true only when this packet completes the set.
    /// </summary>
    public bool DecodeFrom(InPacket iPacket)
    {
        nLeagueType = iPacket.Decode2();
        if (nLeagueType == (int)Constant.LEAGUE_TYPE.LEAGUETYPE_NO_LEAGUE)
        {
            Debug.Log("No NormalLeague Schedule!!");
            m_lLeagueNormalTime.Clear();
            m_lLeagueNormal.Clear();
            m_lNormalUserInfo.Clear();

            aFriendSchedule[0] = true;
            return false;
        }
        else if (nLeagueType == (int)Constant.LEAGUE_TYPE.LEAGUETYPE_NO_CHAMPS)
        {
            Debug.Log("No ChampsLeague Schedule!!");
            m_lLeagueChampsTime.Clear();
            m_lLeagueChamps.Clear();
            m_lChampsUserInfo.Clear();

            aFriendSchedule[2] = true;
            return false;
        }
        else if (nLeagueType == (int)Constant.LEAGUE_TYPE.LEAGUETYPE_NO_CUP)
        {
            Debug.Log("No CupLeague Schedule!!");
            m_lLeagueCupTime.Clear();
            m_lLeagueCup.Clear();
            m_lCupUserInfo.Clear();

            aFriendSchedule[1] = true;
            return false;
        }

        // Only schedule packets carry these two fields after the type, because every marker branch
        // has already returned. SetLeagueTypeList copies nLeagueID and nLeagueType into each
        // match, so they must be read first.
        nLeagueID = iPacket.Decode4();                // _nID
        nDeltaMin = iPacket.Decode2();                // m_nDeltaTimeMin

        {
            if (nLeagueType == (int)Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
            {
                // Cleared first because SetLeagueTypeList only appends to the lists it is given.
                m_lLeagueNormalTime.Clear();
                m_lLeagueNormal.Clear();
                m_lNormalUserInfo.Clear();
                SetLeagueTypeList(m_lLeagueNormal, m_lLeagueNormalTime, m_lNormalUserInfo, iPacket, Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL);
                Debug.Log(m_lLeagueNormal.Count);
                // Only staged here; m_lAllLeague is left unchanged until the whole set is in.
                m_lTempAllLeague.AddRange(m_lLeagueNormal);
                aFriendSchedule[0] = true;
                return CheckFriendRecevePacket();
            }
            else if (nLeagueType == (int)Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
            {
                m_lLeagueCupTime.Clear();
                m_lLeagueCup.Clear();
                m_lCupUserInfo.Clear();
                SetLeagueTypeList(m_lLeagueCup, m_lLeagueCupTime, m_lCupUserInfo, iPacket, Constant.LEAGUE_TYPE.LEAGUETYPE_CUP);
                m_lTempAllLeague.AddRange(m_lLeagueCup);
                aFriendSchedule[1] = true;
                return CheckFriendRecevePacket();
            }
            else if (nLeagueType == (int)Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
            {
                m_lLeagueChampsTime.Clear();
                m_lLeagueChamps.Clear();
                m_lChampsUserInfo.Clear();
                SetLeagueTypeList(m_lLeagueChamps, m_lLeagueChampsTime, m_lChampsUserInfo, iPacket, Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS);
                m_lTempAllLeague.AddRange(m_lLeagueChamps);
                aFriendSchedule[2] = true;
                return CheckFriendRecevePacket();
            }
            else
            {
                // Reached for an unknown type after the ID and delta are already consumed; no flag
                // changes.
                Debug.Log("nLeagueType is wrong!");
                return false;
            }
        }
    }

    /// <summary>
    /// Returns false at the first flag still unset, which leaves m_lTempAllLeague staged for later
    /// packets.
    /// </summary>
    public bool CheckFriendRecevePacket()
    {

        for (int i = 0; i < aFriendSchedule.Length; i++)
        {
            if (false == aFriendSchedule[i])
                return false;
        }

        //받은 담에 담음
        m_lAllLeague.Clear();
        // Publishes the staged matches and then empties the stage, so the next set of packets
        // starts from nothing.
        m_lAllLeague.AddRange(m_lTempAllLeague);
        m_lTempAllLeague.Clear();
        if (null != onResponseFriendSchedule)
        {
            onResponseFriendSchedule();
            // Nulled after the call so that the callback fires only once per registration.
            onResponseFriendSchedule = null;
        }
        bReceiveSchedule = true;
        // All flags go back to false, so the next completion needs a new packet of every kind.
        ResetFriendRecevePacket();
        return true;
    }

    private void ResetFriendRecevePacket()
    {
        for (int i = 0; i < aFriendSchedule.Length; i++)
        {
            aFriendSchedule[i] = false;
        }
    }

    /// <summary>
    /// Decodes one league body in wire order: user count and users, nMatchOrderCnt start times, two
    /// per-slot minute values, match count and matches, then the new-rank and old-rank tables. It
    /// then links each match to its users. It appends to the lists it is given and uses
    /// this.nLeagueID and this.nLeagueType.
    /// </summary>
    public void SetLeagueTypeList(List<SingleLeague> lLeagueInfo, List<DateTime> lMatchtime, List<SimpleUserInfo> lUserInfo, InPacket iPacket, Constant.LEAGUE_TYPE leagueType)
    {
        // Stays 0 for any other type, so no start times are read.
        int nMatchOrderCnt = 0;

        if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)         //슈퍼 리그
            nMatchOrderCnt = 30;
        else if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)         //컵 리그
            nMatchOrderCnt = 13;
        else if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)   //챔피언 리그
            nMatchOrderCnt = 13;

        // A one-byte count, so at most 255 users.
        byte nLength = iPacket.Decode1();
        for (int i = 0; i < nLength; i++)
        {
            SimpleUserInfo user = new SimpleUserInfo();
            user.DecodeFromUser(iPacket);

            lUserInfo.Add(user);
        }

        for (int i = 1; i <= nMatchOrderCnt; i++)       // 매치 스케줄
        {
            // List position equals the order read, starting at 0, so a match's nRound is used
            // directly as the index into lMatchtime.
            DateTime stTime = iPacket.DecodeDateTime(true);
            F1Logger.Logger.Log("[time ] " + stTime);
            lMatchtime.Add(stTime);
        }

        // Both values are always read to keep the read position correct, even though each league
        // uses one of them, or both for champions.
        uint nMinPerSlot = iPacket.Decode4();           //슈퍼리그 25분, 컵리그 5분, 챔피언리그 25분
        uint nDeltaNormalPerSlot = iPacket.Decode4();   //컵리그 5분, 챔피언리그 5분
        long nSize = iPacket.Decode4();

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

            //  슈퍼리그 25분, 컵리그 5분, 챔피언리그 25분
            if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
            {
                // Start time is the round time plus slot × nMinPerSlot. For example, nRound 3,
                // nMatchSlot 2 and nMinPerSlot 25 give lMatchtime[3] + 50 minutes.
                singleLeague.stMatchTime = lMatchtime[singleLeague.nRound].AddMinutes(singleLeague.nMatchSlot * (int)(nMinPerSlot));
            }

            // 컵리그
            else if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
            {
                // Cup spacing uses the second value. For example, slot 4 with nDeltaNormalPerSlot
                // 5 gives the round time + 20 minutes.
                singleLeague.stMatchTime = lMatchtime[singleLeague.nRound].AddMinutes(singleLeague.nMatchSlot * (int)(nDeltaNormalPerSlot));
            }
            // 챔피언리그
            else if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
            {
                // 6~13라운드
                if (singleLeague.nRound >= 6)
                {
                    // From round 6 on, champions matches are spaced like cup matches.
                    singleLeague.stMatchTime = lMatchtime[singleLeague.nRound].AddMinutes(singleLeague.nMatchSlot * (int)(nDeltaNormalPerSlot));
                }
                else if (singleLeague.nRound < 6)
                {
                    // Before round 6, slot % 2 is only 0 or 1, so matches take one of two offsets.
                    // For example, with nMinPerSlot 25, slot 3 gives +25 minutes and slot 4 gives
                    // +0.
                    singleLeague.stMatchTime = lMatchtime[singleLeague.nRound].AddMinutes(singleLeague.nMatchSlot % 2 * (int)(nMinPerSlot));
                }
            }
            // List.Contains compares with SingleLeague's Equals; a match it finds already present
            // is not added again.
            if (!lLeagueInfo.Contains(singleLeague))
                lLeagueInfo.Add(singleLeague);
        }

        // In the rank table, the entry position i is the rank and the byte read is a user index.
        // For example, if the third byte is 5, user 5 gets NEW_RANK 2. Indices out of range are
        // still read but skipped.
        nLength = iPacket.Decode1();
        for (int i = 0; i < nLength; i++)
        {
            int nIndex = iPacket.Decode1();
            if (nIndex >= lUserInfo.Count)
                continue;
            lUserInfo[nIndex].SetData((Constant.LEAGUE_TYPE)nLeagueType, SimpleUserInfo.E_DATA_TYPE.NEW_RANK, i);
        }

        // Same layout as the table above, but it fills OLD_RANK.
        nLength = iPacket.Decode1();
        for (int i = 0; i < nLength; i++)
        {
            int nIndex = iPacket.Decode1();
            if (nIndex >= lUserInfo.Count)
                continue;
            lUserInfo[nIndex].SetData((Constant.LEAGUE_TYPE)nLeagueType, SimpleUserInfo.E_DATA_TYPE.OLD_RANK, i);
        }

        // Links matches to users by slot index; slots must be below lUserInfo.Count.
        for (int i = 0; i < lLeagueInfo.Count; i++)
        {
            if (lLeagueInfo[i] != null)
            {
                int nHomeUserIndex = lLeagueInfo[i].nHomeSlot;
                int nAwayUserIndex = lLeagueInfo[i].nAwaySlot;
                // When home and away slots are equal, both users stay null instead of pointing at
                // the same user.
                if (nHomeUserIndex == nAwayUserIndex)
                {
                    lLeagueInfo[i].homeUser = null;
                    lLeagueInfo[i].awayUser = null;
                }
                else
                {
                    lLeagueInfo[i].homeUser = lUserInfo[nHomeUserIndex];
                    lLeagueInfo[i].awayUser = lUserInfo[nAwayUserIndex];
                }
            }
        }
    }
}
