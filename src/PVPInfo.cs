/*
 * Client-side store for a user's league schedule, decoded from server packets. Normal, cup and
 * champions schedules, plus friendly matches, are decoded into the m_lTemp* staging lists. The
 * four-slot aRecvSchedule array records which packet types have arrived. Once all four have
 * arrived, CheckAllScheduleReceive sorts and corrects the staged matches and promotes them into
 * the live lists through CopyTempList. It then works out the current match index and notifies the
 * schedule UI, listeners and notifications. Friendly-match invitations run as a confirm dialog
 * whose OK and Cancel callbacks report the answer back to the server. PVPInfoByLeagueType keeps
 * one league type and merges repeated packets into its lists instead of rebuilding them.
 */
using System;
using System.Collections.Generic;
using NetworkModule;
using UnityEngine;

public class PVPInfo {
    public int nStartTabIndex;

    /// <summary>
    /// Id of the friendly match awaiting the user's answer in the confirm dialog; 0 means none is
    /// pending.
    /// </summary>
    private int m_AddingFriendlyMatchID;

    private bool leagueMaking = false;

    public int nDateIndex;

    /// <summary>
    /// One slot per schedule packet type, indexed by league type; -1 means that type has not
    /// arrived in the current round of packets.
    /// </summary>
    public int[] aRecvSchedule = new int[]
    {
        -1,
        -1,
        -1,
        -1
    };

    /// <summary>
    /// The live lists below are the data the UI reads; they are replaced as a whole only by
    /// CopyTempList.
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

    public List<SingleLeague> m_lAllLeague = new List<SingleLeague>();

    public List<SingleLeague> m_lFriendlyMatch = new List<SingleLeague>();

    /// <summary>
    /// Staging lists filled by the decoders; they become visible only once every schedule type has
    /// arrived.
    /// </summary>
    public List<DateTime> m_lTempLeagueNormalTime = new List<DateTime>();

    public List<SingleLeague> m_lTempLeagueNormal = new List<SingleLeague>();

    public List<SimpleUserInfo> m_lTempNormalUserInfo = new List<SimpleUserInfo>();

    public List<DateTime> m_lTempLeagueCupTime = new List<DateTime>();

    public List<SingleLeague> m_lTempLeagueCup = new List<SingleLeague>();

    public List<SimpleUserInfo> m_lTempCupUserInfo = new List<SimpleUserInfo>();

    public List<DateTime> m_lTempLeagueChampsTime = new List<DateTime>();

    public List<SingleLeague> m_lTempLeagueChamps = new List<SingleLeague>();

    public List<SimpleUserInfo> m_lTempChampsUserInfo = new List<SimpleUserInfo>();

    public List<SingleLeague> m_lTempAllLeague = new List<SingleLeague>();

    public List<SingleLeague> m_lTempFriendlyMatch = new List<SingleLeague>();

    public List<SingleLeague> m_lNowPlayeing = new List<SingleLeague>();

    /// <summary>
    /// Raised after a complete schedule set has been promoted into the live lists.
    /// </summary>
    public static Action onMyLeagueInfoUpdated;

    public bool IsLeagueMaking()
    {
        return this.leagueMaking;
    }

    public void SetLeagueMaking(bool fMaking)
    {
        this.leagueMaking = fMaking;
    }

