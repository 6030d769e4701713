/*
 * Builds the month's schedule list. Thirty-one day entries are created once. Each refresh takes
 * the league lists of the player, a friend or another user, files every match under the entry for
 * its day of the month and shows only the days that got matches. A refresh clears all days, checks
 * in debug builds for two matches at the same minute, fills and redraws the days, repositions the
 * grid and puts the scroll bar back where it was. One day entry can also be highlighted as the
 * current day.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PvPCreateSchedule : MonoBehaviour {

    public  GameObject goGrid;                  //grid(ScheduleList)
    public  UIF1Grid grid;                      //

    public UIDraggablePanel draggablePanel;     //날짜에 따른 동일한 yaxis 값을 정확하게 잡을 수 있는 instance
    public UIScrollBar scrollBar;               //Sliding bar 최신 값을 유지하기 위한 instance

    /// <summary>
    /// Index i holds the entry for day i + 1; _InitializeComponents fills it with 31 entries, and
    /// every method here indexes into it.
    /// </summary>
    public PvPTodayItem[] dayScheduleList = null;    //해당일에 들어와 있는 스케쥴 단위

    /// <summary>
    /// Scroll value saved before a refresh and written back after the grid is repositioned, so a
    /// refresh leaves the list where the user had it.
    /// </summary>
    public float fTempScroll;                    //Sliding bar 최신상태를 유지하기 위한 변수
    /// <summary>
    /// Day number (1 to 31) that is currently highlighted, or -1 before any day has been
    /// highlighted.
    /// </summary>
    public int iNowIndex         = -1;         //최신화 되고 있는 당일을 표시하기 위함

    GameObject CreateScheduleDate()
    {
        GameObject scheduleDate = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/PvP_Prefab/ScheduleDate"));
        return scheduleDate;
    }

    //type 1:mine, 2:friend, 3:other
    public void AddSchedule(int nType)
    {
        // Only types 1 to 3 pass; anything else asserts and returns without touching the list.
        if (nType < 1 || nType >= 4)
        {
            Debug.Assert(false, "ScheduleType or LeagueID is NULL.");
            return;
        }

        if (nType == (int)Constant.PVP_RECEIVE_TYPE.RECEIVE_TYPE_MINE)
        {
            // Each branch reads the normal, champs, cup and friendly lists from a different source
            // and hands them to the same refresh.
            PVPInfo pvpInfo = Singleton<UserManager>.UniqueInstance.PvpInfo;
            SetTypeSchedule(pvpInfo.m_lLeagueNormal
                          , pvpInfo.m_lLeagueChamps
                          , pvpInfo.m_lLeagueCup
                          , pvpInfo.m_lFriendlyMatch);
        }
        else if (nType == (int)Constant.PVP_RECEIVE_TYPE.RECEIVE_TYPE_FRIEND)
        {
            FriendLeagueInfo friendLeagueInfo = Singleton<UserManager>.UniqueInstance.FriendLeagueInfo;
            SetTypeSchedule(friendLeagueInfo.m_lLeagueNormal
                          , friendLeagueInfo.m_lLeagueChamps
                          , friendLeagueInfo.m_lLeagueCup
                          , friendLeagueInfo.m_lFriendlyMatch);
        }
        else if (nType == (int)Constant.PVP_RECEIVE_TYPE.RECEIVE_TYPE_OTHER)
        {
            FriendLeagueInfo friendLeagueInfo = Singleton<OtherManager>.UniqueInstance.GetOtherInfo().FriendLeagueInfo;
            SetTypeSchedule(friendLeagueInfo.m_lLeagueNormal
                , friendLeagueInfo.m_lLeagueChamps
                , friendLeagueInfo.m_lLeagueCup
                , friendLeagueInfo.m_lFriendlyMatch);
        }
        else
        {
            Debug.Assert(false, "Unknown Command. That command is failed by Permitting.");
        }
    }
    
    //전체에서 해당 array 단위 list만 지우는 것
    void ResetScheduleList()
    {
        // Empties every day's matches and rows and hides all 31 entries, so a day that gets no new
        // matches stays hidden.
        for( int i = 0; i < dayScheduleList.Length; i++ )
        {
            dayScheduleList[i].Clear();
            dayScheduleList[i].gameObject.SetActive(false);
        }
    }

    void _AddScheduleList(List<SingleLeague> leagueList)
    {
        SingleLeague singleLeague = null;
        for( int i = 0; i < leagueList.Count; i++ )
        {
            singleLeague = leagueList[i];
            // A match missing either side is not filed at all.
            if( singleLeague.homeUser == null || singleLeague.awayUser == null )
                continue;

            // The day of the month picks the slot, e.g. a match on the 15th goes to index 14; the
            // month itself plays no part here.
            dayScheduleList[singleLeague.stMatchTime.Day - 1].lDayLeague.Add(singleLeague);
        }
    }

    public void SetTypeSchedule( List<SingleLeague> lNormal
                                , List<SingleLeague> lChamps
                                , List<SingleLeague> lCups
                                , List<SingleLeague> lFriendly )
    {
        //dayScheduleList Clear + 날짜 초기화 하는 기능
        ResetScheduleList();

        //sliding bar 위치를 최신상태에 유지
        fTempScroll = scrollBar.scrollValue;
        //sliding panel이 대소문자로 처음으로 위치하도록(달에 따른 값 조정)
        draggablePanel.ResetPosition();

        // Runs before any list is filed, so a conflict dialog describes the incoming data.
        _CheckConflictMatch(lNormal, lChamps, lCups, lFriendly);

        _AddScheduleList(lNormal);
        _AddScheduleList(lChamps);
        _AddScheduleList(lCups);
        _AddScheduleList(lFriendly);

        // Only days that received matches are shown and drawn; the reset above has already hidden
        // the rest.
        for( int i = 0; i < dayScheduleList.Length; i++ )
        {
            if( dayScheduleList[i].isEmpty )
            {
                continue;
            }
            dayScheduleList[i].gameObject.SetActive(true);
            dayScheduleList[i].SetData();
        }

        //그리드 리포지션으로 scheduleDate 정렬
        grid.Reposition();
        //sliding bar 최신상태로 리턴
        scrollBar.scrollValue = fTempScroll;
    }

    /// <summary>
    /// Debug builds only. Reports each match whose day, hour and minute already belong to an
    /// earlier match in any of the lists, then dumps every list to the log if at least one clash
    /// was found.
    /// </summary>
    void _CheckConflictMatch(params List<SingleLeague>[] leagueListS)
    {
        if (!Util.IsDebugBuild)
        {
            return;
        }

        HashSet<int> hashTimeUidSets = new HashSet<int>();

        bool bIsConflicted = false;

        for(int i = 0; i < leagueListS.Length; ++i)
        {
            List<SingleLeague> leagues = leagueListS[i];
            for(int j = 0; j < leagues.Count; ++j)
            {
                SingleLeague leagueInfo = leagues[j];
                DateTime dt = leagueInfo.stMatchTime;
                // Key built from day, hour and minute, e.g. the 3rd at 14:05 gives (3 × 24 + 14) ×
                // 60 + 5 = 5165.
                int iTimeUid = dt.Day * 24;
                iTimeUid = (iTimeUid + dt.Hour) * 60;
                iTimeUid = iTimeUid + dt.Minute;


                if( hashTimeUidSets.Contains(iTimeUid) )
                {
                    string detail = string.Format("type: {0} id: {1}, date{2:s}"
                                        , leagueInfo.nLeagueType
                                        , leagueInfo.nLeagueID
                                        , dt);

                    // One dialog per clashing match; the first match seen at a given key is not
                    // reported, only the later ones.
                    Util.AddMessageBox("Conflicted match time!\n" + detail, MessageBox.TYPE.OK);

                    bIsConflicted = true;
                }
                else
                {
                    hashTimeUidSets.Add(iTimeUid);
                }
            }
        }

        if (bIsConflicted)
        {
            _PrintOutLeqgue(leagueListS);
        }
    }

    void _PrintOutLeqgue(params List<SingleLeague>[] leagueListS)
    {
        Debug.LogWarning("Start");
        for (int i = 0; i < leagueListS.Length; ++i)
        {
            // Lists are numbered in call order; from SetTypeSchedule that is 0 normal, 1 champs, 2
            // cups, 3 friendly.
            Debug.LogWarning("League [" + i + "]" );

            List<SingleLeague> leagues = leagueListS[i];

            for (int j = 0; j < leagues.Count; ++j)
            {
                SingleLeague leagueInfo = leagues[j];

                string detail = string.Format("type: {0} id: {1}, date{2:s}"
                                    , leagueInfo.nLeagueType
                                    , leagueInfo.nLeagueID
                                    , leagueInfo.stMatchTime);
                Debug.LogWarning(i + " " + detail);
            }
        }
    }

	// Use this for initialization
	void Start () 
    {
	}
	
    //GameObject의 Childeren List 지우기
    void DeleteChildObject()
    {
        // The child count is read once before the loop; the children are then destroyed and
        // detached from the grid.
        for (int i = goGrid.transform.childCount, childIndex = 0; childIndex < i; childIndex++ )
        {
            Transform child = goGrid.transform.GetChild(childIndex);
            GameObject.DestroyObject(child.gameObject);
        }
        goGrid.transform.DetachChildren();
    }

    //Grid사이즈 최신화 및 스크롤위치 최신값으로 유지잡기
    public void ScheduleReposition()
    {
        // Repositions both the stored grid and the grid component on goGrid, writes back the saved
        // scroll value and forces the bar to apply it; each ScheduleDate calls this when it
        // starts.
        grid.Reposition();
        goGrid.GetComponent<UIF1Grid>().Reposition();
        scrollBar.scrollValue = fTempScroll;
        scrollBar.ForceUpdate();
    }

    //포커스가 맞춰진 날짜가 지나갈 시에 가리키는 것
    //현재 해당일자를 explicit 하게 드러내려고 하는?
    public void SetFocusDateItem(int iDay)
    {
        // Days outside 1 to 31 are ignored.
        if( iDay < 1 || iDay > 31 )
        {
            return;
        }

        // The previous day loses its highlight only if it still has matches.
        if (iNowIndex != -1 && !dayScheduleList[iNowIndex-1].isEmpty)
        {
            dayScheduleList[iNowIndex - 1].SetFocusEffect(false);
        }


        // An empty day gets no highlight and does not become current, so iNowIndex keeps its old
        // value.
        if ( !dayScheduleList[iDay-1].isEmpty )
        {
            dayScheduleList[iDay-1].SetFocusEffect(true);
            iNowIndex = iDay;
        }

    }

	/// <summary>
	/// Editor context-menu action that builds the 31 day entries under the grid and fills
	/// dayScheduleList; refreshes index into that array, so it has to have been run first.
	/// </summary>
	[ContextMenu("초기화하기")]
	void _InitializeComponents()
	{
		grid = goGrid.GetComponent<UIF1Grid>();
		draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(grid.gameObject);

		const int DAY_COUNTS = 31;
		
		dayScheduleList = new PvPTodayItem[DAY_COUNTS];

		GameObject scheduleDate = null;
		PvPTodayItem todayItem = null;

		for(int i = 0; i < DAY_COUNTS; ++i )
		{
			scheduleDate = CreateScheduleDate();
			// Names run from ScheduleDate01 to ScheduleDate31 and iNum from 1 to 31, matching
			// index i + 1.
			scheduleDate.name = "ScheduleDate" + (i + 1).ToString("D2");
			scheduleDate.transform.parent = goGrid.transform;
			scheduleDate.transform.localScale = Vector3.one;
			scheduleDate.transform.localPosition = Vector3.zero;

			todayItem = scheduleDate.GetComponent<PvPTodayItem>();
			todayItem.iNum = i + 1;

			dayScheduleList[i] = todayItem;
		}
	}
}
