/*
 * Rebuilds the youth player list. It clears the grid and sorts the team's youth players in place
 * by preferred position. Each player gets one row instantiated from the prefab and filled through
 * Facility_YouthPlayerSetter, and the grid is then repositioned. With no youth players the grid is
 * only cleared.
 */
using UnityEngine;

public class Facility_YouthPlayerController : MonoBehaviour
{
	public F1GridHelper PlayerListGrid;

	public UIDraggablePanel PlayersDraggablePanel;
	public UIPanel PlayersSliderPanel;
	[SerializeField]
	private GameObject objYouthPlayerPrefab;

	void Start ()
	{
	}
	
	void Update ()
	{
	}

	public void UpdateUI()
	{
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		PlayerListGrid.RemoveChild ();
		if (teamInfo.m_lYouthPlayerList.Count > 0)
		{
			// Sorting changes the team's own list order, not a copy.
			teamInfo.m_lYouthPlayerList.Sort(PlayerInfo.SortByPreferPosition);
			for (byte nIndex=0; nIndex<teamInfo.m_lYouthPlayerList.Count; ++nIndex)
			{
				AddPlayer (nIndex,teamInfo.m_lYouthPlayerList[nIndex]);
			}
			
			PlayerListGrid.Reposition ();
			PlayersSliderPanel.alpha = 0.9f;
			PlayersSliderPanel.alpha = 1f;
		}
	}
	
	void AddPlayer (int ListIndex, PlayerInfo pi)
	{
		// A null player is logged and skipped, but its index is still used, which leaves a gap in
		// the row names.
		if (pi == null)
		{
			Debug.Log ("Facility_YouthPlayerController PlayerInfo is NULL!");
			return;
		}

		GameObject go = Instantiate(objYouthPlayerPrefab) as GameObject;
		go.SetActive(true);
		go.transform.parent = PlayerListGrid.transform;
		Vector3 v3Prefab = go.transform.localPosition;
		go.transform.localPosition = new Vector3(v3Prefab.x, v3Prefab.y, 0);
		// Rows are named Youth000, Youth001 and so on, three digits padded with zeros.
		go.name = "Youth" + ListIndex.ToString("D3");
		Facility_YouthPlayerSetter pys = go.GetComponent<Facility_YouthPlayerSetter> ();
		pys.UpdateUI (pi);
		// Scale is reset to 1 after parenting to the grid.
		go.transform.localScale = new Vector3(1f, 1f, 1f);
		
		// 패널 설정.
		UIPanel childPanel = go.GetComponent<UIPanel>();
		if (childPanel != null)
		{
			Destroy (childPanel);
		}
	}
}
