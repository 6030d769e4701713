/*
 * Describes one sponsor offer from static data: its type, contract length, unlock requirements and
 * rewards. The unlock checks read the current user, team, last-season ranking and event state
 * through singletons, so their results change as the player progresses. CompareTo uses those
 * checks to list unlocked offers first, then orders them by nSort. The reward helpers derive
 * display text and totals from the reward fields, and cash takes precedence over points.
 */
using System.Collections.Generic;

public class FinanceSponsorInfo : System.IComparable<FinanceSponsorInfo>
{
    /// <summary>
    /// Values serve as array indexes in GetStampImageName and as the thousands digit of nSponsorId
    /// in SetFinanceType; NUM bounds loops over the real types.
    /// </summary>
    public enum E_TYPE
    {
        NONE = 0,
        TV_RIGHT,
        MAIN_SPONSOR,
        EQUIPMENT_SPONSOR,

        NUM,
    }

    /// <summary>
    /// IsUnlock() walks every value below NUM in order, so a new condition needs its own branch in
    /// IsUnlock(UNLOCK_TYPE), or it passes by default.
    /// </summary>
    public enum UNLOCK_TYPE
    {
        MANAGER_LEVEL,
        PAST_RANKING,
        LEAGUE_LEVEL,
        TEAM_SCORE,
        TOP_PLAYER_SCORE,
        FACILITY,
        EVENT,

        NUM,
    }

    public int nSponsorId;
    public int nSort;
    public E_TYPE eFinanceType;
    public int nNameStringId;
    public int nDurationDays;       // 계약일
    public int nDifficulty;         // 면이도

    public int nUnlockManagerLevel;                         // 해금되는 감독 레벨
    public Constant.LEAGUE_TYPE eUnlockPastLeagueType;      // 해금되는 과거 리그 타입
    public int nUnlockPastRanking;                          // 해금되는 과거 리그 순위
    public int nUnlockLeagueLevel;                          // 해금되는 리그 레벨
    public int nUnlockTeamScore;                            // 해금되는 팀 전력
    public int nUnlockTopPlayerScore;                       // 해금되는 톱 플레이어 평균 전력
    public int nUnlockFacility;                             // 해금되는 시설
    public bool fUnlockEvent;                               // 이벤트로 해금

    public int nDayQuestCount;                  // 퀘스트 횟수      - 계약 기간동안 매일 체크하는 출석 횟수
    public int nRewardDayQuestCash;             // 퀘스트 보상 캐쉬 수 - 총 캐쉬 보상 개수 /
    public int nRewardPoint;                    // 감독 포인트 보상 수
    public int nRewardCash;                     // 감독 캐쉬 보상 수
    public int nRewardItemId;                   // 감독 아이템 보상 아이디
    public int nRewardItemCount;                // 감독 아이템 보상 수


    public List<int> aSpecialJerseyItemId = new List<int>();        // 스폰서 계약 시 해금된 유니폼들
    public List<int> aSpecialEmblemItemId = new List<int>();        // 스폰서 계약 시 해금된 엠블럼들

    public FinanceSponsorInfo()
    {
        nSponsorId = 0;
        nSort = 0;
        eFinanceType = E_TYPE.NONE;
        nNameStringId = 0;
        nDurationDays = 0;
        nDifficulty = 0;
        nUnlockManagerLevel = 0;
        // LEAGUETYPE_CNT marks "no past league requirement" for every unlock method below.
        eUnlockPastLeagueType = Constant.LEAGUE_TYPE.LEAGUETYPE_CNT;
        nUnlockPastRanking = 0;
        nUnlockLeagueLevel = 0;
        nUnlockTeamScore = 0;
        nUnlockTopPlayerScore = 0;
        nUnlockFacility = 0;
        fUnlockEvent = false;
        nDayQuestCount = 0;
        nRewardDayQuestCash = 0;
        nRewardPoint = 0;
        nRewardCash = 0;
        nRewardItemId = 0;
        nRewardItemCount = 0;
    }

    public string sName { get { return Singleton<StringTable>.UniqueInstance.GetString(nNameStringId); } }

    public void SetFinanceType()
    {
        // The type is the sponsor id divided by 1000 with integer truncation. For example, id 2005
        // gives 2, MAIN_SPONSOR, and any id below 1000 gives NONE.
        eFinanceType = (E_TYPE)(nSponsorId / 1000);
    }

