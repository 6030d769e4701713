/*
 * Builds the normal-league standings table when the component starts. It first hides and detaches
 * any existing rows, then instantiates one row for each entry in the user manager's normal user
 * list, and finally asks the grid to reposition.
 */
using UnityEngine;

public class MoLeagueStandings : MonoBehaviour 
{
	public GameObject leagueStaningsItemPrefab;
	public UIGrid gridObject;

	void Start()
	{
		OnUpdateData();
	}

	void OnUpdateData()
	{
		DetachList();

		LeagueInfo info = Singleton<UserManager>.UniqueInstance.LeagueInfo;
		for(int i=0; i < info.m_lNormalUserInfo.Count; i++)
		{
			// The rank here is zero-based; the row itself displays rank+1.
			int rank = info.m_lNormalUserInfo[i].GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.NEW_RANK);

			AddStandingItem(rank, info.m_lNormalUserInfo[i]);
		}
		gridObject.repositionNow = true;
	}

	void AddStandingItem(int grade, SimpleUserInfo info)
	{
		GameObject item = (GameObject)Instantiate(leagueStaningsItemPrefab);
		item.transform.parent = gridObject.transform;
		// D2 pads the rank, so rank 3 gives the name Item_03.
		item.name = "Item_" + grade.ToString("D2");
		item.transform.localPosition = Vector3.zero;
		item.transform.localScale = new Vector3(1f, 1f, 1f);

		item.SetActive(true);
		item.GetComponent<MoLeagueStandingsItem>().SetData(grade, info);
	}

	/// <summary>
	/// Old rows are deactivated and detached from the grid, not destroyed.
	/// </summary>
	void DetachList()
	{
		for(int i=0; i < gridObject.transform.childCount; i++)
		{
			gridObject.transform.GetChild(i).gameObject.SetActive(false);
		}
		gridObject.transform.DetachChildren();
	}
}
