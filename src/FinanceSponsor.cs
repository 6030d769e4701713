/*
 * Holds one signed sponsor contract received from the server. DecodeFrom fills the fields in a
 * fixed wire order, and the query methods then compare them against ServerTimer.Now. A new
 * instance has id 0 and every date set to the current server time, so it reports itself invalid
 * until decoded.
 */
using System;
using NetworkModule;
using UnityEngine;

public class FinanceSponsor
{
    //멤버 변수
    public int m_nSponsorId;
    public FinanceSponsorInfo.E_TYPE m_eSponsorType;
    public DateTime m_dtStartDate;
    public DateTime m_dtEndDate;
    public DateTime m_dtDayQuestStartDate;
    public int m_nDayQuestCurLogin;     // 계약 데이 퀘스트 서버에서 관리하는 로그인 갯수
    public int m_nDayQuestLastLogin;    // 계약 데이 퀘스트 클라에서 관리하는 로그인 갯수
    public DateTime m_dtDayQuestLastLogin;

    //생성자
    public FinanceSponsor()
    {
        m_nSponsorId = 0;
        m_eSponsorType = FinanceSponsorInfo.E_TYPE.NONE;
        m_dtStartDate = ServerTimer.Now;
        m_dtEndDate = ServerTimer.Now;
        m_dtDayQuestStartDate = ServerTimer.Now;
        m_nDayQuestCurLogin = 0;
        m_nDayQuestLastLogin = 0;
        m_dtDayQuestLastLogin = ServerTimer.Now;
    }

    //함수
    public void DecodeFrom(InPacket iPacket)
    {
        // Fields are read in exactly this order, with four-byte values and dates interleaved;
        // moving any line shifts every field after it.
        m_nSponsorId = (int)iPacket.Decode4();
        m_eSponsorType = (FinanceSponsorInfo.E_TYPE)(int)iPacket.Decode4();
        m_dtStartDate = iPacket.DecodeDateTime(true);
        m_dtEndDate = iPacket.DecodeDateTime(true);
        m_dtDayQuestStartDate = iPacket.DecodeDateTime(true);
        m_nDayQuestCurLogin = (int)iPacket.Decode4();
        m_nDayQuestLastLogin = (int)iPacket.Decode4();
        m_dtDayQuestLastLogin = iPacket.DecodeDateTime(true);
    }

    public FinanceSponsorInfo.E_TYPE GetSponsorType()
    {
        return m_eSponsorType;
    }

    public override string ToString()
    {
        return string.Format("[FinanceSponsor] m_nSponsorId[{0}] m_eSponsorType[{1}]\nm_dtStartDate[{2}]\nm_dtEndDate[{3}]", m_nSponsorId, m_eSponsorType, m_dtStartDate, m_dtEndDate);
    }

    public bool IsValidSponsor()
    {
        // An id of 0, as set by the constructor, marks an empty contract slot.
        return m_nSponsorId > 0;
    }

    public bool IsEndSponsor()
    {
        // Compares against server time, not device time; an undecoded instance has its end set to
        // its construction time, so it reads as ended once any time passes.
        return m_dtEndDate < ServerTimer.Now;
    }

    public TimeSpan GetDuration()
    {
        return m_dtEndDate - m_dtStartDate;
    }
}