    public string GetDuraion()
    {
        int nStringId = 140029;
        return string.Format(Singleton<StringTable>.UniqueInstance.GetString(nStringId), nDurationDays);
    }

    public string GetSponsorLogoName()
    {
        return string.Format("sponsor_{0}", nSponsorId);
    }

    public string GetStampImageName()
    {
        // The array is indexed by eFinanceType and covers only NONE through EQUIPMENT_SPONSOR;
        // NONE maps to an empty name.
        string[] cStampName = { string.Empty, "stamp_tvrights", "stamp_mainsponsor", "stamp_equipmentsponsor" };
        return cStampName[(int)eFinanceType];
    }

    /// <summary>
    /// Uses the same branch order as GetUnlockConditionString. The event flag is not counted, and a
    /// past ranking of 1 or less does not count as a condition.
    /// </summary>
    public bool ExistUnlockCondition()
    {
        if (nUnlockManagerLevel > 0)
        {
            return true;
        }
        if (eUnlockPastLeagueType != Constant.LEAGUE_TYPE.LEAGUETYPE_CNT && nUnlockPastRanking > 1)
        {
            return true;
        }
        if (nUnlockLeagueLevel > 0)
        {
            return true;
        }
        if (nUnlockTeamScore > 0)
        {
            return true;
        }
        if (nUnlockTopPlayerScore > 0)
        {
            return true;
        }
        if (nUnlockFacility > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns text for the first condition that is set, in the same priority as
    /// ExistUnlockCondition. For example, with both manager level 10 and team score 500 set, only
    /// the manager-level text appears.
    /// </summary>
    public string GetUnlockConditionString()
    {
        if (nUnlockManagerLevel > 0)
        {
            int nStringId = -101101;
            return string.Format(Singleton<StringTable>.UniqueInstance.GetString(nStringId), nUnlockManagerLevel);
        }
        if (eUnlockPastLeagueType != Constant.LEAGUE_TYPE.LEAGUETYPE_CNT && nUnlockPastRanking > 1)
        {
            int nStringId = 140046;
            return string.Format(Singleton<StringTable>.UniqueInstance.GetString(nStringId), Util.GetLeagueName(eUnlockPastLeagueType), nUnlockPastRanking);
        }
        if (nUnlockLeagueLevel > 0)
        {
            int nStringId = 140047;
            return string.Format("{0} {1}", Singleton<StringTable>.UniqueInstance.GetString(nStringId), nUnlockLeagueLevel);
        }
        if (nUnlockTeamScore > 0)
        {
            int nStringId = -101102;
            return string.Format(Singleton<StringTable>.UniqueInstance.GetString(nStringId), nUnlockTeamScore);
        }
        if (nUnlockTopPlayerScore > 0)
        {
            int nStringId = 140048;
            return string.Format("{0} {1}", Singleton<StringTable>.UniqueInstance.GetString(nStringId), nUnlockTopPlayerScore);
        }
        if (nUnlockFacility > 0)
        {
            // The facility id is looked up among stadium facilities first and then among sub
            // facilities.
            TFFacility facility = Singleton<TFPermanentData>.UniqueInstance.GetFacilityStadiumInfo(nUnlockFacility);
            if (facility == null)
            {
                facility = Singleton<TFPermanentData>.UniqueInstance.GetFacilitySubInfo(nUnlockFacility);
            }

            int nStringId = -101103;
            return string.Format(Singleton<StringTable>.UniqueInstance.GetString(nStringId), Singleton<StringTable>.UniqueInstance.GetString(facility.nNameStringID));
        }
        return string.Empty;
    }

    public bool IsUnlock()
    {
        // Every condition must pass, and the loop stops at the first one that fails.
        for (int i = 0; i < (int)UNLOCK_TYPE.NUM; ++i)
        {
            if (IsUnlock((UNLOCK_TYPE)i) == false) return false;
        }
        return true;
    }

    public bool IsUnlock(UNLOCK_TYPE _unlockType)
    {
        if (_unlockType == UNLOCK_TYPE.MANAGER_LEVEL)
        {
            if (Singleton<UserManager>.UniqueInstance.GetUserInfo().ManagerLevel < nUnlockManagerLevel) return false;
        }
        else if (_unlockType == UNLOCK_TYPE.PAST_RANKING)
        {
            if (eUnlockPastLeagueType != Constant.LEAGUE_TYPE.LEAGUETYPE_CNT)
            {
                // aRank is indexed by league type; -1 means no rank last season, which fails the
                // check.
                int nLastSeasonRank = Singleton<UserManager>.UniqueInstance.leagueRankLastSeason.aRank[(int)eUnlockPastLeagueType];
                // A lower rank number is better: with nUnlockPastRanking 3, ranks 1 to 3 pass and
                // rank 4 fails.
                if (nLastSeasonRank == -1 || nUnlockPastRanking < nLastSeasonRank) return false;
            }
        }
        else if (_unlockType == UNLOCK_TYPE.LEAGUE_LEVEL)
        {
            if (Singleton<UserManager>.UniqueInstance.GetUserInfo().LeagueLevel < nUnlockLeagueLevel) return false;
        }
        else if (_unlockType == UNLOCK_TYPE.TEAM_SCORE)
        {
            if (Singleton<UserManager>.UniqueInstance.TeamInfo.GetTeamScore() < nUnlockTeamScore) return false;
        }
        else if (_unlockType == UNLOCK_TYPE.TOP_PLAYER_SCORE)
        {
            if (Singleton<UserManager>.UniqueInstance.TeamInfo.GetTopPlayerScore() < nUnlockTopPlayerScore) return false;
        }
        else if (_unlockType == UNLOCK_TYPE.FACILITY)
        {
            // A facility id of 0 means there is no facility requirement.
            if (nUnlockFacility > 0 && Singleton<UserManager>.UniqueInstance.TeamInfo.IsConstructFacility(nUnlockFacility) == false) return false;
        }
        else if (_unlockType == UNLOCK_TYPE.EVENT)
        {
            // An event-locked sponsor stays available while its finance event is active, or while
            // it is the sponsor the player currently holds for its type. An inactive event
            // therefore does not lock a running contract.
            if (fUnlockEvent == true && Singleton<TFEventManager>.UniqueInstance.IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene.Finance, nSponsorId) == false && Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsorId(eFinanceType) != nSponsorId)
            {
                return false;
            }
        }
        return true;
    }

    public string GetRewardIconSpriteName()
    {
        if (nRewardCash > 0)
        {
            // Cash decides the icon first, matching the branch order of GetTotalReward.
            return "my menu_c";
        }
        return "my menu_p";
    }

    public int GetTotalReward()
    {
        int nTotal = 0;
        if (nRewardCash > 0)
        {
            nTotal = nRewardCash;

            if (nRewardDayQuestCash > 0 && nDayQuestCount > 0)
            {
                // Day-quest cash is counted once per full block of nDayQuestCount days. For
                // example, 30 days, a count of 7 and 10 cash per block add 10 × (30 / 7) = 40 on
                // top of nRewardCash.
                nTotal += nRewardDayQuestCash * (nDurationDays / nDayQuestCount);
            }
        }
        else
        {
            nTotal = nRewardPoint;
        }
        return nTotal;
    }

    public int GetRewardPerDay()
    {
        // Integer division truncates the result; for example, a total of 100 over 30 days gives 3.
        return GetTotalReward() / nDurationDays;
    }

    public string GetRewardStringWhenYouSign()
    {
        // Describes only one reward kind, checked in the order cash, points, item; counts are
        // formatted with thousands separators.
        if (nRewardCash > 0)
        {
            int nStringId = -101104;
            return string.Format(Singleton<StringTable>.UniqueInstance.GetString(nStringId), nRewardCash.ToString("N0"));
        }
        if (nRewardPoint > 0)
        {
            int nStringId = -101105;
            return string.Format(Singleton<StringTable>.UniqueInstance.GetString(nStringId), nRewardPoint.ToString("N0"));
        }
        if (nRewardItemId > 0)
        {
            ItemInfo item = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nRewardItemId);
            return string.Format("{0} x {1}", Singleton<StringTable>.UniqueInstance.GetString(item.nNameStringId), nRewardItemCount);
        }
        return string.Empty;
    }


    public int CompareTo(FinanceSponsorInfo other)
    {
        // Unlocked offers sort before locked ones, and within the same state the lower nSort comes
        // first. Each comparison re-runs all unlock checks on both objects.
        if (IsUnlock() == other.IsUnlock())
        {
            return nSort - other.nSort;
        }
        // Converts the bools to 0 or 1: if only this offer is unlocked, the result is 0 - 1 = -1,
        // which places it first.
        return System.Convert.ToInt32(other.IsUnlock()) - System.Convert.ToInt32(IsUnlock());
    }
}
