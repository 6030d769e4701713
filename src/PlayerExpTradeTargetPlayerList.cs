/*
 * Creates, on first load only, one hidden row per team player under the grid and keeps them in a
 * map keyed by player serial. Each LoadTargetPlayerList call hides the source player's row and
 * shows every other row with its levels after the given extracted exp. It then re-lays out the
 * grid and keeps the panel within bounds. OnSelectPlayer toggles a row's highlight by serial.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerExpTradeTargetPlayerList : MonoBehaviour 
{
	[SerializeField]	private	UIDraggablePanel	dragPanel = null;
	[SerializeField]	private	F1GridHelper		grid = null;
	[SerializeField]	private GameObject			prefab = null;

	private bool isInit = false;
	/// <summary>
	/// Keyed by nPlayerSrl; Add throws if two team players share a serial.
	/// </summary>
	private Dictionary<long, PlayerExpTradeTargetPlayerListItem> mPlayers = new Dictionary<long, PlayerExpTradeTargetPlayerListItem>();

	private void Init() 
	{	
		grid.RemoveChild();

		mPlayers.Clear();

		List<PlayerInfo>	players = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList;
		for (int i = 0; i < players.Count; ++i) 
		{
			PlayerInfo	playerInfo = players[i];

			GameObject	go = Instantiate (prefab) as GameObject;
			// Zero-padded index, e.g. row 7 is named "007".
			go.name = i.ToString ("D3");
			go.transform.parent = grid.transform;			
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
            go.SetActive(true);

			PlayerExpTradeTargetPlayerListItem	item = go.GetComponent<PlayerExpTradeTargetPlayerListItem>();
			item.SetPlayerInfo (playerInfo);

			mPlayers.Add (playerInfo.nPlayerSrl, item);

            // Rows stay hidden until LoadTargetPlayerList chooses which to show.
            go.SetActive(false);
        }
	}

	public void LoadTargetPlayerList(PlayerInfo sourcePlayerInfo, long[] extractionExp)
	{
		// Rows are built only once, so players added to the team after the first load get no row.
		if (!isInit) 
		{
			Init ();
			isInit = true;
		}

		// Walks the grid's children and expects each to carry a list item component.
		for (int i = 0; i < grid.transform.childCount; ++i) {
			var t = grid.transform.GetChild (i);
			var item = t.GetComponent<PlayerExpTradeTargetPlayerListItem> ();

			if (item.playerInfo.nPlayerSrl == sourcePlayerInfo.nPlayerSrl) {
				t.gameObject.SetActive (false);
			} else {
				t.gameObject.SetActive (true);				
				item.UpdateExp (extractionExp);
			}
		}
	
		grid.Reposition();
		dragPanel.RestrictWithinBounds (true);
	}

	public void OnSelectPlayer(long _playerSrl, bool isSelected)
	{
		PlayerExpTradeTargetPlayerListItem	item = null;
		if(mPlayers.TryGetValue(_playerSrl, out item))
		{
			item.SetSelected(isSelected);
		}
	}
}
