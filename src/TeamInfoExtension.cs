/*
 * Assigns a formation to a team. The player list is sorted in place, then the first players found
 * in permanent data fill a best-eleven list. Each of them takes the next enabled position slot of
 * the formation, which is also recorded in the team's current formation entry.
 */
using System;
using System.Collections.Generic;

public static class TeamInfoExtension
{
	/// <summary>
	/// Sorts a team's own player list in place. A copy is sorted and put back: each comparison
	/// looks the players up in the team's list, which must hold all of them while the sort moves
	/// them.
	/// </summary>
	public static void SortPlayers(this List<PlayerInfo> playerList)
	{
		List<PlayerInfo> sortedList = new List<PlayerInfo>(playerList);
		sortedList.Sort();
		playerList.Clear();
		playerList.AddRange(sortedList);
	}

	public static void ApplyFormation(this TeamInfo teamInfo, int _id)
	{
		var permanentData = Singleton<TFPermanentData>.UniqueInstance;
		var formationInfo = permanentData.GetFormationInfo(_id);
		if (formationInfo == null)
		{
			UnityEngine.Debug.LogError(" TFFormation is NULL");
			return;
		}

		List<PlayerInfo> playerList = teamInfo.m_lPlayerList;
		List<PlayerInfo> sortedBest11 = new List<PlayerInfo>((int)Constant.DEFAULTVALUE.BEST_ELEVEN_COUNT);

		playerList.SortPlayers();

		// Null entries are skipped, and players with no permanent data are logged and skipped, so
		// the list takes the first BEST_ELEVEN_COUNT valid players in sorted order.
		for (int i = 0; i < playerList.Count; ++i)
		{
			PlayerInfo playerInfo = playerList[i];
			if (playerInfo == null)
			{
				continue;
			}
			TFPlayer originPlayer = permanentData.GetPlayerInfo(playerInfo.nPlayerID);
			if (originPlayer == null)
			{
				UnityEngine.Debug.LogError("OriginPlayer is Error");
			}
			else
			{
				sortedBest11.Add(playerInfo);
				if (sortedBest11.Count >= (int)Constant.DEFAULTVALUE.BEST_ELEVEN_COUNT)
					break;
			}
		}

		// Too few valid players aborts before any position is changed.
		if (sortedBest11.Count != (int)Constant.DEFAULTVALUE.BEST_ELEVEN_COUNT)
		{
			F1Logger.Logger.LogError("sortedBest11.Count != (int)DEFAULTVALUE.BEST_ELEVEN_COUNT");
			return;
		}

		int prevEnablePosIndex = -1;
		byte[] enablePositions = formationInfo.baEnablePosition;

		// 기존 - 커렌트 포메이션
		byte curFormNum = teamInfo.pUserInfo.nCurrentFormationNum;
		for (int i = 0; i < sortedBest11.Count; ++i)
		{
			// Each search starts one past the previous hit, so slots are taken in index order;
			// enable flags {0,1,0,1} give positions 1 then 3, and the index itself becomes the
			// Position value.
			prevEnablePosIndex = Array.FindIndex(enablePositions, prevEnablePosIndex + 1, aValue => aValue != 0);
			if (prevEnablePosIndex == -1)
			{
				UnityEngine.Debug.LogError("Formation error");
				break;
				
			}

			sortedBest11[i].Position = (Position)prevEnablePosIndex;

			// The formation ID is written on every pass, and each best-eleven player's slot index
			// is stored at that player's index i in the current formation's m_anAutosubPlayerPos.
			teamInfo.m_aFormation[curFormNum].m_nFormationID = _id;
			teamInfo.m_aFormation[curFormNum].m_anAutosubPlayerPos[i] = (uint)prevEnablePosIndex;
		}		
	}
}
