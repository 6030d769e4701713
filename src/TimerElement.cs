/*
 * Holds one ServerTimer entry: its period, the seconds left (counted down each frame), its
 * callback, a repeat flag, and the int passed to the callback.
 */
using UnityEngine;

public class TimerElement	{
    public enum E_CODE
    {
        TEST,
		MarketWeeklyPrice,
		CheckChangedDate,
		PvPSchedule,
        UpdateStamina,
    };

    public double nSec;
    public double nRemainSec;
    public ServerTimer.TimerCallback callback;
    public bool fRepeat;
    public int nParam;

    public TimerElement() {
        nSec=0;
        nRemainSec=0;
        callback = null;
        fRepeat = false;
        nParam = 0;
    }
}
