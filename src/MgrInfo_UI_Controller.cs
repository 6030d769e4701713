/*
 * Player list for the other user's squad tab. It supplies its own prefab and the other team's
 * players to the base controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MgrInfo_UI_Controller : SquadPlayer_UI_Controller
{
	private void Start()
	{
		// Sorts the grid and clears the parent panel's static-widget flag, each only when the
		// component exists.
		UIGrid grid = this.SquadPlayerListGrid.GetComponent<UIGrid>();
		if (grid != null)
		{
			grid.sorted = true;
			UIPanel panel = grid.transform.parent.GetComponent<UIPanel>();
			if (panel != null)
			{
				panel.widgetsAreStatic = false;
			}
		}
	}

	public override void Reset()
	{
		// After the base reset, sends "OverView" to the ManagerInfoPopup object so the popup opens
		// on its first tab. No error is raised if that object is absent.
		base.Reset();
		GameObject popup = GameObject.Find("ManagerInfoPopup");
		if (popup != null)
		{
			popup.SendMessage("OnCheckMessage", "OverView", SendMessageOptions.DontRequireReceiver);
		}
	}

	protected override void SetPlayerPrefab(ref UnityEngine.Object _prefab)
	{
		_prefab = Resources.Load("Prefabs/MgrInfoSquadPlayer_Prefab");
	}

	protected override void SetPlayerList(ref List<PlayerInfo> _lPlayerList)
	{
		OtherManagerInfo otherInfo = Singleton<OtherManager>.UniqueInstance.GetOtherInfo();
		// Hands over the team's own list object, not a copy.
		_lPlayerList = otherInfo.TeamInfo.m_lPlayerList;
	}

	protected override void InsertSlotExtendItem()
	{
	}
}
