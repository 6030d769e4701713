/*
 * Builds the sell list from the team's player list and keeps only reserve players whose lock type
 * is NONE. Each kept player gets one MoMarketMyPlayer row, named after its serial. Rows can be
 * added one at a time or removed by serial. RefreshPlayerList ignores its market serial argument
 * and rebuilds every row from scratch.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoMarketSellPlayerList : MarketCommonList
{
	protected override void _Start()
	{
		LoadSellabePlayerList();
	}
	
	public void RefreshPlayerList(long marketSrl)
	{
		LoadSellabePlayerList();
	}

	private void LoadSellabePlayerList()
	{
		// The list is cleared first so that a reload does not add duplicate rows.
		ClearList();

		List<PlayerInfo> playerInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList;

		for (int i = 0; i < playerInfo.Count; i++)
		{
			bool bMarketAble = false;

			PlayerInfo _info = playerInfo[i];

			// Only unlocked reserves are listed; players in the formation cannot be sold.
			if (_info.ePlayerLock == PlayerInfo.E_LOCK_TYPE.NONE)
			{
				if (_info.Position == Position.RES)
				{
					bMarketAble = true;
				}
			}

			if (bMarketAble == false)
			{
				continue;
			}

			this._AddPlayer(_info);
		}

		ResetGrid();
		ReSort();

		_DragPanel.repositionClipping = true;
	}

	public void RemovePlayer(long playerSrl)
	{
		// This is a linear scan by serial. Only the first match is destroyed, and rows with a null
		// playerInfo are skipped.
		for (int i = 0; i < _Grid.transform.childCount; i++)
		{
			Transform playerChild = _Grid.transform.GetChild(i);
			MoMarketMyPlayer player = playerChild.GetComponent<MoMarketMyPlayer>();

			if ((player.playerInfo != null) && (player.playerInfo.nPlayerSrl == playerSrl))
			{
				// Destroy is deferred to the end of the frame, so the row is detached first.
				// Otherwise the Reposition call below would still lay it out.
				playerChild.parent = null;

				Object.DestroyObject(playerChild.gameObject);
				break;
			}
		}
		
		_Grid.Reposition();
	}
	
	private MoMarketMyPlayer _AddPlayer(PlayerInfo info)
	{
		GameObject playerObject = (GameObject)Instantiate(prefab);
		MoMarketMyPlayer player = playerObject.GetComponent<MoMarketMyPlayer>();

		// The row is named after the player serial.
		player.gameObject.name = info.nPlayerSrl.ToString();

		player.transform.parent = _Grid.transform;
		player.transform.localPosition = Vector3.zero;
		player.transform.localScale = Vector3.one;

		// The row takes the market type held by the base list.
		player.SetPlayerInfo(marketType, info);
		return player;
	}
	
	public void AddPlayer(PlayerInfo info, long marketSrl)
	{
		// This overload matches the delegate signature that also passes a market serial; the
		// serial is ignored.
		AddPlayer(info);
	}
		
	public void AddPlayer(PlayerInfo info)
	{
		_AddPlayer(info);
		_Grid.Reposition();
		ReSort();
	}
}
