/*
 * Base for the schedule screens. On Start it builds the calendar for the current server time and
 * then calls the Init hook. Awake connects the tab's postChecked to the overridable OnPostChecked.
 * SetData refills the schedule list and marks the calendar for the given type.
 */
using UnityEngine;

public class MoPvPScheduleManager : MonoBehaviour
{
	public enum PvPType
	{
		MySchedule = 1,
		FriendSchedule = 2,
		OtherSchedule = 3,
	}

	[System.Serializable]
	public class CalendarTitle{
		public HorizontalLayout layout;
		public UILabel labelMonth;
		public UILabel labelYear;

		public void SetTitle(int nYear, int nMonth){
			labelYear.text = nYear.ToString();
			// The month string ID is 70019 plus the month, so March gives 70022.
			labelMonth.stringId = 70019+nMonth;
			layout.Reposition();
		}
	}
	public MoCalenderDayMgr                calendarDays = null;
	public MoPvPCreateSchedule             scheduleList = null;

	[SerializeField] protected MoTabContent                tabContent    = null;
	public CalendarTitle calendarTitle;

	public Constant.PVP_RECEIVE_TYPE    pvpType;

	void Awake()
	{
		if (tabContent != null)
		{
			tabContent.postChecked = OnPostChecked;
		}
	}

	void Start()
	{
		CreateCalender(ServerTimer.Now);
		Init();
	}

	protected virtual void Init() {}

	protected virtual void OnPostChecked() {}

	protected void CreateCalender(System.DateTime _date)
	{	
		calendarTitle.SetTitle(_date.Year, _date.Month);
		calendarDays.Build(_date);
	}

	public void SetData(Constant.PVP_RECEIVE_TYPE iPvPType)
	{
		// The cast maps by numeric value, so each receive type must share its number with the
		// PvPType member it stands for (1, 2 or 3).
		scheduleList.AddSchedule((PvPType)iPvPType);
		calendarDays.MarkSchedule((PvPType)iPvPType, ServerTimer.Now);
	}

	[ContextMenu("Sub-component 캘린더 새로고침.")]
	protected void LinkSubComponents()
	{
		calendarDays = GetComponentInChildren<MoCalenderDayMgr>();
		scheduleList = GetComponentInChildren<MoPvPCreateSchedule>();		
		calendarDays.scheduleCreator = scheduleList;
		scheduleList.calenderMgr = calendarDays;
		tabContent = GetComponent<MoTabContent>();	
	}
}
