/*
 * Shows one super-league group's standings, sorted by the user comparison for champions points, or
 * clears every row when there are no champion users.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoSuperLeagueGroup : MonoBehaviour
{
	public Constant.CHAMPS_USER_GROUP groupType;

	public MoSuperLeagueGroupTeam[]	teams;

	void Start()
	{
		UpdateData();
	}

	void UpdateData()
	{
		LeagueInfo saveData = Singleton<UserManager>.UniqueInstance.LeagueInfo;

		if (0 == saveData.m_lChampsUserInfo.Count)
		{
			for (int i = 0; i < teams.Length; ++i)
			{
				teams[i].ClearData();
			}

			return;
		}

		List<SimpleUserInfo> list = new List<SimpleUserInfo>();

		// Groups are four consecutive entries; groupType 2 reads indices 8 to 11.
		for (int i = 0; i < 4; ++i)
		{
			list.Add(saveData.m_lChampsUserInfo[i + (int)groupType * 4]);
		}

		list.Sort(SimpleUserInfo.SortByPtsByChamps);

		// Each row takes the sorted entry at its index, so at most four rows can be filled.
		for (int i = 0; i < teams.Length; ++i)
		{
			teams[i].UpdateData(list[i]);
		}
	}
}
