/*
 * Holds the client's finance state decoded from server packets: a week of income records, the
 * contracted sponsor for each sponsor type, the confirmed ticket prices with a separate array of
 * pending edits, and the day-quest popup state. Decodefrom must read the fields in exactly the
 * packet's order, while DecodeFromIncome refreshes only the income block. The UI writes pending
 * ticket prices through SetChangeTicketPrice and compares them with the confirmed ones in
 * IsChangePrice. AcceptSponsor stores a newly contracted sponsor and reschedules end-of-contract
 * notifications.
 */
using System;
using System.Collections.Generic;
using System.Text;
using NetworkModule;
using UnityEngine;

public class FinanceInfo
{
    public enum E_DAYQUEST_POPUP
    {
        NONE = 0, // 없음
        SUCCESS,  // 계약 데이전 퀘스트 성공
        SUCCESS_REWARD, // 계약 데이전 퀘스트 성공 보상 수령
        FAIL,     // 계약 데이전 퀘스트 실패
        FAIL_RESTART, // 계약 데이전 퀘스트 실패 (다시 계약)
    }

    /// <summary>
    /// Keyed by sponsor type, so there is at most one sponsor per type; GetSponsor treats an entry
    /// whose m_nSponsorId is 0 or less as no contract.
    /// </summary>
    public Dictionary<FinanceSponsorInfo.E_TYPE, FinanceSponsor> m_mFinanceSponsor = new Dictionary<FinanceSponsorInfo.E_TYPE, FinanceSponsor>();
    private FinanceTicketPrice ticketPrice = new FinanceTicketPrice();
    /// <summary>
    /// Pending ticket prices edited in the UI, indexed by the integer value of
    /// Constant.LEAGUE_TYPE, so only values 0 to 3 fit.
    /// </summary>
    public int[] aChangeTicketPrice = new int[4];
    /// <summary>
    /// The constructor fills all seven entries, so the decode and sum loops can use them without
    /// null checks.
    /// </summary>
    public FinanceIncome[] aIncome = new FinanceIncome[7];
    public FinanceUIController.E_TYPE m_eFirstTab;

    public int nDayQuestSponsorId;
    public E_DAYQUEST_POPUP eDayQuestPopupState;
    public DateTime dtDayQuestPopupFailedLastLogin;

    public FinanceInfo()
    {
        nDayQuestSponsorId = 0;
        eDayQuestPopupState = E_DAYQUEST_POPUP.NONE;
        dtDayQuestPopupFailedLastLogin = new DateTime();
        for (int i = 0; i < aIncome.Length; ++i)
        {
            aIncome[i] = new FinanceIncome();
        }
    }

    /// <summary>
    /// Reads the seven income entries, then a 4-byte sponsor count followed by that many sponsors,
    /// then the ticket price block, the day-quest sponsor id, the popup state and the failed-login
    /// time; reordering any read would misalign everything after it.
    /// </summary>
    public void Decodefrom(InPacket iPacket)
    {
        // 7일간 수입 처리
        for (int i = 0; i < aIncome.Length; ++i)
        {
            aIncome[i].DecodeFrom(iPacket);
        }

        // 파이낸스 처리
        m_mFinanceSponsor.Clear();
        int nCount = (int)iPacket.Decode4();

        Debug.Log(string.Format("[FinanceInfo::Decodefrom] sponsor nCount[{0}]", nCount));

        for (int i = 0; i < nCount; ++i)
        {
            FinanceSponsor financeSponsor = new FinanceSponsor();
            financeSponsor.DecodeFrom(iPacket);

            Debug.Log(financeSponsor);

            m_mFinanceSponsor[financeSponsor.GetSponsorType()] = financeSponsor;
        }

        //입장료 처리
        ticketPrice.DecodeFrom( iPacket );
        nDayQuestSponsorId = (int)iPacket.Decode4();
        eDayQuestPopupState = (E_DAYQUEST_POPUP)(int)iPacket.Decode4();
        dtDayQuestPopupFailedLastLogin = iPacket.DecodeDateTime(true);
    }

    public void DecodeFromIncome(InPacket iPacket)
    {
        for (int i = 0; i < aIncome.Length; ++i)
        {
            aIncome[i].DecodeFrom(iPacket);
        }
    }

    /// <summary>
    /// Scans every entry for a matching id, then returns through the type-based overload, so a
    /// match whose id is 0 or less still yields null; passing 0 can match an empty slot but returns
    /// null.
    /// </summary>
    public FinanceSponsor GetSponsor(int _nId)
    {
        foreach (KeyValuePair<FinanceSponsorInfo.E_TYPE, FinanceSponsor> pair in m_mFinanceSponsor)
        {
            FinanceSponsor sponsor = pair.Value;
            if (sponsor.m_nSponsorId == _nId)
            {
                return GetSponsor(pair.Key);
            }
        }
        return null;
    }

