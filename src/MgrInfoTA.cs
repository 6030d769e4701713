/*
 * Fills the trophy view of the other user's profile from OtherManager's team info, in three
 * sections: league, cup and champions. UpdateUI runs from Awake, so that data must already be
 * loaded when the object first wakes.
 */
using System;
using UnityEngine;

public class MgrInfoTA : Trophy_Controller
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void Awake()
	{
		this.UpdateUI();
	}

	protected override void UpdateUI()
	{
		OtherManagerInfo otherInfo = Singleton<OtherManager>.UniqueInstance.GetOtherInfo();
		TeamInfo teamInfo = otherInfo.TeamInfo;
		// Each section adds one trophy per entry with its index and pads with empty slots up to
		// five. It then switches between the empty view and the scroll view and repositions its
		// grid. For example, two trophies add three empties, and seven add none.
		for (int i = 0; i < teamInfo.m_TrophyLeague.Count; i++)
		{
			base.AddTrophy(teamInfo.m_TrophyLeague[i], Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, i);
		}
		if (teamInfo.m_TrophyLeague.Count < 5)
		{
			for (int j = 0; j < 5 - teamInfo.m_TrophyLeague.Count; j++)
			{
				base.AddEmpty(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL);
			}
		}
		// With no trophies, the five empty slots are still added, but the empty view is shown
		// instead of the scroll view.
		if (teamInfo.m_TrophyLeague.Count == 0)
		{
			this.objectLeagueEmpty.SetActive(true);
			this.objectLeagueScroll.SetActive(false);
		}
		else
		{
			this.objectLeagueEmpty.SetActive(false);
			this.objectLeagueScroll.SetActive(true);
		}
		this.gridNormal.Reposition();
		for (int k = 0; k < teamInfo.m_TrophyCup.Count; k++)
		{
			base.AddTrophy(teamInfo.m_TrophyCup[k], Constant.LEAGUE_TYPE.LEAGUETYPE_CUP, k);
		}
		if (teamInfo.m_TrophyCup.Count < 5)
		{
			for (int l = 0; l < 5 - teamInfo.m_TrophyCup.Count; l++)
			{
				base.AddEmpty(Constant.LEAGUE_TYPE.LEAGUETYPE_CUP);
			}
		}
		if (teamInfo.m_TrophyCup.Count == 0)
		{
			this.objectCupEmpty.SetActive(true);
			this.objectCupScroll.SetActive(false);
		}
		else
		{
			this.objectCupEmpty.SetActive(false);
			this.objectCupScroll.SetActive(true);
		}
		this.gridCup.Reposition();
		for (int m = 0; m < teamInfo.m_TrophySuper.Count; m++)
		{
			base.AddTrophy(teamInfo.m_TrophySuper[m], Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, m);
		}
		if (teamInfo.m_TrophySuper.Count < 5)
		{
			for (int n = 0; n < 5 - teamInfo.m_TrophySuper.Count; n++)
			{
				base.AddEmpty(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS);
			}
		}
		if (teamInfo.m_TrophySuper.Count == 0)
		{
			this.objectSuperEmpty.SetActive(true);
			this.objectSuperScroll.SetActive(false);
		}
		else
		{
			this.objectSuperEmpty.SetActive(false);
			this.objectSuperScroll.SetActive(true);
		}
		this.gridSuper.Reposition();
	}
}
