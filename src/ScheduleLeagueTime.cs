/*
 * Holds one schedule time label. On Start it looks up its calendar day button and the schedule
 * creator by object name, so that SetCalenderFocus can highlight day iNum in both;
 * SetCalenderFocus does nothing unless both were set.
 */
using UnityEngine;

public class ScheduleLeagueTime : MonoBehaviour {
    public UILabel labelTime;
    public UIImageButton imgTimeButton;

    public int iNum;
    public CalenderDayButton calDayButton;
    public PvPCreateSchedule createSchedule;

    void Start () {

        // For example, iNum 3 looks for an object named DaySchedule3; a field keeps its inspector
        // value when the lookup finds nothing.
        string strName = "DaySchedule" + iNum;

        if(GameObject.Find(strName) != null)
        {
            calDayButton = GameObject.Find(strName).GetComponent<CalenderDayButton>();
        }

        if(GameObject.Find("2_Schedule") != null)
        {
            createSchedule = GameObject.Find("2_Schedule").GetComponent<PvPCreateSchedule>();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void SetCalenderFocus()
    {
        if(calDayButton != null && createSchedule != null)
        {
            calDayButton.SetSelectBackground( iNum );
            createSchedule.SetFocusDateItem(iNum);
        }
    }
}