    /// <summary>
    /// True as soon as any stored sponsor reports IsValidSponsor; false when the map is empty.
    /// </summary>
    public bool ExistContractSponsor()
    {
        foreach (KeyValuePair<FinanceSponsorInfo.E_TYPE, FinanceSponsor> pair in m_mFinanceSponsor)
        {
            FinanceSponsor sponsor = pair.Value;
            if (sponsor.IsValidSponsor() == true)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Walks every type value from TV_RIGHT up to, but not including, NUM; a type missing from the
    /// map gives id 0 and makes the result false.
    /// </summary>
    public bool IsAllSponsorContract()
    {
        for (FinanceSponsorInfo.E_TYPE type = FinanceSponsorInfo.E_TYPE.TV_RIGHT; type < FinanceSponsorInfo.E_TYPE.NUM; ++type)
        {
            if (GetSponsorId(type) == 0)
            {
                return false;
            }
        }
        return true;
    }

    public FinanceSponsor GetSponsor(FinanceSponsorInfo.E_TYPE _type)
    {
        if (m_mFinanceSponsor.ContainsKey(_type) == true && m_mFinanceSponsor[_type].m_nSponsorId > 0)
        {
            return m_mFinanceSponsor[_type];
        }
        return null;
    }

    public int GetSponsorId(FinanceSponsorInfo.E_TYPE _type)
    {
        if (m_mFinanceSponsor.ContainsKey(_type) == true)
        {
            return m_mFinanceSponsor[_type].m_nSponsorId;
        }
        return 0;
    }

    public void AcceptSponsor(FinanceSponsor sponsor)
    {
        m_mFinanceSponsor[sponsor.GetSponsorType()] = sponsor;
        Singleton<UserManager>.UniqueInstance.UpdateNotifications();
    }



    public int GetTicketPrice(Constant.LEAGUE_TYPE _type) { return ticketPrice.GetTicketPrice(_type); }
    public void SetTicketPrice(Constant.LEAGUE_TYPE _type, int _nPrice) { ticketPrice.SetTicketPrice(_type, _nPrice); }
    public int GetChangedTicketPrice(Constant.LEAGUE_TYPE _type) { return aChangeTicketPrice[(int)_type]; }
    public void SetChangeTicketPrice(Constant.LEAGUE_TYPE _type, int _nPrice) { aChangeTicketPrice[(int)_type] = _nPrice; }
    /// <summary>
    /// True when the pending price for the league differs from the confirmed one.
    /// </summary>
    public bool IsChangePrice(Constant.LEAGUE_TYPE _type) { return ticketPrice.GetTicketPrice(_type) == aChangeTicketPrice[(int)_type] ? false : true; }

    /// <summary>
    /// Copies every confirmed price into the pending array, so IsChangePrice reports no change for
    /// any league afterwards.
    /// </summary>
    public void ResetaChangeTicketPrice()
    {
        for (int i = 0; i < aChangeTicketPrice.Length; ++i)
        {
            aChangeTicketPrice[i] = ticketPrice.GetTicketPrice((Constant.LEAGUE_TYPE)i);
        }
    }


    /// <summary>
    /// Returns the first league index whose pending price differs from the confirmed one, or -1
    /// when all of them match.
    /// </summary>
    public int GetChangedTicketPriceIndex()
    {
        for (int i = 0; i < aChangeTicketPrice.Length; ++i)
        {
            if (aChangeTicketPrice[i] != ticketPrice.GetTicketPrice((Constant.LEAGUE_TYPE)i))
            {
                return i;
            }
        }
        return -1;
    }

    public int GetTotalIncomeCash()
    {
        int nTotal = 0;
        for (int i = 0; i < aIncome.Length; ++i)
        {
            nTotal += aIncome[i].nCashSeason;
        }
        return nTotal;
    }

    public int GetTotalIncomePoint()
    {
        int nTotal = 0;
        for (int i = 0; i < aIncome.Length; ++i)
        {
            nTotal += aIncome[i].nPointSeason;
        }
        return nTotal;
    }

    public int GetLastSpectator(Constant.LEAGUE_TYPE _type) { return ticketPrice.GetLastSpectator(_type); }
    public int GetLastIncome(Constant.LEAGUE_TYPE _type) { return ticketPrice.GetLastIncome(_type); }
    /// <summary>
    /// Schedules one notification at each contract's end date, but only for contracts that have not
    /// yet ended by server time and whose static sponsor data is found.
    /// </summary>
    public void UpdateNotifications()
    {
        foreach (KeyValuePair<FinanceSponsorInfo.E_TYPE, FinanceSponsor> pair in m_mFinanceSponsor)
        {
            FinanceSponsorInfo.E_TYPE type = pair.Key;
            FinanceSponsor sponsor = pair.Value;
            if (sponsor.m_dtEndDate > ServerTimer.Now)
            {
                FinanceSponsorInfo info = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor(sponsor.m_nSponsorId);
                if (info == null)
                {
                    continue;
                }
                // The string id comes from the sponsor type value: value 1 gives 10007, value 2
                // gives 10008, and so on; that string is then formatted with the sponsor's name.
                int nStringId = 10007 + ((int)type - 1);
                string sText = string.Format(Singleton<StringTable>.UniqueInstance.GetString(nStringId), Singleton<StringTable>.UniqueInstance.GetString(info.nNameStringId));
                FFNotificationController.UniqueInstance.AddNotification(sponsor.m_dtEndDate, sText, true);
            }
        }
    }
}
