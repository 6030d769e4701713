using System.Collections.Generic;
using NetworkModule;
using UnityEngine;

/// <summary>
/// Generic server record: the id decides what the three ints, the string and the long mean.
/// </summary>
public class FreeData
{
    /// <summary>
    /// Values go over the wire as ints, and FreeDataManager tests the range
    /// FACEBOOK_INVITE_COUNT_DAY_COOL to GET_FP_COUNT_BY_BARROW_PLAYER_FROM_FRIEND, so new ids must
    /// be added at the end.
    /// </summary>
    public enum E_ID
    {
        NONE = 0,        // 기본값
        FINANCE_NEW_UNLOCK_SPONSOR,        // 새로 잠금해제된 스폰서 기록
        JERSEY_INVENTORY, // 인벤토리 유니폼 아이디
        EMBLEM_INVENTORY, // 인벤토리 엠블럼 아이디
        FINANCE_INCOME,     // 이전 계약금
        FACEBOOK_INVITE_COUNT_DAY_COOL, // 하루에 한번만 오르는 페친초대
        GET_FP_COUNT_BY_SENDING_GIFT_PER_DAY,    // 선물 보내서 얻는 핑의 하루 수량
        GET_FP_COUNT_BY_REQUEST_FRIENDLY_MATCH_PER_DAY,  // 팀 플레이 신청으로 얻는 핑의 하루 수량
        GET_FP_COUNT_BY_BARROW_PLAYER_FROM_FRIEND,   // 친구에게 대여 하면 주는 핑
        INVITE_EVENT_COUNT,   // 페친 초대  수락 받은 횟수
        LAST_PLAY_MANAGER_LEVEL,   // 마지막 플레이 레벨
        FRIENDLY_MATCH_IN_A_DAY,   // 하루에 진행한 친선경기 횟수
        TUTORIAL,   // 튜토리얼
        GIVE_GIFT_COUNT_PER_DAY,    // 선물 보내기 하루 제한 횟수
        SEND_REQUEST_COUNT_PER_DAY, // 원정경기 보내기 하루 제한 횟수
        TUTORIAL_MOBILE,   // 튜토리얼
        INDIVIDUAL_EXP_TRAINING_ROOM, // 개별연습실 경험치 획득량
        SCOUT_PLAYER_DEL_TIME,  // 스카우트 삭제 시간
        DAILY_LOGIN_REWARD,     // 일일로그인 리워드
        ROSTER_UPDATED,     // 로스터 업데이트 유무
        TEAM_TRAINING_RESET_COUNT_PER_DAY, // 팀 트레이닝 초기화
    }

    public E_ID m_eFreeDataId;
    public int m_nArg1;
    public int m_nArg2;
    public int m_nArg3;
    public string m_sArg4;
    public long m_nArg5;

    public FreeData()
    {
        m_eFreeDataId = E_ID.NONE;
        m_nArg1 = 0;
        m_nArg2 = 0;
        m_nArg3 = 0;
        m_sArg4 = string.Empty;
        m_nArg5 = 0;
    }

    public void DecodeFrom(InPacket iPacket)
    {
        m_eFreeDataId = (E_ID)(int)iPacket.Decode4();
        m_nArg1 = (int)iPacket.Decode4();
        m_nArg2 = (int)iPacket.Decode4();
        m_nArg3 = (int)iPacket.Decode4();
        m_sArg4 = iPacket.DecodeStr();
        m_nArg5 = (long)iPacket.Decode8();
    }

    public List<int> GetStrArgToIntArray()
    {
        List<int> aArg4 = new List<int>();
        // Empty pieces are skipped, e.g. "3~~7~" gives [3, 7]; a non-numeric piece makes
        // Convert.ToInt32 throw.
        string[] cStrArg = m_sArg4.Split("~"[0]);
        for (int i = 0; i < cStrArg.Length; ++i)
        {
            if (string.IsNullOrEmpty(cStrArg[i]) == false)
            {
                aArg4.Add(System.Convert.ToInt32(cStrArg[i]));
            }
        }
        return aArg4;
    }

    public override string ToString()
    {
        return string.Format("id[{0}] arg1[{1}] arg2[{2}] arg3[{3}] arg4[{4}]", m_eFreeDataId, m_nArg1, m_nArg2, m_nArg3, m_sArg4);
    }
}
