/*
 * Manages seventeen standings rows for the normal league. Awake gathers them into SetterArray.
 * OnUpdateData fills one row per user, placing each user by rank rather than list order, and hides
 * the rest. The two form methods forward to rows that are currently active, so rows hidden by
 * OnUpdateData are skipped.
 */
using UnityEngine;

public class RankingLeagueStandingsController : MonoBehaviour 
{
	public RankingLeagueStandingsSetter Setter1;
	public RankingLeagueStandingsSetter Setter2;
	public RankingLeagueStandingsSetter Setter3;
	public RankingLeagueStandingsSetter Setter4;
	public RankingLeagueStandingsSetter Setter5;
	public RankingLeagueStandingsSetter Setter6;
	public RankingLeagueStandingsSetter Setter7;
	public RankingLeagueStandingsSetter Setter8;
	public RankingLeagueStandingsSetter Setter9;
	public RankingLeagueStandingsSetter Setter10;
	public RankingLeagueStandingsSetter Setter11;
	public RankingLeagueStandingsSetter Setter12;
	public RankingLeagueStandingsSetter Setter13;
	public RankingLeagueStandingsSetter Setter14;
	public RankingLeagueStandingsSetter Setter15;
	public RankingLeagueStandingsSetter Setter16;
	public RankingLeagueStandingsSetter Setter17;
		
	public RankingLeagueStandingsSetter[] SetterArray;
	
	void Start ()
	{
		
	}
	
    void Awake()
	{		
		SetterArray = new RankingLeagueStandingsSetter[]{Setter1, Setter2, Setter3, Setter4, Setter5, 
														 Setter6, Setter7, Setter8, Setter9, Setter10,
														 Setter11, Setter12, Setter13, Setter14, Setter15,
														 Setter16, Setter17};
								
    }
	
	void Update ()
	{
		
	}
	
	public void OnUpdateData()
	{
		LeagueInfo m_LeagueInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo;
		
		for(int i=0; i<m_LeagueInfo.m_lNormalUserInfo.Count; i++)
		{
			// The NEW_RANK value is used directly as a 0-based row index, so it must fall in
			// 0..16. Two users with the same rank write to the same row, and the later one wins.
			int nNewRank = m_LeagueInfo.m_lNormalUserInfo[i].GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.NEW_RANK);
			SetterArray[nNewRank].DateSet(m_LeagueInfo.m_lNormalUserInfo[i]);
		}
		
		// Hides rows from index Count onward, which assumes the users' ranks fill rows 0..Count-1.
		// This method never reactivates a row.
		for(int i=m_LeagueInfo.m_lNormalUserInfo.Count; i<SetterArray.Length; i++)
		{
			SetterArray[i].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Forwards only to rows whose own active flag is set, using activeSelf, which ignores the
	/// state of the parent objects.
	/// </summary>
	public void OnUpdateFormBackground(SingleLeague Data)
	{
		foreach(RankingLeagueStandingsSetter TempSetter in SetterArray)
		{
			if(TempSetter.gameObject.activeSelf == true)
			{				
				TempSetter.OnUpdateFormBackground(Data);
			}
		}
	}
	
	public void OnChangeOriginForm()
	{
		foreach(RankingLeagueStandingsSetter TempSetter in SetterArray)
		{
			if(TempSetter.gameObject.activeSelf == true)
			{
				TempSetter.OnChangeOriginForm();
			}
		}
	}
}
