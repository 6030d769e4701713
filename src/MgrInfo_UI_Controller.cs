using System;
using System.Collections.Generic;
using UnityEngine;

public class MgrInfo_UI_Controller : SquadPlayer_UI_Controller
{
	private void Start()
	{
		UIGrid component = this.SquadPlayerListGrid.GetComponent<UIGrid>();
		if (component != null)
		{
			// Sorted grid with non-static widgets, so the list repositions as items change.
			component.sorted = true;
			UIPanel component2 = component.transform.parent.GetComponent<UIPanel>();
			if (component2 != null)
			{
				component2.widgetsAreStatic = false;
			}
		}
	}

	public override void Reset()
	{
		base.Reset();
		// Found by object name. If the popup isn't found, no tab is reset.
		GameObject gameObject = GameObject.Find("ManagerInfoPopup");
		if (gameObject != null)
		{
			gameObject.SendMessage("OnCheckMessage", "OverView", SendMessageOptions.DontRequireReceiver);
		}
	}

	protected override void SetPlayerPrefab(ref UnityEngine.Object _prefab)
	{
		_prefab = Resources.Load("Prefabs/MgrInfoSquadPlayer_Prefab");
	}

	protected override void SetPlayerList(ref List<PlayerInfo> _lPlayerList)
	{
		OtherManagerInfo otherInfo = Singleton<OtherManager>.UniqueInstance.GetOtherInfo();
		// Shows the other manager's players, not the player's own squad.
		_lPlayerList = otherInfo.TeamInfo.m_lPlayerList;
	}

	/// <summary>
	/// Left empty so no slot-extension item appears in the other manager's list.
	/// </summary>
	protected override void InsertSlotExtendItem()
	{
	}
}