    public void DecodeFromRefreshFriend(InPacket iPacket)
    {
        // Mode 1 stages matches for the own schedule set, mode 2 rebuilds the local user's
        // friendly list, and mode 3 rebuilds the friendly list of the user currently being viewed.
        int nMode = (int)iPacket.Decode4();
        if (nMode == 1)
        {
            // If the friend slot was already filled in this round, the rest of the packet is left
            // unread and only the completion check runs.
            bool bAlreadyReceived = this.InputScheduleArray((int)Constant.LEAGUE_TYPE.LEAGUETYPE_FRIEND);
            if (bAlreadyReceived)
            {
                this.CheckAllScheduleReceive();
                return;
            }
        }
        else if (nMode == 2)
        {
            // Modes 2 and 3 clear their target list first, so each packet fully replaces the
            // previous friendly matches.
            Singleton<UserManager>.UniqueInstance.FriendLeagueInfo.m_lFriendlyMatch.Clear();
            Singleton<UserManager>.UniqueInstance.FriendLeagueInfo.aFriendSchedule[(int)Constant.LEAGUE_TYPE.LEAGUETYPE_FRIEND] = true;
        }
        else if (nMode == 3)
        {
            Singleton<OtherManager>.UniqueInstance.GetOtherInfo().FriendLeagueInfo.m_lFriendlyMatch.Clear();
            Singleton<OtherManager>.UniqueInstance.GetOtherInfo().FriendLeagueInfo.aFriendSchedule[(int)Constant.LEAGUE_TYPE.LEAGUETYPE_FRIEND] = true;
        }
        int nMatchCount = (int)iPacket.Decode4();
        for (int i = 0; i < nMatchCount; i++)
        {
            SingleLeague singleLeague = new SingleLeague();
            singleLeague.nLeagueID = iPacket.Decode4();
            // Friendly matches carry no round or slot on the wire, so both are set to
            // byte.MaxValue.
            singleLeague.nRound = byte.MaxValue;
            singleLeague.nMatchSlot = byte.MaxValue;
            singleLeague.stMatchTime = iPacket.DecodeDateTime(true);
            singleLeague.eMatchState = (MATCHSTATE)iPacket.Decode1();
            singleLeague.nLeagueType = Constant.LEAGUE_TYPE.LEAGUETYPE_FRIEND;
            singleLeague.homeUser = new SimpleUserInfo();
            singleLeague.homeUser.DecodeFromUser(iPacket);
            singleLeague.awayUser = new SimpleUserInfo();
            singleLeague.awayUser.DecodeFromUser(iPacket);
            // Two 4-byte fields are read and discarded so that the goal fields line up.
            iPacket.Decode4();
            iPacket.Decode4();
            // Goals arrive as 4-byte values and are narrowed to byte.
            singleLeague.nHomeGoal = (byte)iPacket.Decode4();
            singleLeague.nAwayGoal = (byte)iPacket.Decode4();
            singleLeague.nHomePKGoal = (byte)iPacket.Decode4();
            singleLeague.nAwayPKGoal = (byte)iPacket.Decode4();
            // A trailing field is read only to advance the packet position past this record.
            int nUnused = (int)iPacket.Decode4();
            if (nMode == 1)
            {
                // Duplicates are detected by List.Contains, that is, by whatever equality
                // SingleLeague defines, and are logged instead of being added.
                if (!this.m_lTempFriendlyMatch.Contains(singleLeague))
                {
                    this.m_lTempFriendlyMatch.Add(singleLeague);
                    F1Logger.Logger.Log(string.Format("FRIENDLY MATCH LOG ---------TEMPFRIEND----- FRIEND LEAGUEID = {0}, ROUND = {1}", singleLeague.nLeagueID, singleLeague.nRound));
                }
                else
                {
                    F1Logger.Logger.LogWarning(singleLeague.ToString());
                }
                if (!this.m_lTempAllLeague.Contains(singleLeague))
                {
                    this.m_lTempAllLeague.Add(singleLeague);
                    F1Logger.Logger.Log(string.Format("FRIENDLY MATCH LOG -----------TEMPALL------- FRIEND LEAGUEID = {0}, ROUND = {1}", singleLeague.nLeagueID, singleLeague.nRound));
                }
                else
                {
                    F1Logger.Logger.LogWarning(singleLeague.ToString());
                }
            }
            else if (nMode == 2)
            {
                if (!Singleton<UserManager>.UniqueInstance.FriendLeagueInfo.m_lFriendlyMatch.Contains(singleLeague))
                {
                    Singleton<UserManager>.UniqueInstance.FriendLeagueInfo.m_lFriendlyMatch.Add(singleLeague);
                }
            }
            else if (nMode == 3 && !Singleton<OtherManager>.UniqueInstance.GetOtherInfo().FriendLeagueInfo.m_lFriendlyMatch.Contains(singleLeague))
            {
                Singleton<OtherManager>.UniqueInstance.GetOtherInfo().FriendLeagueInfo.m_lFriendlyMatch.Add(singleLeague);
            }
        }
        if (nMode == 1)
        {
            // In mode 1 promotion happens only once all four schedule slots are filled, so a
            // friend packet that arrives first just waits in the staging lists.
            this.CheckAllScheduleReceive();
        }
        else if (nMode == 2)
        {
            Singleton<UserManager>.UniqueInstance.FriendLeagueInfo.CheckFriendRecevePacket();
        }
        else if (nMode == 3)
        {
            Singleton<OtherManager>.UniqueInstance.GetOtherInfo().FriendLeagueInfo.CheckFriendRecevePacket();
        }
    }

    public void DecodeFromFriend(InPacket iPacket)
    {
        // A result of 0 means the request failed, and an error code follows instead of match data.
        byte nResult = iPacket.Decode1();
        if (nResult == 0)
        {
            ErrorCode.E_TYPE eError = (ErrorCode.E_TYPE)iPacket.Decode4();
            Util.AddMessageBox(eError);
        }
        else
        {
            // The id is kept so that the dialog callbacks know which match they are confirming or
            // declining.
            this.m_AddingFriendlyMatchID = (int)iPacket.Decode4();
            DateTime dateTime = iPacket.DecodeDateTime(true);
            string strMatchTime = dateTime.ToString();
            int nStringId = 50050005;
            // The string id is negated before the lookup.
            nStringId = -nStringId;
            string message = string.Format(Singleton<StringTable>.UniqueInstance.GetString(nStringId), strMatchTime);
            Util.AddMessageBox(message, MessageBox.TYPE.OK_CANCEL, new Action(this.OnFriendlyMatchOK), new Action(this.OnFriendlyMatchCancel), null);
        }
    }

