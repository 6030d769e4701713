/*
 * Loads the other user's PvP schedule once per ResetSchedule. ResetSchedule clears bInitialize and
 * closes the calendar, and Initialize fetches data only while the flag is clear.
 */
using UnityEngine;

public class MgrInfoSchedule : MonoBehaviour
{
	public PvPScheduleManager goPvPScheduleMgr;

	/// <summary>
	/// Starts true, so nothing loads until ResetSchedule has run.
	/// </summary>
	public bool bInitialize = true;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Initialize()
	{
		if (!this.bInitialize)
		{
			this.goPvPScheduleMgr.SetData(Constant.PVP_RECEIVE_TYPE.RECEIVE_TYPE_OTHER);
			this.bInitialize = true;
		}
	}

	public void ResetSchedule()
	{
		this.bInitialize = false;
		this.goPvPScheduleMgr.goMyButton.transform.FindChild("Button_Hide").GetComponent<CalenderHideButton>().OnOffCalender(false);
	}
}
