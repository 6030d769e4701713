/*
 * Holds one facility's ID and three timers decoded from a packet, plus its data record for level
 * comparisons.
 */
using UnityEngine;
using System;
using NetworkModule;

public class CFacility
{
	public int m_nID;
	public float m_nUpgradRemainTime;
	public float m_nEffectCooldown;
	public float m_nSpecialEffectCooldown;
	public TFFacility m_pData;
	
	public CFacility()
	{
	}
	
	public void DecodeFrom(InPacket iPacket)
	{
		m_nID						= (int)iPacket.Decode4();
		m_nUpgradRemainTime			= iPacket.Decode8();
		m_nEffectCooldown			= iPacket.Decode8();
		m_nSpecialEffectCooldown	= iPacket.Decode8();
	}
	
	public int CompareTo(CFacility other)
	{
		// Orders by facility level, lowest first; DecodeFrom does not set m_pData, so both objects
		// need it assigned before comparing.
		int thisLevel = m_pData.bFacilityLevel;
		int otherLevel = other.m_pData.bFacilityLevel;
		
		int comparison = thisLevel.CompareTo(otherLevel);
		
		return comparison;
	}	
}