    private void OnFriendlyMatchOK()
    {
        // Does nothing when no match is pending, for example after Cancel has reset the id.
        if (this.m_AddingFriendlyMatchID == 0)
        {
            return;
        }
        OutPacket outPacket = new OutPacket(Protocol.ECLIENTINTER.CI_RequestFriendlyMatchConfirm);
        outPacket.Encode4(this.m_AddingFriendlyMatchID);
        // The trailing byte is the answer: 1 accepts here, and 0 declines in
        // OnFriendlyMatchCancel.
        outPacket.Encode1(1);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
        // The invitee's Facebook id comes from the FriendlyMatch scene's controller inside that
        // scene, and from FriendInfoMgr anywhere else.
        if (Application.loadedLevelName == "FriendlyMatch")
        {
            Util.LoadingEffect(0f);
            string friendFacebookId = MoFriendlyMatchUIController.FriendFacebookId;
            if (!string.IsNullOrEmpty(friendFacebookId))
            {
                UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
                string message = string.Format(Singleton<StringTable>.UniqueInstance.GetString(180004), userInfo.StrManagerName);
                MonoSingleton<FacebookController>.UniqueInstance.OnSendFacebookRequest(friendFacebookId, message, delegate(FBResult result)
                {
                });
            }
        }
        else
        {
            UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
            string message = userInfo.StrManagerName + " is to apply for a friendly match";
            FriendInfoMgr friendInfoMgr = FriendInfoMgr.instance;
            if (friendInfoMgr != null)
            {
                MonoSingleton<FacebookController>.UniqueInstance.OnSendFacebookRequest(friendInfoMgr.sFacebookID, message, delegate(FBResult result)
                {
                });
                // Clearing the stored id keeps a later request from being sent to the same friend
                // again.
                friendInfoMgr.sFacebookID = null;
            }
        }
    }

    private void OnFriendlyMatchCancel()
    {
        OutPacket outPacket = new OutPacket(Protocol.ECLIENTINTER.CI_RequestFriendlyMatchConfirm);
        outPacket.Encode4(this.m_AddingFriendlyMatchID);
        outPacket.Encode1(0);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
        // Resetting the id makes a later OnFriendlyMatchOK a no-op until a new invitation arrives.
        this.m_AddingFriendlyMatchID = 0;
    }

