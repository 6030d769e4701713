/*
 * Applies the formation picked in the selection list and refreshes the squad views. The team data
 * changes its formation, the player list resets, and the formation panel is told by message to
 * reset every formation display. It also holds helpers that use m_mPlayerPosition, a map of player
 * serial to position byte. They give unlisted players reserve positions and rebuild the current
 * formation's autosub position slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SquadFormationApplyButton : MonoBehaviour
{
	public SquadFormationDataSetter Setter;
	public Dictionary<long, byte> m_mPlayerPosition = new Dictionary<long, byte>();
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	
	void OnClick()
	{
		TeamInfo pTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
    	// The player list is reset after the apply so it shows the new positions. The message then
    	// makes the formation panel redraw.
    	pTeamInfo.ApplyFormation(Setter.pInfo.nFormationID);
		
		SquadPlayer_UI_Controller playerListUIController
			= GameObject.Find("Squad/Panel_PlayerList/Panel_PlayerList").GetComponent<SquadPlayer_UI_Controller>();
		
		// Only GetComponent's result is checked. If the named object is missing, Find returns null
		// and the call throws first.
		if(playerListUIController != null)
		{
    		playerListUIController.Reset();
		}
		
		SquadFormationSelectController formationSelectController
			= GameObject.Find("Squad/Panel_Formation").GetComponent<SquadFormationSelectController>();
		
		formationSelectController.SendMessage("OnResetAllFormation");
	}
	
	/// <summary>
	/// Players missing from m_mPlayerPosition get positions counting up from RES: the first gets
	/// RES, the second RES+1, and so on. The loop stops at the first null player.
	/// </summary>
	void ResetReservePlayers(int nUserFormationNum) 
	{
		TeamInfo pTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;

		int j = 0;
		for (int i = 0; i < pTeamInfo.m_lPlayerList.Count; ++i) {
			PlayerInfo playerInfo = pTeamInfo.m_lPlayerList[i];
			if (playerInfo == null)
				return;
			
			if (!m_mPlayerPosition.ContainsKey(playerInfo.nPlayerSrl)) {
				playerInfo.Position = (Position)((byte)Position.RES + j);
				++j;
			}
		}
	}

	/// <summary>
	/// bClear zeroes the current formation's 11 autosub serials and positions and its 10 order
	/// serials. bMakePosition rebuilds the autosub positions from the map.
	/// </summary>
	void InitAutosub(bool bClear, bool bMakePosition)
	{
		TeamInfo pTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;		
		UserInfo pUserInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		
		if (bClear) {
			Array.Clear(pTeamInfo.m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerSrl, 0, 11);
			Array.Clear(pTeamInfo.m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos, 0, 11);
			Array.Clear(pTeamInfo.m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutoSubOrderPlayerSrl, 0, 10);
		}

		if (bMakePosition) {
			bool bExist = false;
			byte[] anAutosubPlayerPosition = new byte[11];
			
			int i = 0;
			// Only on-pitch positions, those below MAX_FORMATION_POS, are collected, in the map's
			// enumeration order. More than 11 such entries would overrun the array.
			foreach (KeyValuePair<long, byte> kv in m_mPlayerPosition) {
				if (kv.Value < (int)Position.MAX_FORMATION_POS) {
					anAutosubPlayerPosition[i++] = kv.Value;
				}
			}
			
			// bExist becomes true once a collected position is missing from the current autosub
			// positions. Unfilled entries stay 0 and match any 0 already stored.
			for (i = 0; i < 11; ++i) {
				bool bFind = false;
				for (int j = 0; j < 11; ++j) {
					if (anAutosubPlayerPosition[i] == pTeamInfo.m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[j]) {
						bFind = true;
						break;
					}
			}
			if (!bFind) {
					bExist = true;
					break;
			}
		}
			
			bool IsAutoSubZero = true;
			for (int z = 0; z < 11 ; ++z)
			{
				if(pTeamInfo.m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[z] != 0)
				{
					IsAutoSubZero = false;
					break;
				}
			}
			
			// The slots are rebuilt when the lineup's positions no longer match them, or when no
			// slot is set at all. Serials are cleared because the old assignments no longer fit.
			if (bExist || IsAutoSubZero ) 
			{
				for (int k = 0; k < 11; ++k) {
					pTeamInfo.m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerSrl[k] = 0;
					pTeamInfo.m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[k] = anAutosubPlayerPosition[k];
		}
	}
		
	}
	}	
	
	/// <summary>
	/// Collapses a detailed position into a broad group. Example: LCDM and RAM both give CM, and LB
	/// gives CB. Subs map to themselves, and any other value gives RES.
	/// </summary>
	public Position GetComprehensivePosition(Position pos)
 	{
		switch (pos)
		{
			case Position.GK:
					return Position.GK; 
			case Position.LB:
			case Position.LCB:
			case Position.CB:
			case Position.RCB:
			case Position.RB:
					return Position.CB; 
			case Position.LDM:
			case Position.LCDM:
			case Position.CDM:
			case Position.RCDM:
			case Position.RDM:
			case Position.LM:
			case Position.LCM:
			case Position.CM:
			case Position.RCM:
			case Position.RM:
			case Position.LAM:
			case Position.LCAM:
			case Position.CAM:
			case Position.RCAM:
			case Position.RAM:
					return Position.CM;
			case Position.LS:
			case Position.ST:
			case Position.RS:
					return Position.ST;
			case Position.SUB1:
			case Position.SUB2:
			case Position.SUB3:
			case Position.SUB4:
			case Position.SUB5:
			case Position.SUB6:
			case Position.SUB7:
					return pos;
			case Position.SUB_OUT:
			case Position.FR:
			case Position.RES:
			default:
					return Position.RES;
		}
		
 	}	
}
