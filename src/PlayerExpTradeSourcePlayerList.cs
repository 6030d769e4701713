/*
 * Builds the scrolling list of reserve players that can give experience, and highlights the
 * selected one. Init rebuilds the grid from the team's sorted player list. It creates one item per
 * reserve player and keys each item by serial in mPlayers, where OnSelectPlayer later finds it.
 * With no reserve player, an empty message is shown instead of laying out the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerExpTradeSourcePlayerList : MonoBehaviour
{
	[SerializeField]	GameObject goEmptyMsg;
	[SerializeField]	UIDraggablePanel dragPanel;
	[SerializeField]	F1GridHelper grid;
	[SerializeField]	GameObject prefab;

	/// <summary>
	/// Maps serial to item; it is cleared together with the grid on each Init.
	/// </summary>
	Dictionary<long, PlayerExpTradeSourcePlayerListItem> mPlayers = new Dictionary<long, PlayerExpTradeSourcePlayerListItem>();

	public void Init(TFPlayerExpTradeRate _rate)
	{
		grid.RemoveChild();

		mPlayers.Clear();

		List<PlayerInfo> list = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList;
		list.SortPlayers();

		for (int i=0; i<list.Count; ++i)
		{
			PlayerInfo val = list[i];
			if (val.Position == Position.RES)
			{
				GameObject go = Instantiate(prefab) as GameObject;
				// Zero-padded index, e.g. 7 becomes "007", so the names compare in list order as
				// text for up to 1000 entries.
				go.name = i.ToString("D3");
				go.transform.parent = grid.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;
				go.SetActive(true);

				PlayerExpTradeSourcePlayerListItem item = go.GetComponent<PlayerExpTradeSourcePlayerListItem>();
				item.SetPlayerInfo(val, _rate);

				// Dictionary.Add throws if two players share a serial.
				mPlayers.Add(val.nPlayerSrl, item);
			}
		}

		if(mPlayers.Count == 0)
		{
			goEmptyMsg.SetActive(true);
			return;
		}

		goEmptyMsg.SetActive(false);
		grid.Reposition();
		dragPanel.RestrictWithinBounds(true);
	}

	public void OnSelectPlayer(long _playerSrl, bool isSelected)
	{
		PlayerExpTradeSourcePlayerListItem r = null;
		// Unknown serials are ignored.
		if(mPlayers.TryGetValue(_playerSrl, out r))
		{
			r.SetSelected(isSelected);
		}
	}
}
