/*
 * Holds achievement progress and claimed rewards taken from server packets.
 * CAchievement.DecodeFrom rebuilds both dictionaries from a count-prefixed list of states followed
 * by a count-prefixed list of rewards, and each entry decodes itself in wire order. The lookup
 * methods read only m_mAchievements and fall back to step 0 and value 0 for types the server did
 * not send.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkModule;

public class CAchievementReward
{
	public int nID;
	public byte bGetted;
	
	public CAchievementReward()	{}
	
	public void DecodeFrom(InPacket iPacket)
	{
		nID 	= (int)iPacket.Decode4();
		bGetted	= iPacket.Decode1();
	}	
}

public class CAchievementState
{
	public Constant.E_ACHIEVEMENT_TYPE eType;			//!< 업적 종류(순차적으로 번호를 매김)
	public byte						bStep;				//!< 진행된 스텝 (1 부터 시작함)
	public int						nStateValue;		//!< 수집된 수치
	
	public CAchievementState()
	{
	}
	
	public void DecodeFrom(InPacket iPacket)
	{
		eType	= (Constant.E_ACHIEVEMENT_TYPE)(int)iPacket.Decode4();
		bStep	= iPacket.Decode1();
		nStateValue	= (int)iPacket.Decode4();
	}
}

public class CAchievement
{
	// 업적 종류별 달성도
	// [ E_ACHIEVEMENT_TYPE * 100 + step_num ] -> uiCollectedValue; 클라- 서버 통신을 위해 사용
	// E_ACHIEVEMENT_TYPE - > [ uiStep, uiCollectedValue ]; 클라 - 자체 사용 UI 연동
	public Dictionary<Constant.E_ACHIEVEMENT_TYPE, CAchievementState> m_mAchievements = new Dictionary<Constant.E_ACHIEVEMENT_TYPE, CAchievementState>();
	public Dictionary<int, CAchievementReward> m_mReceiveReward = new Dictionary<int, CAchievementReward>();
	
	public CAchievement()
	{
	}
	
	public void DecodeFrom(InPacket iPacket)
	{
		// Both maps are cleared first, so a decode replaces earlier data, and a type or reward ID
		// sent twice keeps the last entry read.
		m_mAchievements.Clear();
		int count = (int)iPacket.Decode4();
		for (int i = 0; i < count; i++)
		{
			CAchievementState newState = new CAchievementState();
			newState.DecodeFrom(iPacket);
			m_mAchievements[newState.eType] = newState;
		}
		
		m_mReceiveReward.Clear();
		int countReward = (int)iPacket.Decode4();
		for (int i = 0; i < countReward; i++)
		{
			CAchievementReward cAchievementReward = new CAchievementReward();
			cAchievementReward.DecodeFrom(iPacket);
			m_mReceiveReward[cAchievementReward.nID] = cAchievementReward;
		}
	}
	
	public void DecodeFromTeamInfoPacket(InPacket iPacket)
	{
		// Reads and discards 62 Decode1/Decode4 pairs and then the reward list, only to move the
		// packet's read position past this block; neither dictionary is changed.
		for (int i = 0; i < 62; i++)
		{
			iPacket.Decode1();
			iPacket.Decode4();
		}
		
		int countReward = (int)iPacket.Decode4();
		
		for (int i = 0; i < countReward; i++)
		{
			CAchievementReward cAchievementReward = new CAchievementReward();
			cAchievementReward.DecodeFrom(iPacket);
		}
	}
	
	/// <summary>
	/// 현재 업적에 해당하는 키를 반환한다.
	/// </summary>
	public int GetCurrentIDByType(Constant.E_ACHIEVEMENT_TYPE eType)
	{
		int nStep = GetStep(eType);
		// The key is type × 100 plus the step after the one reached: type value 3 at step 2 gives
		// 303, and a type with no entry (step 0) gives 301.
		int nID   = (int)eType * 100 + nStep + 1;
		
		return nID;
	}
	
	public byte GetStep(Constant.E_ACHIEVEMENT_TYPE eType)
	{
		CAchievementState refState = null;
		if (m_mAchievements.TryGetValue(eType, out refState) == true)
		{
			return refState.bStep;
		}
		
		return 0;
	}
	
	public int GetStateValue(Constant.E_ACHIEVEMENT_TYPE eType)
	{
		CAchievementState refState = null;
		if (m_mAchievements.TryGetValue(eType, out refState) == true)
		{
			return refState.nStateValue;
		}
		
		return 0;
	}
}
