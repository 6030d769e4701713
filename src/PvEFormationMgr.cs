/*
 * Rebuilds the 24 PvE formation slots from the PvE player list when the object wakes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PvEFormationMgr : SquadFormationMgr
{
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	void Awake()
	{
		Reset();
	}

	public override void Reset()
	{
		try
		{
		    List<PlayerInfo> listPlayer = Singleton<UserManager>.UniqueInstance.PveInfo.m_listPlayer;
		
		    // All 24 slots are initialised first, so slots with no player start out empty.
		    for(uint i = 0; i < 24; i++)
		    {
		        InitObject(i);
		    }
		    
			int nAddCount = 0;
			for (int i = 0; i < listPlayer.Count; i++)
			{
				// Only players whose Position is below 24 get a slot; nAddCount counts players
				// placed so far and is passed as the third argument.
				if ((uint)listPlayer[i].Position < 24)
				{
					AddPosition(listPlayer[i], (int)listPlayer[i].Position, nAddCount);
					nAddCount++;
				}
			}

			UpdateFormationInfo();
		}
		catch (Exception e) 
		{
			// Exceptions are only logged, so slots filled before the failure stay as they are.
			Debug.Log(e.Message);
		}
	}
		
	public override void UpdateFormationInfo()
	{
		for (int i = 0; i < 24; i++)
		{
			// An empty slot is hidden by setting its panel alpha to 0; filled slots refresh their
			// player display.
			if ( FormationObject[i].GetComponent<SquadFormationInfo>().playerInfo == null)
			{
				FormationObject[i].GetComponent<SquadFormationInfo>().MyPanel.alpha = 0;
			}
			else
			{
				FormationObject[i].GetComponent<SquadFormationInfo>().UpdatePlayerInfo();
			}
		}
	}
}
