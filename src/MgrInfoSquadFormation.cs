/*
 * Shows the other user's current formation on the 24 pitch slots held by the base class. Reset
 * clears every slot through InitObject and places each formation player, then UpdateFormationInfo
 * hides empty slots and refreshes filled ones. An exception is logged and skips the remaining
 * steps, so slots can be left half built.
 */
using System;
using UnityEngine;

public class MgrInfoSquadFormation : SquadFormationMgr
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void Awake()
	{
	}

	public override void Reset()
	{
		try
		{
			OtherManagerInfo otherInfo = Singleton<OtherManager>.UniqueInstance.GetOtherInfo();
			for (uint slot = 0u; slot < 24u; slot += 1u)
			{
				this.InitObject(slot);
			}
			int nAddCount = 0;
			// Only the first 18 formation entries are read, and an entry is used only when its
			// position is below 24. nAddCount counts the players placed, so if entries 0, 1 and 5
			// qualify, they get indices 0, 1 and 2.
			for (int i = 0; i < 18; i++)
			{
				if (otherInfo.TeamInfo.m_aFormation[otherInfo.UserInfo.nCurrentFormationNum].m_anFormationPlayerPos[i] < 24u)
				{
					PlayerInfo aPlayer = otherInfo.TeamInfo.GetPlayerBySrl(otherInfo.TeamInfo.m_aFormation[otherInfo.UserInfo.nCurrentFormationNum].m_anFormationPlayerSrl[i]);
					base.AddPosition(aPlayer, (int)otherInfo.TeamInfo.m_aFormation[(int)otherInfo.UserInfo.nCurrentFormationNum].m_anFormationPlayerPos[i], nAddCount);
					nAddCount++;
				}
			}
			this.UpdateFormationInfo();
		}
		catch (Exception ex)
		{
			Debug.Log("EXCEPTION " + ex);
		}
	}

	public override void InitObject(uint i)
	{
		GameObject go = base.FormationObject[i];
		SquadFormationInfo pInfo = go.GetComponent<MgrInfoSquadFormationChild>();
		pInfo.Init(null);
		pInfo.iSlot = i;
		FieldPositionData fieldPositionData;
		// Slot i is looked up as a Position. With no entry, the slot keeps its old place and its
		// alpha is not reset. Found slots are raised 5 units above the field point and set to z
		// -3.
		bool bFound = PlayerFieldPosition.dictSelectPosition.TryGetValue((Position)i, out fieldPositionData);
		if (!bFound)
		{
			Debug.Log("INIT OBJEcT ERROR");
			return;
		}
		go.transform.localPosition = new Vector3(fieldPositionData.PositionVec.x, fieldPositionData.PositionVec.y + 5f, -3f);
		go.GetComponent<UIPanel>().alpha = 1f;
	}

	public override void UpdateFormationInfo()
	{
		for (int i = 0; i < 24; i++)
		{
			if (base.FormationObject[i].GetComponent<SquadFormationInfo>().playerInfo == null)
			{
				base.FormationObject[i].GetComponent<SquadFormationInfo>().MyPanel.alpha = 0f;
			}
			else
			{
				base.FormationObject[i].GetComponent<SquadFormationInfo>().UpdatePlayerInfo();
			}
		}
	}
}
