/*
 * Lays out a calendar for the server's current month and marks league match days on it. Awake
 * builds the grid once: InitCalender splits the month into Sunday-to-Saturday rows,
 * AddCalenderEmptyWeek creates each row, and CreateCalenderDay creates each day. Each day is
 * stored under its day number in both dictCalenderDay and arrayCalButton. SetCalender and
 * AddCalenderDay read those stores to place league icons, and SetCalButtonState keeps one day
 * selected at a time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Schedule_UI_Calender : MonoBehaviour {
	/// <summary>
	/// Y position of the next week row; InitCalender lowers it by 27 after each row.
	/// </summary>
	public float fCalCorY;
	public GameObject goParent;
	/// <summary>
	/// Maps each day number of the month to its day object; filled once by InitCalender.
	/// </summary>
	public Dictionary<int , GameObject> dictCalenderDay = new Dictionary<int, GameObject>();
	public bool bCheck;
	public CalenderDayButton[] arrayCalButton;
	/// <summary>
	/// Day number of the selected button, or -1 when none is selected.
	/// </summary>
	public int iSelect = -1;
	public bool bCreateObject;
	public bool bStart;
	Color colorWhite_Today = Color.white;
	Color colorOrange_Sunday = new Color(180f/255f, 64f/255f, 0f/255f, 1f);
	Color colorGray_Normal = new Color(92f/255f, 110f/255f, 132f/255f, 1f);
	/// <summary>
	/// Day columns start at x -320 for Sunday and step 106 per weekday, so Saturday sits at 316.
	/// </summary>
	float fStartX = -320f;
	float fMarginX = 106f;
	
	void Awake()
	{
		InitCalender();
	}
	
	void Start () {
	}
	
	void Update()
	{
		// Runs once: after bCreateObject is set, bStart latches and today's button gets its first
		// position.
		if(!bStart)
		{
			if(bCreateObject)
			{
				bCreateObject = false;
				bStart = true;
				DateTime stNow = ServerTimer.Now;
				arrayCalButton[stNow.Day].SetFirstPosition();
				// 로그인이 Main Menu 에서만 이루어 진다고 가정.
			}
		}
	}
	
	/// <summary>
	/// Creates a week row at the current fCalCorY and one day per column from startDay, advancing
	/// iDay for the caller. Dictionary.Add throws if a day number is already present, so the
	/// calendar can only be built once per object.
	/// </summary>
	public void AddCalenderEmptyWeek(int iNum , GameObject goParent , int startDay , int nCount , ref int iDay)
	{
		GameObject pref = Instantiate(Resources.Load("Prefabs/PvP_Prefab/WeekCalender")) as GameObject;
		pref.name = "WeekCalender" + iNum;
		pref.transform.parent = goParent.transform;
		pref.transform.localScale = new Vector3(1f,1f,1f);
		pref.transform.localPosition = new Vector3(0f , fCalCorY , 0f);
		for(int i = startDay ; i < startDay + nCount ; ++i)
		{
			GameObject goCalenderDay = CreateCalenderDay(pref , i , ref iDay);
			dictCalenderDay.Add(iDay , goCalenderDay);
			++iDay;
		}
	}

	public GameObject CreateCalenderDay(GameObject goParent , int iDayofWeek , ref int iDay)
	{
		GameObject pref = Instantiate(Resources.Load("Prefabs/PvP_Prefab/CalenderDay")) as GameObject;
		pref.name = "DaySchedule" + iDay;
		pref.transform.parent = goParent.transform;
		pref.transform.localScale = new Vector3(1f , 1f , 1f);
		
		GameObject goBack = pref.transform.FindChild("Panel_Back").gameObject;
		UILabel uiDayNum = goBack.transform.FindChild("Label_DayNum").GetComponent<UILabel>();
		uiDayNum.text = iDay.ToString();
		
		CalenderDayButton cdb = pref.transform.GetComponent<CalenderDayButton>();

		cdb.iNum = iDay;
		// Indexed by day number, 1 to 31, which is why the array holds 32 entries.
		arrayCalButton[iDay] = cdb;
		DateTime day = ServerTimer.Now;

		// Builds the date from the current server year and month, so iDay has to be a valid day of
		// that month.
		DateTime DayOfBtn = new DateTime(day.Year, day.Month, iDay);

		// Today takes priority over Sunday: a Sunday that is today gets the today colour and type.
		if(iDay == ServerTimer.Now.Day)
		{
			uiDayNum.color = colorWhite_Today;
			cdb.bToday = true;
			cdb.nDayType = Constant.CALENDER_DAY_TYPE.CALENDER_TODAY;
		}
		else if(iDayofWeek == 0)
		{
			uiDayNum.color = colorOrange_Sunday;
			UISprite uiSprBack = goBack.transform.Find ("Sprite_None").GetComponent<UISprite>();
			uiSprBack.spriteName = "calendar_bg_empry";
			cdb.nDayType = Constant.CALENDER_DAY_TYPE.CALENDER_DAYOFF;
		}
		else
		{
			uiDayNum.color = colorGray_Normal;
			UISprite uiSprBack = goBack.transform.Find ("Sprite_None").GetComponent<UISprite>();
			uiSprBack.spriteName = "calendar_bg_empry";
			cdb.nDayType = Constant.CALENDER_DAY_TYPE.CALENDER_WEEKDAY;
		}

		Transform trBack = pref.transform.FindChild("Panel_Back").FindChild("Sprite_None").transform;
		trBack.localScale = new Vector3(107f,27f,1f);
		// Column x comes from the weekday, e.g. Wednesday (3) gives -320 + 318 = -2.
		float fR = fStartX + fMarginX * (int)DayOfBtn.DayOfWeek;
		// The Saturday column's background is drawn 1.5 units wider and shifted right by 1.5.
		if(DayOfBtn.DayOfWeek == DayOfWeek.Saturday)
		{
			trBack.localScale = new Vector3(108.5f,27f,1f);
			trBack.localPosition = new Vector3(1.5f , 0.5f , 0.0f);
		}
		pref.transform.localPosition = new Vector3( fR  , 0f , 0f);
		
		return pref;
	}

	public void AddCalenderDay(int iType)
	{
		// 1 reads the user's PvP leagues, 2 the user's friend leagues, and 3 the friend leagues of
		// the other user being viewed; other values change nothing.
		if(iType == 1)
		{
			PVPInfo pi = UserManager.UniqueInstance.PvpInfo;
			SetCalender(pi.m_lAllLeague);
		}
		else if(iType == 2)
		{
			FriendLeagueInfo fi = UserManager.UniqueInstance.FriendLeagueInfo;
			SetCalender(fi.m_lAllLeague);
		}
		else if(iType == 3)
		{
			FriendLeagueInfo fi2 = OtherManager.UniqueInstance.GetOtherInfo().FriendLeagueInfo;
			SetCalender( fi2.m_lAllLeague );
		}
	}
	
	public void SetCalender(List<SingleLeague> lAllLeague)
	{
		// Old icons are removed first, so each call reflects only the given list.
		ClearCalenderLeagueImg();
		foreach (var leagueInfo in lAllLeague)
		{
			// Only matches in the current year and month are marked, on their day number.
			if(leagueInfo.stMatchTime.Year == ServerTimer.Now.Year && leagueInfo.stMatchTime.Month == ServerTimer.Now.Month
				&& dictCalenderDay.ContainsKey(leagueInfo.stMatchTime.Day))
			{
				// Friend league matches get no calendar icon.
				if(leagueInfo.nLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_FRIEND)
					continue;
				
				GameObject goCalenderDay = dictCalenderDay[leagueInfo.stMatchTime.Day];
				CalenderDayLeagueImg cdli = goCalenderDay.transform.FindChild("Panel_LeagueImg").GetComponent<CalenderDayLeagueImg>();
				// Several matches on the same day each set their own flag on that day object
				// before SetSprite draws it.
				if(leagueInfo.nLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_WEEK)
				{
					cdli.bLeague = true;
				}
				else if(leagueInfo.nLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
				{
					cdli.bSuper = true;
				}
				else if(leagueInfo.nLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
				{
					cdli.bCup = true;
				}

				cdli.SetSprite(leagueInfo);
			}
		}
	}

	public void ClearCalenderLeagueImg()
	{
		foreach (var kvp in dictCalenderDay)
		{
			GameObject goCal = kvp.Value;
			CalenderDayLeagueImg cdli = goCal.transform.FindChild("Panel_LeagueImg").GetComponent<CalenderDayLeagueImg>();
			cdli.ClearChild();
		}
	}

	public void InitCalender()
	{
		arrayCalButton = new CalenderDayButton[32];
		DateTime dtNow = ServerTimer.Now;
		int nDaysInMonth = System.DateTime.DaysInMonth(dtNow.Year , dtNow.Month);
		int iDay = 1;
		int index = 0;

		// Each row runs from iDay's weekday to Saturday, 7 minus the weekday (Sunday is 0), cut at
		// month end. For a 30-day month starting on a Wednesday, the first row holds days 1–4 and
		// then come full rows from Sundays 5, 12 and 19. The last row holds 26–30, because 26 + 7
		// exceeds 30.
		while( true )
		{
			DateTime stFirstDay = new DateTime(dtNow.Year , dtNow.Month , iDay);
			int nCount = 7 - (int)stFirstDay.DayOfWeek;
			if(iDay + nCount > nDaysInMonth)
			{
				nCount = nDaysInMonth - iDay + 1;
			}
			AddCalenderEmptyWeek(index , goParent , (int)stFirstDay.DayOfWeek  , nCount , ref iDay );
			fCalCorY -= 27f;
			if(iDay > nDaysInMonth)
			{
				break;
			}
			index++;
		}
	}

	/// <summary>
	/// A repeated click on the selected day does nothing; otherwise the old day is unmarked and its
	/// background reset before the new one is marked.
	/// </summary>
	public void SetCalButtonState(int iClick)
	{
		if(iClick == iSelect)
		{
			return;
		}

		if(iSelect == -1)
		{
			iSelect = iClick;
			arrayCalButton[iSelect].bClicked = true;
		}
		else
		{
			arrayCalButton[iSelect].bClicked = false;
			arrayCalButton[iSelect].ResetBackground();
			arrayCalButton [iClick].bClicked = true;
			iSelect = iClick;
		}
	}
}
