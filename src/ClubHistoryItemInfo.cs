/*
 * Fills one history row: the season and league headers come from the league record. Then one panel
 * each shows the league, cup and champions results, with an empty layout when cup or champions
 * data is missing.
 */
using UnityEngine;

public class ClubHistoryItemInfo : MonoBehaviour 
{

	public ClubHistoryLeagueInfo goNormal;
	public ClubHistoryLeagueInfo goCup;
	public ClubHistoryLeagueInfo goSuper;
	
	public UILabel	labelSeasonTitle;
	public UILabel	labelLeague;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public	void SetHistoryData(ClubHistoryData pNormal, ClubHistoryData pCup, ClubHistoryData pSuper)
	{
		string sSeasonTitle	=	Singleton<StringTable>.UniqueInstance.GetString(91005013);
		string sLeagueTitle	=	Singleton<StringTable>.UniqueInstance.GetString(91005014);
		// pNormal must not be null. The title reads year, dot, two-digit month, e.g. year 5 month
		// 3 gives "5.03", then the season text.
		labelSeasonTitle.text = pNormal.nSeasonYear +"."+ pNormal.nSeasonMonth.ToString("D2") +" "+ sSeasonTitle;
		labelLeague.text = sLeagueTitle +pNormal.nLeagueLevel;
		goNormal.SetHistoryLeagueInfo(pNormal);
		
		if(pCup != null)
		{
			goCup.SetHistoryLeagueInfo(pCup);
		}
		else
		{
			goCup.SetEmptyLeagueInfo(Constant.LEAGUE_TYPE.LEAGUETYPE_CUP);
		}
		
		if(pSuper != null)
		{
			goSuper.SetHistoryLeagueInfo(pSuper);
		}
		else
		{
			goSuper.SetEmptyLeagueInfo(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS);
		}
		
	}
}
