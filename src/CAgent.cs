/*
 * Tracks one agent's cooldown as an absolute server time and derives a progress fraction and a
 * countdown string from it against ServerTimer.Now.
 */
using UnityEngine;
using System;
using NetworkModule;

public class CAgent
{
	public int m_nAgentID;
	public DateTime m_cooldownDateTime;	
	
	public CAgent()
	{
	}
	
	public void DecodeFrom(InPacket iPacket)
	{
		m_nAgentID 		= (int)iPacket.Decode4();
		float fCoolTime	= iPacket.Decode8();
		m_cooldownDateTime = ServerTimer.GetCooldownDateTime((long)fCoolTime);
	}
	

	public float GetRemainCoolTimePercent(int _fTotalCoolTimeMinute)
	{
		float fTotalCoolTime = 60.0f * _fTotalCoolTimeMinute;
		if (fTotalCoolTime > 0.0f)
		{
			TimeSpan timeOffset = (m_cooldownDateTime - ServerTimer.Now);
			// This is the elapsed share of the cooldown: 10 minutes is 600 s, so 150 s left gives
			// (600 − 150) / 600 = 0.75. The result passes 1 after expiry, and zero or negative
			// minutes give 0.
			return (fTotalCoolTime - (float)timeOffset.TotalSeconds) / fTotalCoolTime;
		}
		return 0.0f;
	}
	
	public string GetRemainCoolTimeString()
	{
		TimeSpan timeOffset = (m_cooldownDateTime - ServerTimer.Now);
			
		if (timeOffset.Days > 0)
			return string.Format("{0} Day {1:D2}:{2:D2}:{3:D2}", timeOffset.Days, timeOffset.Hours, timeOffset.Minutes, timeOffset.Seconds);
		
		return string.Format("{0:D2}:{1:D2}:{2:D2}", timeOffset.Hours, timeOffset.Minutes, timeOffset.Seconds);
	}
}
