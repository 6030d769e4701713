/*
 * Each time its tab is shown, rebuilds one now-playing day item: the first normal league whose
 * match is simulating or pending, plus every champions and cup match on the same day of the month.
 * With no such league it shows noMatchObject instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoPvPNowPlayingManager : MonoBehaviour 
{
	public GameObject noMatchObject;
	public GameObject scheduleObject;
	public GameObject scheduleDatePrefab;

	MoTabContent tabContent;

	void Start () 
	{
		tabContent = GetComponent<MoTabContent>();
		// postChecked is hooked in Start, so the list is rebuilt on each tab check rather than
		// once.
		tabContent.postChecked = OnPostChecked;
	}
	
	void OnPostChecked () 
	{
		DeleteChildObject();

		PVPInfo pvpInfo = UserManager.UniqueInstance.PvpInfo;
		
		List<SingleLeague> leagueList = new List<SingleLeague>();

		for(int i=0; i<pvpInfo.m_lLeagueNormal.Count; i++)
		{
			if(pvpInfo.m_lLeagueNormal[i].eMatchState == MATCHSTATE.MATCH_SIMULATING || 
			   pvpInfo.m_lLeagueNormal[i].eMatchState == MATCHSTATE.MATCH_PENDING)
			{
				leagueList.Add(pvpInfo.m_lLeagueNormal[i]);

				for(int j=0; j<pvpInfo.m_lLeagueChamps.Count; j++)
				{
					// Only the day of the month is compared, so matches on the same date in
					// another month would also be added.
					if(pvpInfo.m_lLeagueNormal[i].stMatchTime.Day == pvpInfo.m_lLeagueChamps[j].stMatchTime.Day)
					{
						leagueList.Add(pvpInfo.m_lLeagueChamps[j]);
					}
				}

				for(int j=0; j<pvpInfo.m_lLeagueCup.Count; j++)
				{
					if(pvpInfo.m_lLeagueNormal[i].stMatchTime.Day == pvpInfo.m_lLeagueCup[j].stMatchTime.Day)
					{
						leagueList.Add(pvpInfo.m_lLeagueCup[j]);
					}
				}
				// Stops at the first qualifying normal league.
				break;
			}
		}

		if(leagueList.Count == 0)
		{
			noMatchObject.SetActive(true);
		}
		else
		{
			noMatchObject.SetActive(false);

			GameObject obj = (GameObject)Instantiate(scheduleDatePrefab);
			obj.name = "ScheduleDate_NowPlaying";
			obj.transform.parent = scheduleObject.transform;
			obj.transform.localScale = new Vector3(1,1,1);
			obj.transform.localPosition = new Vector3(0,0,0);
			obj.SetActive(true);

			MoPvPTodayItem todayItem = obj.GetComponent<MoPvPTodayItem>();
			// The item gets only the league list; no Build call is made here.
			todayItem.DayLeague = leagueList;		
		}
	}

	void DeleteChildObject()
	{
		// The child count is read once. DestroyObject is deferred to the end of the frame, so
		// children stay at their indices during the loop, and DetachChildren then removes them
		// from the parent at once.
		for(int nCount=scheduleObject.transform.childCount, i=0; i<nCount; i++)
		{
			Transform childObject = scheduleObject.transform.GetChild(i);
			
			DestroyObject(childObject.gameObject);
		}
		scheduleObject.transform.DetachChildren();
	}
}
