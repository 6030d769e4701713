/*
 * Keeps the now-playing list on this object's PvPTodayItem current. SetNowPlaying rebuilds the
 * list from the user's PvP info, and Update calls it again whenever the server clock falls inside
 * a listed match's five-minute window. todayItem is only set by SetNowPlaying, so Update does
 * nothing until a rebuild has run.
 */
using System;
using UnityEngine;

public class ScheduleNowPlaying : MonoBehaviour {
    public GameObject goNoMatch;

    private PvPTodayItem todayItem;

    /// <summary>
    /// The first SetNowPlaying call only clears this flag and returns without rebuilding.
    /// </summary>
    private bool bStart = true;

    void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        if (this.gameObject.activeSelf == true && todayItem != null)
        {
            for (int i = 0; i < todayItem.lDayLeague.Count; ++i)
            {
                DateTime tLeagueTime = todayItem.lDayLeague[i].stMatchTime;
                DateTime tEndLeagueTime = tLeagueTime.AddMinutes(5);

                // A match starting at 20:00 counts from 20:00 through 20:05 inclusive, and every
                // frame inside that window triggers a rebuild.
                if (tLeagueTime <= ServerTimer.Now && tEndLeagueTime >= ServerTimer.Now)
                {
                    SetNowPlaying();            
                    break;
                }
            }
        }
	}

    public void SetNowPlaying()
    {
        if (bStart == true)
        {
            bStart = false;
            return;
        }

        goNoMatch.SetActive(false);

        PVPInfo pvpInfo = Singleton<UserManager>.UniqueInstance.PvpInfo;
        todayItem = transform.gameObject.GetComponent<PvPTodayItem>();

        for (int i = 0; i < todayItem.transform.childCount; ++i)
        {
            Transform childTransform = todayItem.transform.GetChild(i);
            ScheduleTimeMgr timeMgr = childTransform.GetComponent<ScheduleTimeMgr>();

            // Destroy takes effect after the current update, so childCount and the child indices
            // stay stable through this loop.
            if (timeMgr != null)
                GameObject.DestroyObject(childTransform.gameObject);
        }

        todayItem.lDayLeague.Clear();
        todayItem.fPosY = 0.0f;
        pvpInfo.CheckCorrectScheduleState(todayItem.lDayLeague);
        todayItem.SetData();

        if (todayItem.lDayLeague.Count == 0)
            goNoMatch.SetActive(true);
    }
}