    /// <summary>
    /// Two times count as the same slot when they agree from year down to second; fractions of a
    /// second are ignored.
    /// </summary>
    private bool IsDuplicateSchedule(List<SingleLeague> _list, DateTime _leagueTime)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            DateTime stMatchTime = _list[i].stMatchTime;
            if (stMatchTime.Year == _leagueTime.Year && stMatchTime.Month == _leagueTime.Month && stMatchTime.Day == _leagueTime.Day && stMatchTime.Hour == _leagueTime.Hour && stMatchTime.Minute == _leagueTime.Minute)
            {
                if (stMatchTime.Second == _leagueTime.Second)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Sets nDateIndex to the first match in the live list that is not finished; an empty list
    /// gives 0.
    /// </summary>
    public void CalculateTodayIndexForAllLeague()
    {
        if (this.m_lAllLeague.Count == 0)
        {
            this.nDateIndex = 0;
            return;
        }
        for (int i = 0; i < this.m_lAllLeague.Count; i++)
        {
            if (this.m_lAllLeague[i].eMatchState != MATCHSTATE.MATCH_FINISHED)
            {
                this.nDateIndex = i;
                break;
            }
        }
        if (this.nDateIndex == 0 && this.m_lAllLeague.Count != 0)
        {
            if (ServerTimer.Now.Day >= 29)
            {
                this.nDateIndex = 0;
            }
        }
    }

    public void ClearList()
    {
        this.m_lLeagueNormalTime.Clear();
        this.m_lLeagueNormal.Clear();
        this.m_lNormalUserInfo.Clear();
        this.m_lLeagueCupTime.Clear();
        this.m_lLeagueCup.Clear();
        this.m_lCupUserInfo.Clear();
        this.m_lLeagueChampsTime.Clear();
        this.m_lLeagueChamps.Clear();
        this.m_lChampsUserInfo.Clear();
        this.m_lAllLeague.Clear();
        this.nDateIndex = 0;
    }

    /// <summary>
    /// Replaces every live list with its staged counterpart and then empties the staging lists, so
    /// staged data is shown exactly once. Unlike ClearList, it also replaces m_lFriendlyMatch.
    /// </summary>
    public void CopyTempList()
    {
        this.m_lLeagueNormalTime.Clear();
        this.m_lLeagueNormal.Clear();
        this.m_lNormalUserInfo.Clear();
        this.m_lLeagueCupTime.Clear();
        this.m_lLeagueCup.Clear();
        this.m_lCupUserInfo.Clear();
        this.m_lLeagueChampsTime.Clear();
        this.m_lLeagueChamps.Clear();
        this.m_lChampsUserInfo.Clear();
        this.m_lFriendlyMatch.Clear();
        this.m_lAllLeague.Clear();
        // The index is reset because it points into m_lAllLeague, which has just been replaced;
        // CalculateTodayIndexForAllLeague sets it again.
        this.nDateIndex = 0;
        this.m_lLeagueNormalTime.AddRange(this.m_lTempLeagueNormalTime);
        this.m_lLeagueNormal.AddRange(this.m_lTempLeagueNormal);
        this.m_lNormalUserInfo.AddRange(this.m_lTempNormalUserInfo);
        this.m_lLeagueCupTime.AddRange(this.m_lTempLeagueCupTime);
        this.m_lLeagueCup.AddRange(this.m_lTempLeagueCup);
        this.m_lCupUserInfo.AddRange(this.m_lTempCupUserInfo);
        this.m_lLeagueChampsTime.AddRange(this.m_lTempLeagueChampsTime);
        this.m_lLeagueChamps.AddRange(this.m_lTempLeagueChamps);
        this.m_lChampsUserInfo.AddRange(this.m_lTempChampsUserInfo);
        this.m_lAllLeague.AddRange(this.m_lTempAllLeague);
        this.m_lFriendlyMatch.AddRange(this.m_lTempFriendlyMatch);
        this.m_lTempLeagueNormalTime.Clear();
        this.m_lTempLeagueNormal.Clear();
        this.m_lTempNormalUserInfo.Clear();
        this.m_lTempLeagueCupTime.Clear();
        this.m_lTempLeagueCup.Clear();
        this.m_lTempCupUserInfo.Clear();
        this.m_lTempLeagueChampsTime.Clear();
        this.m_lTempLeagueChamps.Clear();
        this.m_lTempChampsUserInfo.Clear();
        this.m_lTempAllLeague.Clear();
        this.m_lTempFriendlyMatch.Clear();
    }

    public Constant.LEAGUE_TYPE GetNextMatchLeagueType()
    {
        // An index past the end, including any index into an empty list, falls back to the normal
        // league type.
        if (this.nDateIndex >= this.m_lAllLeague.Count)
        {
            return Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL;
        }
        if (this.m_lAllLeague.Count > 0)
        {
            return this.m_lAllLeague[this.nDateIndex].nLeagueType;
        }
        return Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL;
    }

    /// <summary>
    /// Walks m_lAllLeague in order and returns the first match that is in progress or still ahead.
    /// In progress means from its start until 300 + deltaSecond seconds later. For example, with
    /// deltaSecond 0 a match at 10:00 is returned at 10:04 but skipped at 10:06. Returns null when
    /// every match is further in the past than that.
    /// </summary>
    public SingleLeague GetNextMatch(float deltaSecond = 0f)
    {
        for (int i = 0; i < this.m_lAllLeague.Count; i++)
        {
            SingleLeague singleLeague = this.m_lAllLeague[i];
            DateTime now = ServerTimer.Now;
            DateTime stMatchTime = singleLeague.stMatchTime;
            if (stMatchTime <= now && now <= stMatchTime.AddSeconds((double)(300f + deltaSecond)))
            {
                return this.m_lAllLeague[i];
            }
            else if (now <= stMatchTime)
            {
                return this.m_lAllLeague[i];
            }
        }
        return null;
    }

    public void DecodeFrom(InPacket iPacket)
    {
        // The leading field is read only to advance the packet position.
        int nUnused = (int)iPacket.Decode4();
        Constant.LEAGUE_TYPE leagueType = (Constant.LEAGUE_TYPE)iPacket.Decode2();
        uint nLeagueID = iPacket.Decode4();
        // The league id is stored on the user only if no id has been recorded yet for this type.
        if (Singleton<UserManager>.UniqueInstance.UserInfo.nLeagueID[(int)leagueType] == 0L)
        {
            Singleton<UserManager>.UniqueInstance.UserInfo.nLeagueID[(int)leagueType] = (long)((ulong)nLeagueID);
        }
        // A 2-byte field is skipped before the schedule body.
        iPacket.Decode2();
        if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
        {
            // SetLeagueTypeList first removes this type's old entries from the staged all-league
            // list, and the fresh ones are appended right after, so a repeated packet replaces
            // entries instead of duplicating them.
            this.SetLeagueTypeList(this.m_lTempLeagueNormal, this.m_lTempLeagueNormalTime, this.m_lTempNormalUserInfo, this.m_lTempAllLeague, iPacket, leagueType, nLeagueID);
            this.m_lTempAllLeague.AddRange(this.m_lTempLeagueNormal);
        }
        else if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
        {
            this.SetLeagueTypeList(this.m_lTempLeagueCup, this.m_lTempLeagueCupTime, this.m_lTempCupUserInfo, this.m_lTempAllLeague, iPacket, leagueType, nLeagueID);
            this.m_lTempAllLeague.AddRange(this.m_lTempLeagueCup);
        }
        else if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
        {
            this.SetLeagueTypeList(this.m_lTempLeagueChamps, this.m_lTempLeagueChampsTime, this.m_lTempChampsUserInfo, this.m_lTempAllLeague, iPacket, leagueType, nLeagueID);
            this.m_lTempAllLeague.AddRange(this.m_lTempLeagueChamps);
        }
        else
        {
            // For an unknown type the rest of the packet is not read.
            Debug.LogWarning(string.Format("[PVPInfo::DecodeFrom] eLeagueType[{0}] is wrong! ", leagueType));
        }
    }

    /// <summary>
    /// Marks the slot for this type as received and returns whether it had already been marked. The
    /// first call returns false, and later calls return true until ResetScheduleArray runs.
    /// </summary>
    public bool InputScheduleArray(int _nType)
    {
        if (this.aRecvSchedule[_nType] == -1)
        {
            this.aRecvSchedule[_nType] = _nType;
            return false;
        }
        return true;
    }

    /// <summary>
    /// True only when all four slots have been marked.
    /// </summary>
    public bool CheckScheduleArray()
    {
        foreach (int nRecvType in this.aRecvSchedule)
        {
            if (nRecvType == -1)
            {
                return false;
            }
        }
        return true;
    }

    public void ResetScheduleArray()
    {
        for (int i = 0; i < this.aRecvSchedule.Length; i++)
        {
            this.aRecvSchedule[i] = -1;
        }
    }

    /// <summary>
    /// Reads the local user's live schedule through UserManager rather than this instance. For each
    /// non-friendly match more than 300 seconds away, it schedules a notification for 300 seconds
    /// before kickoff. A match 1200 seconds away gets a notification in 900 seconds, while a match
    /// 200 seconds away gets none.
    /// </summary>
    public void UpdateNotifications()
    {
        int nNoticeSeconds = 300;
        List<SingleLeague> allLeague = Singleton<UserManager>.UniqueInstance.PvpInfo.m_lAllLeague;
        for (int i = 0; i < allLeague.Count; i++)
        {
            if (allLeague[i].nLeagueType != Constant.LEAGUE_TYPE.LEAGUETYPE_FRIEND)
            {
                DateTime now = DateTime.Now;
                // Remaining time is measured against the device clock (DateTime.Now), not
                // ServerTimer.
                long nRemainTicks = allLeague[i].stMatchTime.Ticks - now.Ticks;
                if (nRemainTicks >= 0L)
                {
                    TimeSpan timeSpan = new TimeSpan(nRemainTicks);
                    if (timeSpan.TotalSeconds > nNoticeSeconds)
                    {
                        string message = string.Format(Singleton<StringTable>.UniqueInstance.GetString(10013), Util.GetLeagueName(allLeague[i].nLeagueType), 5);
                        FFNotificationController.UniqueInstance.AddNotification((int)timeSpan.TotalSeconds - nNoticeSeconds, message, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The order matters. States are corrected on the sorted staged list before promotion, and the
    /// index is computed on the promoted list before the UI and listeners read it. The slots are
    /// reset last so that the next set of packets starts a new round.
    /// </summary>
    public void CheckAllScheduleReceive()
    {
        if (this.CheckScheduleArray())
        {
            this.m_lTempAllLeague.Sort();
            this.CheckCorrectScheduleState(this.m_lTempAllLeague);
            this.CopyTempList();
            this.CalculateTodayIndexForAllLeague();
            MoMainScheduleController moMainScheduleController = UnityEngine.Object.FindObjectOfType(typeof(MoMainScheduleController)) as MoMainScheduleController;
            if (moMainScheduleController != null)
            {
                moMainScheduleController.InitScheduleUI();
            }
            if (PVPInfo.onMyLeagueInfoUpdated != null)
            {
                PVPInfo.onMyLeagueInfoUpdated();
            }
            Singleton<UserManager>.UniqueInstance.UpdateNotifications();
            this.ResetScheduleArray();
        }
    }

    /// <summary>
    /// Adjusts each match's state against the server clock, using a 5-minute window after kickoff.
    /// A match at 10:00 seen at 10:03 becomes SIMULATING unless it is WAITING. One still SIMULATING
    /// at 10:06 goes back to WAITING, and any match that has not started is forced to WAITING. A
    /// finished match after its window keeps its state.
    /// </summary>
    public void CheckCorrectScheduleState(List<SingleLeague> lAllLeague)
    {
        for (int i = 0; i < lAllLeague.Count; i++)
        {
            DateTime stMatchTime = lAllLeague[i].stMatchTime;
            DateTime stWindowEnd = stMatchTime.AddMinutes(5.0);
            DateTime now = ServerTimer.Now;
            if (stMatchTime <= now && stWindowEnd >= now && lAllLeague[i].eMatchState != MATCHSTATE.MATCH_WAITING)
            {
                lAllLeague[i].eMatchState = MATCHSTATE.MATCH_SIMULATING;
            }
            else if (stWindowEnd < now && lAllLeague[i].eMatchState == MATCHSTATE.MATCH_SIMULATING)
            {
                lAllLeague[i].eMatchState = MATCHSTATE.MATCH_WAITING;
            }
            else if (stMatchTime > now && lAllLeague[i].eMatchState != MATCHSTATE.MATCH_WAITING)
            {
                lAllLeague[i].eMatchState = MATCHSTATE.MATCH_WAITING;
            }
        }
    }

    public void ClearTypeLeague(List<SingleLeague> leagueList, Constant.LEAGUE_TYPE leagueType)
    {
        for (int i = 0; i < leagueList.Count; i++)
        {
            if (leagueList[i].nLeagueType == leagueType)
            {
                // Stepping the index back keeps the element that moves into position i from being
                // skipped.
                leagueList.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Rebuilds one league type's user, date and match lists from the packet. Normal leagues read
    /// 30 round dates and cup and champions leagues read 13; any other type reads none. Each match
    /// time is its round's date plus slot × interval minutes. For example, round 2 at 20:00 with
    /// slot 3 and a 10-minute interval gives 20:30. Champions rounds below 6 use the normal
    /// interval and only slot parity, so slot 3 adds one interval.
    /// </summary>
    public void SetLeagueTypeList(List<SingleLeague> lLeagueInfo, List<DateTime> lMatchtime, List<SimpleUserInfo> lUserInfo, List<SingleLeague> lAllLeague, InPacket iPacket, Constant.LEAGUE_TYPE leagueType, uint nLeagueID)
    {
        int nDateCount = 0;
        if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
        {
            nDateCount = 30;
        }
        else if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
        {
            nDateCount = 13;
        }
        else if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
        {
            nDateCount = 13;
        }
        if (lAllLeague != null)
        {
            for (int i = 0; i < lAllLeague.Count; i++)
            {
                if (lAllLeague[i].nLeagueType == leagueType)
                {
                    lAllLeague.RemoveAt(i);
                    i--;
                }
            }
        }
        lUserInfo.Clear();
        lLeagueInfo.Clear();
        lMatchtime.Clear();
        // The user count is a single byte, so at most 255 users are read.
        byte nUserCount = iPacket.Decode1();
        for (int j = 0; j < nUserCount; j++)
        {
            SimpleUserInfo simpleUserInfo = new SimpleUserInfo();
            simpleUserInfo.DecodeFromUser(iPacket);
            if (!lUserInfo.Contains(simpleUserInfo))
            {
                lUserInfo.Add(simpleUserInfo);
            }
        }
        for (int k = 1; k <= nDateCount; k++)
        {
            DateTime dateTime = iPacket.DecodeDateTime(true);
            if (!lMatchtime.Contains(dateTime))
            {
                lMatchtime.Add(dateTime);
            }
        }
        // Both intervals are always present in the packet, whichever league type is being decoded.
        uint nNormalInterval = iPacket.Decode4();
        uint nCupInterval = iPacket.Decode4();
        uint nMatchCount = iPacket.Decode4();
        for (ulong nMatch = 0UL; nMatch < nMatchCount; nMatch += 1UL)
        {
            SingleLeague singleLeague = new SingleLeague();
            singleLeague.nLeagueID = nLeagueID;
            singleLeague.nLeagueType = leagueType;
            singleLeague.DecodeFrom(iPacket);
            if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
            {
                // nRound indexes lMatchtime directly, so the round dates must have been read in
                // round order.
                singleLeague.stMatchTime = lMatchtime[singleLeague.nRound].AddMinutes(singleLeague.nMatchSlot * nNormalInterval);
            }
            else if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
            {
                singleLeague.stMatchTime = lMatchtime[singleLeague.nRound].AddMinutes(singleLeague.nMatchSlot * nCupInterval);
            }
            else if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
            {
                if (singleLeague.nRound >= 6)
                {
                    singleLeague.stMatchTime = lMatchtime[singleLeague.nRound].AddMinutes(singleLeague.nMatchSlot * nCupInterval);
                }
                else
                {
                    singleLeague.stMatchTime = lMatchtime[singleLeague.nRound].AddMinutes(singleLeague.nMatchSlot % 2 * nNormalInterval);
                }
            }
            if (!lLeagueInfo.Contains(singleLeague))
            {
                lLeagueInfo.Add(singleLeague);
            }
        }
        // Home and away slots index into lUserInfo in packet order. When both slots are equal,
        // both users are set to null.
        for (int l = 0; l < lLeagueInfo.Count; l++)
        {
            if (lLeagueInfo[l] != null)
            {
                int nHomeSlot = lLeagueInfo[l].nHomeSlot;
                int nAwaySlot = lLeagueInfo[l].nAwaySlot;
                if (nHomeSlot == nAwaySlot)
                {
                    lLeagueInfo[l].homeUser = null;
                    lLeagueInfo[l].awayUser = null;
                }
                else
                {
                    lLeagueInfo[l].homeUser = lUserInfo[nHomeSlot];
                    lLeagueInfo[l].awayUser = lUserInfo[nAwaySlot];
                }
            }
        }
    }

    /// <summary>
    /// Sends a league-info request with no payload; the reply arrives through the decoders above.
    /// </summary>
    public void UpdatePvPSchedule(int nParam)
    {
        OutPacket outPacket = new OutPacket(Protocol.ECLIENTINTER.CI_LeagueInfo);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
    }

    public bool CanRequestFriendlyMatch()
    {
        // A user with no friends can never request a match.
        if (Singleton<UserManager>.UniqueInstance.Friends.Count == 0)
        {
            return false;
        }
        int nTodayCount = 0;
        for (int i = 0; i < this.m_lFriendlyMatch.Count; i++)
        {
            SingleLeague singleLeague = this.m_lFriendlyMatch[i];
            // Counts friendly matches hosted by this user (home CSN equals own CSN) whose day of
            // the month equals the server's current day; month and year are not compared.
            if (singleLeague.stMatchTime.Day == ServerTimer.Now.Day && singleLeague.homeUser.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN)
            {
                nTodayCount++;
            }
        }
        // Allowed while that count is below the daily limit from TFSettingManager.
        return nTodayCount < Singleton<TFSettingManager>.UniqueInstance.GetFriendlyMatchCountPerDay();
    }

    /// <summary>
    /// Returns false for an empty schedule, and also when any match whose 5-minute window has
    /// passed is not yet FINISHED. Otherwise it marks the beginner schedule check as done and
    /// clears the sleep-user flag before returning true, so calling it can change user state.
    /// </summary>
    public bool IsAllLoadMatchResult()
    {
        if (this.m_lAllLeague.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < this.m_lAllLeague.Count; i++)
        {
            SingleLeague singleLeague = this.m_lAllLeague[i];
            DateTime now = ServerTimer.Now;
            DateTime stMatchTime = singleLeague.stMatchTime;
            stMatchTime = stMatchTime.AddMinutes(5.0);
            if (stMatchTime < now)
            {
                if (singleLeague.eMatchState != MATCHSTATE.MATCH_FINISHED)
                {
                    return false;
                }
            }
        }
        Singleton<UserManager>.UniqueInstance.UserInfo.fBeginnerScheduleCheck = true;
        Singleton<UserManager>.UniqueInstance.UserInfo.IsSleepUser = false;
        return true;
    }

    public void DecodeNowPlayingInfo(InPacket iPacket)
    {
    }
}

/// <summary>
/// Schedule store for one league type that merges successive packets into its lists instead of
/// clearing them. The user is matched on nCSN, the round date on value and the match on nRound.
/// </summary>
public class PVPInfoByLeagueType
{
    public bool fInit;

    /// <summary>
    /// Number of round dates read per packet: 30 for normal, 13 for cup and champions, 0 otherwise.
    /// </summary>
    private int maxScheduleCount;

    public List<DateTime> m_lMatchTime = new List<DateTime>();

    public List<SingleLeague> m_lSingleLeague = new List<SingleLeague>();

    public List<SimpleUserInfo> m_lUserInfo = new List<SimpleUserInfo>();

    public PVPInfoByLeagueType(Constant.LEAGUE_TYPE _eLeagueType)
    {
        if (_eLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
        {
            this.maxScheduleCount = 30;
        }
        else if (_eLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
        {
            this.maxScheduleCount = 13;
        }
        else if (_eLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
        {
            this.maxScheduleCount = 13;
        }
    }

    /// <summary>
    /// Merges one schedule packet and returns true if anything was added or updated, so callers can
    /// skip refreshing when nothing changed. lAllLeague is not used by this method.
    /// </summary>
    public bool SetLeagueTypeList(List<SingleLeague> lAllLeague, NetworkModule.InPacket iPacket, Constant.LEAGUE_TYPE leagueType, uint nLeagueID)
    {
        this.fInit = true;
        bool result = false;
        byte nUserCount = iPacket.Decode1();
        for (int i = 0; i < nUserCount; i++)
        {
            SimpleUserInfo tempUser = new SimpleUserInfo();
            tempUser.DecodeFromUser(iPacket);
            // Known users are updated in place through CopyFrom, which keeps existing references
            // in matches valid; only new users count as a change here.
            SimpleUserInfo simpleUserInfo = this.m_lUserInfo.Find((SimpleUserInfo item) => item.nCSN == tempUser.nCSN);
            if (simpleUserInfo != null)
            {
                simpleUserInfo.CopyFrom(tempUser);
            }
            else
            {
                this.m_lUserInfo.Add(tempUser);
                result = true;
            }
        }
        // New dates are appended, so m_lMatchTime grows in arrival order and is never trimmed.
        for (int j = 1; j <= this.maxScheduleCount; j++)
        {
            DateTime dateTime = iPacket.DecodeDateTime(true);
            if (!this.m_lMatchTime.Contains(dateTime))
            {
                this.m_lMatchTime.Add(dateTime);
                result = true;
            }
        }
        uint nNormalInterval = iPacket.Decode4();
        uint nCupInterval = iPacket.Decode4();
        uint nMatchCount = iPacket.Decode4();
        for (ulong nMatch = 0UL; nMatch < nMatchCount; nMatch += 1UL)
        {
            SingleLeague tempSingleMatch = new SingleLeague();
            tempSingleMatch.nLeagueID = nLeagueID;
            tempSingleMatch.nLeagueType = leagueType;
            tempSingleMatch.DecodeFrom(iPacket);
            if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
            {
                tempSingleMatch.stMatchTime = this.m_lMatchTime[tempSingleMatch.nRound].AddMinutes(tempSingleMatch.nMatchSlot * nNormalInterval);
            }
            else if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
            {
                tempSingleMatch.stMatchTime = this.m_lMatchTime[tempSingleMatch.nRound].AddMinutes(tempSingleMatch.nMatchSlot * nCupInterval);
            }
            else if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
            {
                if (tempSingleMatch.nRound >= 6)
                {
                    tempSingleMatch.stMatchTime = this.m_lMatchTime[tempSingleMatch.nRound].AddMinutes(tempSingleMatch.nMatchSlot * nCupInterval);
                }
                else
                {
                    tempSingleMatch.stMatchTime = this.m_lMatchTime[tempSingleMatch.nRound].AddMinutes(tempSingleMatch.nMatchSlot % 2 * nNormalInterval);
                }
            }
            // Only one entry is kept per round number; a later match with the same round
            // overwrites the earlier one through CopyFrom.
            SingleLeague singleLeague = this.m_lSingleLeague.Find((SingleLeague item) => item.nRound == tempSingleMatch.nRound);
            if (singleLeague != null)
            {
                // tempSingleMatch is freshly created and not yet in the list, so this reference
                // check is always true, and any matched round counts as a change.
                if ((object)singleLeague != tempSingleMatch)
                {
                    singleLeague.CopyFrom(tempSingleMatch);
                    result = true;
                }
            }
            else
            {
                this.m_lSingleLeague.Add(tempSingleMatch);
                result = true;
            }
        }
        // After merging, every entry's home and away users are re-linked from m_lUserInfo by slot
        // index; equal slots clear both users.
        for (int k = 0; k < this.m_lSingleLeague.Count; k++)
        {
            if (this.m_lSingleLeague[k] != null)
            {
                int nHomeSlot = (int)this.m_lSingleLeague[k].nHomeSlot;
                int nAwaySlot = (int)this.m_lSingleLeague[k].nAwaySlot;
                if (nHomeSlot == nAwaySlot)
                {
                    this.m_lSingleLeague[k].homeUser = null;
                    this.m_lSingleLeague[k].awayUser = null;
                }
                else
                {
                    this.m_lSingleLeague[k].homeUser = this.m_lUserInfo[nHomeSlot];
                    this.m_lSingleLeague[k].awayUser = this.m_lUserInfo[nAwaySlot];
                }
            }
        }
        return result;
    }
}
