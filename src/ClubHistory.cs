/*
 * Builds the club history list. Incoming records are added to the kept list and sorted newest
 * season first. Each league-season record becomes one row, with that season's cup and champions
 * records placed beside it. CreateHistoryItem instantiates the row prefab under the grid and hands
 * the three records to ClubHistoryItemInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClubHistory : MonoBehaviour 
{

	public F1GridHelper ListGrid;
	public GameObject goNoHistory;
	
	/// <summary>
	/// Grows with every InitClubHistory call and is never cleared here, so repeated calls add the
	/// earlier records again.
	/// </summary>
	public List<ClubHistoryData>	lHistoryData	=	new List<ClubHistoryData>();
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void	InitClubHistory(List<ClubHistoryData> lData)
	{
		lHistoryData.AddRange(lData);
		lHistoryData.Sort();
		
		ListGrid.RemoveChild();
		
		// The grid is already cleared when the notice is shown; the notice is not hidden again
		// when records exist.
		if(lHistoryData.Count == 0)
		{
			goNoHistory.SetActive(true);
			return;
		}
		
		for(int i =0; i < lHistoryData.Count; i++)
		{
			ClubHistoryData pNormal 	= null;
			ClubHistoryData pCup		= null;
			ClubHistoryData pSuper		= null;
			
			bool	bIsDuplicateData	=	false;
			
			// Only normal league records start a row; cup and champions records are picked up by
			// the scan below.
			if(lHistoryData[i].eLeagueType != Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
				continue;
			else
			{
				pNormal = lHistoryData[i];
			}
			
			if( pNormal == null)
				return;

			
			// Scans only later entries of the same year and month; if several cup or champions
			// records match, the last one found wins.
			for(int j = i+ 1; j< lHistoryData.Count; j ++)
			{
				if(pNormal.nSeasonYear == lHistoryData[j].nSeasonYear &&
				   pNormal.nSeasonMonth == lHistoryData[j].nSeasonMonth)
				{
					if(lHistoryData[j].eLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL &&
					   lHistoryData[j].nLeagueLevel == lHistoryData[i].nLeagueLevel)
					{
						// A later normal record with the same season and level marks this one as a
						// duplicate, so only the last such record gets a row.
						bIsDuplicateData	=	true;
						Debug.LogWarning("Duplicate Data");
					}
					
					if( lHistoryData[j].eLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
					{
						pCup	=	lHistoryData[j];
					}
					else if(lHistoryData[j].eLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
					{
						pSuper	=	lHistoryData[j];
					}
				}
				
			}
			
			if(!bIsDuplicateData)
				CreateHistoryItem(i,pNormal, pCup, pSuper);
		}
		
		ListGrid.Reposition();
	}
	
	public void CreateHistoryItem(int iNum,ClubHistoryData pNormal, ClubHistoryData pCup, ClubHistoryData pSuper)
	{
		GameObject goCopy	=	(GameObject)Instantiate(Resources.Load("Prefabs/Panel_ClubHistory"));
	
		goCopy.transform.parent 		= ListGrid.transform;
		Vector3 tempVec 				= goCopy.transform.localPosition;
		goCopy.transform.localPosition 	= new Vector3(tempVec.x, tempVec.y, 0f);

		// The name uses the sorted list index padded to three digits, e.g. index 7 gives
		// "History007"; skipped records leave gaps in the numbering.
		goCopy.name				 		= "History" + iNum.ToString("D3");
		goCopy.transform.localScale 	= Vector3.one;
		
		ClubHistoryItemInfo pItemInfo 	= goCopy.GetComponent<ClubHistoryItemInfo>();
		
		pItemInfo.SetHistoryData(pNormal, pCup, pSuper);
	}
}
