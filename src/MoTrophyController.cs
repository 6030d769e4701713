/*
 * Builds three trophy grids (league, cup and super) once, in Awake, from the team's trophy lists.
 * Each section adds one item per trophy and pads with empty placeholders up to three. It then
 * shows either its empty-state object or its scroll view and repositions its grid. AddTrophy and
 * AddEmpty pick the grid from the league type.
 */
using UnityEngine;
using System;

public class MoTrophyController : MonoBehaviour 
{
    /// <summary>
    /// Minimum number of slots per section; shorter lists are padded with empty items.
    /// </summary>
    public const int nInitTrophyCountInScreen = 3;
    
	public UIGrid gridNormal = null;
    public UIGrid gridCup = null;
    public UIGrid gridSuper = null;

	public GameObject objectLeagueEmpty = null;
    public GameObject objectCupEmpty = null;
    public GameObject objectSuperEmpty = null;

	public GameObject objectLeagueScroll = null;
    public GameObject objectCupScroll = null;
    public GameObject objectSuperScroll = null;
	
	void Awake()
	{
		UpdateUI();
	}
	void UpdateUI()
	{
		TeamInfo pTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
		UpdateLeagueUI(pTeamInfo);
		UpdateCupUI(pTeamInfo);
		UpdateChampoinsUI(pTeamInfo);
	}
	void UpdateLeagueUI(TeamInfo pTeam)
	{
		for(int i = 0; i < pTeam.m_TrophyLeague.Count; ++i)
		{
			AddTrophy(pTeam.m_TrophyLeague[i], Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, i);
		}
		
		// Padding uses the full list count, so one trophy is followed by two empty items; trophies
		// that AddTrophy skips for rank above 3 still count here.
		if(pTeam.m_TrophyLeague.Count < nInitTrophyCountInScreen)
		{
			for(int i = 0; i < (nInitTrophyCountInScreen - pTeam.m_TrophyLeague.Count); ++i)
			{
				AddEmpty (Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL);
			}
		}
		
		// An empty list shows the empty-state object instead of the scroll view, though the three
		// placeholders were still added to the grid.
		if(pTeam.m_TrophyLeague.Count == 0)
		{
			objectLeagueEmpty.SetActive(true);
			objectLeagueScroll.SetActive(false);
		}
		else
		{
			objectLeagueEmpty.SetActive(false);
			objectLeagueScroll.SetActive(true);
		}

		this.gridNormal.Reposition();
	}
	
	void UpdateCupUI(TeamInfo pTeam)
	{
		for(int i = 0; i < pTeam.m_TrophyCup.Count; ++i)
		{
			AddTrophy(pTeam.m_TrophyCup[i], Constant.LEAGUE_TYPE.LEAGUETYPE_CUP, i);
		}
		
		if(pTeam.m_TrophyCup.Count < nInitTrophyCountInScreen)
		{
			for(int i = 0; i < (nInitTrophyCountInScreen - pTeam.m_TrophyCup.Count); ++i)
			{
					AddEmpty (Constant.LEAGUE_TYPE.LEAGUETYPE_CUP);
			}
		}
		
		if(pTeam.m_TrophyCup.Count == 0)
		{
			objectCupEmpty.SetActive(true);
			objectCupScroll.SetActive(false);
		}
		else
		{
			objectCupEmpty.SetActive(false);
			objectCupScroll.SetActive(true);
		}

		this.gridCup.Reposition();
	}
	
	void UpdateChampoinsUI(TeamInfo pTeam)
	{
		for(int i = 0; i < pTeam.m_TrophySuper.Count; ++i)
		{
			AddTrophy(pTeam.m_TrophySuper[i], Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, i);
		}
		
		if(pTeam.m_TrophySuper.Count < nInitTrophyCountInScreen)
		{
			for(int i = 0; i < (nInitTrophyCountInScreen - pTeam.m_TrophySuper.Count); ++i)
			{
					AddEmpty(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS);
			}
		}
		
		if(pTeam.m_TrophySuper.Count == 0)
		{
			objectSuperEmpty.SetActive(true);
			objectSuperScroll.SetActive(false);
		}
		else
		{
			objectSuperEmpty.SetActive(false);
			objectSuperScroll.SetActive(true);
		}

		this.gridSuper.Reposition();
	}
	
	
	/// <summary>
	/// Only ranks 1 to 3 get an item. It is named by its list index and filled before it is
	/// parented.
	/// </summary>
	public void AddTrophy(CTrophy pInfo, Constant.LEAGUE_TYPE eType, int nCount)
	{
		if(pInfo.bRanking > 3)
		{
				return;
		}

		GameObject go = (GameObject) Instantiate(Resources.Load("Prefabs/Achievements/MoTrophyItem"));

        go.name = nCount + "";
		
		MoTrophyItem comp = go.GetComponent<MoTrophyItem>();
		
		// 초기화
		comp.UpdateUI (pInfo, eType);
		
		// Any type other than normal or cup goes to the super grid.
		if(eType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
		{
				go.transform.parent = gridNormal.transform;
		}
		else if(eType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
		{
				go.transform.parent = gridCup.transform;
		}
		else
		{
				go.transform.parent = gridSuper.transform;
		}
		
		go.transform.localScale = new Vector3(1, 1, 1);
		// The position is reset to the grid origin at z -1; Reposition then lays the item out.
		go.transform.localPosition = new Vector3(0, 0, -1);
		
		// Removes a UIPanel from the prefab root if one is present.
		UIPanel panel = go.GetComponent<UIPanel>();

		if(panel != null)
		{
			Destroy(panel);
		}

	}
	
	/// <summary>
	/// Adds one placeholder named TrophyEmpty to the grid chosen the same way as in AddTrophy.
	/// </summary>
	public void AddEmpty(Constant.LEAGUE_TYPE eType)
	{
		GameObject go = (GameObject) Instantiate(Resources.Load("Prefabs/Achievements/MoTrophyEmptyItem"));
		go.name = "TrophyEmpty";
		
		if(eType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
		{
			go.transform.parent = gridNormal.transform;
		}
		else if(eType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
		{
			go.transform.parent = gridCup.transform;
		}
		else
		{
			go.transform.parent = gridSuper.transform;
		}
		
		go.transform.localScale = new Vector3(1, 1, 1);
		go.transform.localPosition = new Vector3(0, 0, -1);

		UIPanel panel = go.GetComponent<UIPanel>();
		
		if(panel != null)
		{
			Destroy(panel);
		}
		
	}
}
