/*
 * Builds the scrollable day-by-day PvP schedule: a pool of 31 day items, one per day of the month,
 * filled from the normal, champions, cup and friendly lists by match day and shown only when not
 * empty. CutDown shrinks the panel's clipping and scrollbar as the calendar opens. Focus calls
 * highlight one day item and pass the index to calenderMgr. Steps that move the panel save
 * scrollValue, reset the position and then restore the value.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoPvPCreateSchedule : MonoBehaviour {
	public GameObject	goGrid;
	public UIScrollBar  scrollBar;
	
	public GameObject	scheduleDatePrefab;
	public float        scrollBarScaleYoffset = -210f;
	/// <summary>
	/// Clip range with the calendar fully collapsed; CutDown subtracts from it.
	/// </summary>
	public Vector4 panelClipRange = new Vector4(0.0f, -268.5f, 1116.0f, 537.0f);    //#1 for FullSchedule Position
	public float fullPostionY = 207.0f;                                             //#1 for FullSchedule Position

	public SpringPanel springPanel;
	public MoCalenderDayMgr calenderMgr;

	public bool managerCanBeClicked = true;

	private MoPvPTodayItem[] dayScheduleList;
	public  MoPvPScheduleManager.PvPType nowPvPType = MoPvPScheduleManager.PvPType.MySchedule;
	/// <summary>
	/// -1 means no day has been focused yet.
	/// </summary>
	private int iNowIndex = -1;
	private bool goTodayAtFirst = false;
	public bool GoTodayAtFirst {
		set{goTodayAtFirst = value;}
	}
	private UIDraggablePanel draggablePanel;
	/// <summary>
	/// Index of the last non-empty day from the latest SetTypeSchedule; it is also 0 when no day
	/// has matches.
	/// </summary>
	private int nLastMatchDayIndex = 0;
	public int LastMatchDayIndex{
		get{return nLastMatchDayIndex;}
	}
	private F1GridItemClipping itemClipping;
	void Awake()
	{
		draggablePanel = springPanel.GetComponent<UIDraggablePanel>();

		itemClipping = this.GetComponent<F1GridItemClipping>();
		// The clipping helper is reused or added, and stays disabled until SetTypeSchedule has
		// laid out the grid; grid layout there goes through itemClipping.Reposition rather than
		// the UITable.
		if (itemClipping == null) itemClipping = this.gameObject.AddComponent<F1GridItemClipping>();
		itemClipping.panel = springPanel.GetComponent<UIPanel>();
		itemClipping.enabled = false;
		itemClipping.hack_itemX = 532f;
		UITable table = goGrid.GetComponent<UITable>();
		if (table != null)
			table.enabled = false;
	}
	/// <summary>
	/// Each handled type clears the pool before filling it; an unhandled value leaves the list as
	/// it was. Only the friend view also scrolls back to the top.
	/// </summary>
	public void AddSchedule(MoPvPScheduleManager.PvPType nType){
		nowPvPType = nType;
		if(nType == MoPvPScheduleManager.PvPType.MySchedule){
			ResetScheduleList();
			PVPInfo info = UserManager.UniqueInstance.PvpInfo;
			SetTypeSchedule(info.m_lLeagueNormal, info.m_lLeagueChamps, info.m_lLeagueCup, info.m_lFriendlyMatch);
		}else if(nType == MoPvPScheduleManager.PvPType.FriendSchedule){
			ResetScheduleList();
			scrollBar.scrollValue = 0.0f;
			FriendLeagueInfo info = UserManager.UniqueInstance.FriendLeagueInfo;
			SetTypeSchedule(info.m_lLeagueNormal, info.m_lLeagueChamps, info.m_lLeagueCup, info.m_lFriendlyMatch);
		}else if(nType == MoPvPScheduleManager.PvPType.OtherSchedule){
			ResetScheduleList();
			FriendLeagueInfo info = OtherManager.UniqueInstance.GetOtherInfo().FriendLeagueInfo;
			SetTypeSchedule(info.m_lLeagueNormal, info.m_lLeagueChamps, info.m_lLeagueCup, info.m_lFriendlyMatch);
		}
	}

	void ResetScheduleList(){
		nLastMatchDayIndex = 0;
		// The 31 items are created once; later calls only clear and hide them. Names are
		// zero-padded, so item 7 is "ScheduleDate007".
		if(dayScheduleList == null){
			dayScheduleList = new MoPvPTodayItem[31];
			GameObject obj = null;
			MoPvPTodayItem todayItem = null;
			for(int i = 0; i < 31; ++i){
				obj = (GameObject)Instantiate(scheduleDatePrefab);
				obj.name = "ScheduleDate"+i.ToString("D3");
				obj.transform.parent = goGrid.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				todayItem = obj.GetComponent<MoPvPTodayItem>();
				// Days is zero-based: index i holds day i + 1.
				todayItem.Days = i;
				dayScheduleList[i] = todayItem;
			}
		}

		for(int i = 0; i < dayScheduleList.Length; ++i){
			dayScheduleList[i].ClearSchedule();
			dayScheduleList[i].gameObject.SetActive(false);
		}
	}

	void _AddScheduleList(List<SingleLeague> leagueList){
		SingleLeague leagueInfo = null;
		for(int i = 0 ; i < leagueList.Count; ++i){
			leagueInfo = leagueList[i];
			// Leagues missing either user are left out of the day items.
			if (leagueInfo.homeUser == null || leagueInfo.awayUser == null){
				continue;
			}
			// Day - 1 maps days 1 to 31 onto indices 0 to 30, so a match on the 15th goes to index
			// 14; entries build up until ResetScheduleList clears them.
			dayScheduleList[leagueInfo.stMatchTime.Day-1].DayLeague.Add(leagueInfo);
		}
	}

	public void SetTypeSchedule(List<SingleLeague> lNormal, List<SingleLeague> lChamps, List<SingleLeague> lCups, List<SingleLeague> lFriendly){
		itemClipping.enabled = false;
		float scValue = scrollBar.scrollValue;
		scrollBar.scrollValue = 0.0f;
		draggablePanel.transform.localPosition = Vector3.zero;
		draggablePanel.ResetPosition();
		_AddScheduleList(lNormal);
		_AddScheduleList(lChamps);
		_AddScheduleList(lCups);
		_AddScheduleList(lFriendly);

		// This total still counts leagues skipped above for a missing user.
		int totalGameCount = lNormal.Count + lChamps.Count + lCups.Count + lFriendly.Count;
		
		nLastMatchDayIndex = 0;
		for (int i = 0; i < dayScheduleList.Length; ++i){
			if(dayScheduleList[i].isEmpty == false){
				dayScheduleList[i].gameObject.SetActive(true);
				dayScheduleList[i].Build(OnScheduleTimeFocus, managerCanBeClicked, totalGameCount);
				// After the loop this holds the highest non-empty index.
				nLastMatchDayIndex = i;
			}
		}
		itemClipping.Reposition(goGrid.transform);
		draggablePanel.transform.localPosition = Vector3.zero;
		draggablePanel.ResetPosition();
		scrollBar.scrollValue = scValue;

		// Applying the calendar state again calls CutDown, which resizes the clipping for the
		// rebuilt list.
		calenderMgr.hideButton.Refresh();
		itemClipping.enabled = true;
	}

	public void CutDown(float _cutDown) {	
		if (draggablePanel == null)
			draggablePanel = springPanel.GetComponent<UIDraggablePanel>();
		XformExtension.SetLocalPositionY(transform, fullPostionY-_cutDown);

		float scValue = scrollBar.scrollValue;
		scrollBar.scrollValue = 0.0f;
		// With a cut-down of 280 the clip becomes (0, -128.5, 1116, 257): the centre rises by half
		// the removed height, so the top edge stays at 0; the scrollbar background gets a y scale
		// of 257 - 210 = 47 and the list moves to y 207 - 280 = -73.
		Vector4 newClipRange = panelClipRange + new Vector4(0.0f, _cutDown * 0.5f, 0.0f, -_cutDown);
		XformExtension.SetLocalScaleY(scrollBar.background.transform, newClipRange.w + scrollBarScaleYoffset);
		draggablePanel.panel.clipRange = newClipRange;
		draggablePanel.transform.localPosition = Vector3.zero;
        draggablePanel.ResetPosition();
		scrollBar.scrollValue = scValue;
	}

	public void SetFocusDateItem(int iIndex){
		// Out-of-range or empty days are ignored, and the current focus is kept.
		if(iIndex < 0 || iIndex >= dayScheduleList.Length)
			return;

		MoPvPTodayItem nowDateItem = dayScheduleList[iIndex];
		if(nowDateItem.isEmpty == true)
			return;

		// The old item loses its highlight only if it still has matches.
		if(iNowIndex >= 0){
			MoPvPTodayItem oldDateItem = iNowIndex < 0 ? null : dayScheduleList[iNowIndex];
			if(oldDateItem.isEmpty == false)
				oldDateItem.SetFocusEffect(false);
		}
		
		iNowIndex = iIndex;
		nowDateItem.SetFocusEffect(true);
	}

	public MoPvPTodayItem GetDateItem(int index){
		return dayScheduleList[index];
	}

	public void Refresh(){
		float scValue = scrollBar.scrollValue;
		draggablePanel.ResetPosition();
		goGrid.GetComponent<UITable>().Reposition();
		scrollBar.scrollValue = scValue;
	}

	void Update() {
		if(goTodayAtFirst == true)
		{
			goTodayAtFirst = false;
		}
    }

	private void OnScheduleTimeFocus(int _index)
	{
		SetFocusDateItem(_index);
		// Passed to each day item's Build, so tapping a day focuses it both in this list and in
		// the calendar.
		calenderMgr.FocusDayButton(_index);
	}
}
