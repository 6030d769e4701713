using UnityEngine;
using System;

/// <summary>
/// Sets up the month title, the calendar button positions and the first schedule load for one
/// receive type.
/// </summary>
public class PvPScheduleManager : MonoBehaviour 
{
    public GameObject goMyScheduleCal;
    public GameObject goFriendsScheduleCal;
    public GameObject goMyButton;
    public GameObject goFriendsButton;
    public PvPStringYearMonth labelMyTitle;
    public PvPStringYearMonth labelFriendTitle;

    //multiple using
    public  float       fCalCorY = 0.0f; 
    public  float       fButtonCorY = 43.0f;
	public	Constant.PVP_RECEIVE_TYPE	ePvPType	= Constant.PVP_RECEIVE_TYPE.RECEIVE_TYPE_MINE;

    public GameObject goLabelYearMonth;
    public GameObject goMyScheduleList;

    public GameObject buttonFriendlyMatch;

    // Use this for initialization
	void Start () 
    {
        CreateCalender(ePvPType);

		if (buttonFriendlyMatch != null)
		{
			// The friendly match button shows only when Util allows friendly matches.
			buttonFriendlyMatch.SetActive(Util.IsEnableFriendlyMatchInTeammanaged());
		}
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

#region calenderRelatedFuncton

    void CreateCalender(Constant.PVP_RECEIVE_TYPE _eType)
    {
        //현출 년도, 월 출력
        DateTime NowDateTime = ServerTimer.Now;

        ushort nYear = (ushort)NowDateTime.Year;
        ushort nMonth = (ushort)NowDateTime.Month;
        
        if( labelMyTitle )
        {    
            labelMyTitle.strYear = nYear.ToString();
            labelMyTitle.nMonth = nMonth;
            labelMyTitle.SetLabelData();
        }
        else
        {
            Debug.LogError("PVP Label My Title is NULL!!");
        }
            
        if( labelFriendTitle )
        {
            labelFriendTitle.strYear = nYear.ToString();
            labelFriendTitle.nMonth = nMonth;
            labelFriendTitle.SetLabelData();
        }
        else
        {
            Debug.Log("PVP Label Friend Title is NULL!!");
        }

        goLabelYearMonth.SetActive(true);

        DateTime dtToday = ServerTimer.Now; //2015년 5월 21일을 생각하면 섬머타임 언제 시작하는지 모르니까.. 그런데 이 처리를 하는게 개인적으로 맘에 안듬

        // Moving back by Day-1 days gives the first day of the month, e.g. the 21st minus 20 days
        // is the 1st.
        DateTime dtFirstMonthDayTime = dtToday.AddDays(1 - dtToday.Day);
        // One month after the first day, less one day, gives the last day of this month, e.g. 1
        // June less 1 day is 31 May.
        DateTime dtLastMonthDayTime = dtFirstMonthDayTime.AddMonths(1).AddDays(-1);

        //표시하는 달의 주의 갯수를 구하는 과정 ()
        DateTime dtFirstMonthSundayDayTime = dtFirstMonthDayTime.AddDays(0 - (int)dtFirstMonthDayTime.DayOfWeek);
        // Counts calendar rows from the Sunday before the 1st. DayOfYear wraps at the year end, so
        // a December week running into January can make this count wrong.
        int iWeekCount = (dtLastMonthDayTime.DayOfYear - dtFirstMonthSundayDayTime.AddDays(7).DayOfYear) / 7 + 2;

        //button를 위로 땡기는 코드 각 달별로 CentreOnChild에 의해 나타나는 위치간의 차이값
        fCalCorY = iWeekCount * -27.0f; //후에 이 값을 바탕으로 button도 움직인다.

        float fButtonCorY = fCalCorY - this.fButtonCorY; //local position y 값

        float fButtonHideMargin = 0.0f; //set button margin
        // The hide margin is -27 for 4 rows, 0 for 5 and +27 otherwise, to match the calendar
        // height.
        if( iWeekCount == 4 )
        {
            fButtonHideMargin = -27.0f;
        }
        else if( iWeekCount == 5 )
        {
            fButtonHideMargin = 0.0f;
        }
        else
        {
            fButtonHideMargin = 27.0f;
        }

        if (goMyButton)
        {
            goMyButton.transform.localPosition = new Vector3(0, fButtonCorY, 0);

            CalenderHideButton calenderMyButtonHide = goMyButton.transform.FindChild("Button_Hide").GetComponent<CalenderHideButton>();
            calenderMyButtonHide.fLocationY = fButtonCorY;
            calenderMyButtonHide.fMarginPos = fButtonHideMargin;
            calenderMyButtonHide.OnOffCalender(false);
        }

        if (goFriendsButton)
        {
            goFriendsButton.transform.localPosition = new Vector3(0, fButtonCorY, 0);

            CalenderHideButton calenderFriendsHideButton = goFriendsButton.transform.FindChild("Button_Hide").GetComponent<CalenderHideButton>();
            calenderFriendsHideButton.fLocationY = fButtonCorY;
            calenderFriendsHideButton.fMarginPos = fButtonHideMargin;
            calenderFriendsHideButton.OnOffCalender(false);
        }
        SetData(_eType);
    }
#endregion

#region SetData
    public void SetData(Constant.PVP_RECEIVE_TYPE _ePvPType)
    {
        // SendMessage with DontRequireReceiver adds nothing if the target has no AddCalenderDay or
        // AddSchedule.
        goMyScheduleCal.SendMessage("AddCalenderDay", (int)_ePvPType, SendMessageOptions.DontRequireReceiver);
        goMyScheduleList.SendMessage("AddSchedule", (int)_ePvPType, SendMessageOptions.DontRequireReceiver);
    }
#endregion
 
    /// <summary>
    /// My schedule counts as shown whenever my calendar object is active.
    /// </summary>
    public bool IsMineSchedule()
    {
        if(goMyScheduleCal.activeSelf == true)
        {
            return true;
        }
        return false;
    
    }
}
