/*
 * Builds the three trophy shelves (league, cup and champions) in Awake from the user's team info.
 * Each shelf gets one prefab per trophy, padded with empty placeholders up to five. It then shows
 * either the scroll or the empty notice and repositions its grid. AddTrophy and AddEmpty create
 * the prefabs and parent them to the grid that matches the league type.
 */
using UnityEngine;

public class Trophy_Controller : MonoBehaviour 
{
	/// <summary>
	/// Minimum slots per shelf; shorter lists are padded with empties up to this count.
	/// </summary>
	public const int nInitTrophyCountInScreen = 5;
	
	public UIGrid gridNormal;
	public UIGrid gridCup;
	public UIGrid gridSuper;
	
	public GameObject objectLeagueEmpty;
	public GameObject objectCupEmpty;
	public GameObject objectSuperEmpty;
	
	public GameObject objectLeagueScroll;
	public GameObject objectCupScroll;
	public GameObject objectSuperScroll;
	
	void Start() 
	{
	}
	
	void Update() 
	{
	}
	
	void Awake()
	{
		// The whole build runs in Awake, before Start; UpdateUI never removes existing children,
		// so running it again adds a second set.
		UpdateUI();
	}
	
	protected virtual void UpdateUI()
	{
		TeamInfo pInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
		for(int i = 0; i < pInfo.m_TrophyLeague.Count; i++)
		{
			AddTrophy(pInfo.m_TrophyLeague[i], Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, i);
		}
		
		// Padding counts list entries, not created trophies, e.g. 2 entries where one has rank 4
		// give 1 trophy plus 3 empties, four slots in all.
		if(pInfo.m_TrophyLeague.Count < nInitTrophyCountInScreen)
		{
			for(int i = 0; i < nInitTrophyCountInScreen - pInfo.m_TrophyLeague.Count; i++)
			{
				AddEmpty(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL);
			}
		}
		
		// An empty list still gets five placeholders, but the scroll holding them is hidden and
		// the empty notice is shown.
		if(pInfo.m_TrophyLeague.Count == 0)
		{
			objectLeagueEmpty.SetActive(true);
			objectLeagueScroll.SetActive(false);
		}
		else
		{
			objectLeagueEmpty.SetActive(false);
			objectLeagueScroll.SetActive(true);
		}
		
		// Reposition runs after every child of the shelf is added, so the grid lays them out
		// together.
		gridNormal.Reposition();
		
		
		
		for(int i = 0; i < pInfo.m_TrophyCup.Count; i++)
		{
			AddTrophy(pInfo.m_TrophyCup[i], Constant.LEAGUE_TYPE.LEAGUETYPE_CUP, i);
		}
		
		if(pInfo.m_TrophyCup.Count < nInitTrophyCountInScreen)
		{
			for(int i = 0; i < nInitTrophyCountInScreen - pInfo.m_TrophyCup.Count; i++)
			{
				AddEmpty(Constant.LEAGUE_TYPE.LEAGUETYPE_CUP);
			}
		}
		
		if(pInfo.m_TrophyCup.Count == 0)
		{
			objectCupEmpty.SetActive(true);
			objectCupScroll.SetActive(false);
		}
		else
		{
			objectCupEmpty.SetActive(false);
			objectCupScroll.SetActive(true);
		}
		
		gridCup.Reposition();
		
		
		for(int i = 0; i < pInfo.m_TrophySuper.Count; i++)
		{
			AddTrophy(pInfo.m_TrophySuper[i], Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, i);
		}
		
		if(pInfo.m_TrophySuper.Count < nInitTrophyCountInScreen)
		{
			for(int i = 0; i < nInitTrophyCountInScreen - pInfo.m_TrophySuper.Count; i++)
			{
				AddEmpty(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS);
			}
		}
		
		if(pInfo.m_TrophySuper.Count == 0)
		{
			objectSuperEmpty.SetActive(true);
			objectSuperScroll.SetActive(false);
		}
		else
		{
			objectSuperEmpty.SetActive(false);
			objectSuperScroll.SetActive(true);
		}
		
		gridSuper.Reposition();
	}
	
	public void AddTrophy(CTrophy pInfo, Constant.LEAGUE_TYPE eType, int nCount)
	{
		// Ranks above 3 create nothing.
		if(pInfo.bRanking > 3)
			return;
		
		GameObject pObject = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Achievement/Trophy_Prefab"));
		// The object is named after its index in the source list, e.g. "0".
		pObject.name = nCount + string.Empty;
		
		Trophy_Setter pSet = pObject.GetComponent<Trophy_Setter>();
		
		pSet.UpdateUI(pInfo, eType);
		
		if(eType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
		{
			pObject.transform.parent = gridNormal.transform;
		}
		else if(eType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
		{
			pObject.transform.parent = gridCup.transform;
		}
		else
		{
			// Any type other than normal or cup goes to the champions grid.
			pObject.transform.parent = gridSuper.transform;
		}
		
		pObject.transform.localScale = new Vector3(1f, 1f, 1f);
		// Reset to the grid origin with z -1; the grid's Reposition later sets x and y.
		pObject.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
		
		// The prefab's own UIPanel, if any, is removed after parenting.
		UIPanel pPanel = pObject.GetComponent<UIPanel>();
		
		if(pPanel != null)
		{
			Destroy(pPanel);
		}
	}
	
	public void AddEmpty(Constant.LEAGUE_TYPE eType)
	{
		GameObject pObject = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Achievement/TrophyEmpty_Prefab"));
		// Every empty placeholder shares the name "TrophyEmpty".
		pObject.name = "TrophyEmpty";
		
		if(eType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
		{
			pObject.transform.parent = gridNormal.transform;
		}
		else if(eType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
		{
			pObject.transform.parent = gridCup.transform;
		}
		else
		{
			pObject.transform.parent = gridSuper.transform;
		}
		
		pObject.transform.localScale = new Vector3(1f, 1f, 1f);
		pObject.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
		
		UIPanel pPanel = pObject.GetComponent<UIPanel>();
		
		if(pPanel != null)
		{
			Destroy(pPanel);
		}
	}
}
