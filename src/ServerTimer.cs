/*
 * Keeps a running clock based on the last server sync and fires keyed callbacks after a delay.
 * SetServerTime stores the server time and a minute bias. Each frame, Update moves both stored
 * times forward by the real seconds elapsed, updates the user manager's cooldowns, and then counts
 * down the timers. SetTimer and KillTimer add or drop one timer per E_CODE, and each frame handles
 * at most one expired timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ServerTimer : MonoSingleton<ServerTimer> {
    private const float CONNECT_CHECK_MINUTE = 15.0f;

    private DateTime localTime = DateTime.Now;
    private DateTime originalServerTime = DateTime.Now;
    private DateTime lastTimeServerSync = DateTime.Now;
    public int iTimeOffset = 0;

    private float realtimeSinceStartup;
    private float deltaRealtime;

    private bool serverSyncErrorPopup;

    Dictionary<TimerElement.E_CODE, TimerElement> m_mTimerElement = new Dictionary<TimerElement.E_CODE, TimerElement>();

    public static DateTime Now { get { return MonoSingleton<ServerTimer>.UniqueInstance.localTime; } }
    public static DateTime ServerNow { get { return MonoSingleton<ServerTimer>.UniqueInstance.originalServerTime; } }

    public void Reset() {
        m_mTimerElement.Clear();
    }

    public void SetServerTime(DateTime time, int iTimeBias) {
		this.originalServerTime = time;
		// For example, a server time of 12:00 with iTimeBias 540 gives 21:00, and ToLocalTime then
		// shifts that unless the value is already marked local.
		this.localTime =time.AddMinutes(iTimeBias);
        this.localTime = TimeZone.CurrentTimeZone.ToLocalTime(this.localTime);
        this.iTimeOffset = iTimeBias;
        this.lastTimeServerSync = this.localTime;
        this.serverSyncErrorPopup = false;
    }

    // Update is called once per frame
    void Update() {
        this.UpdateLocalTime();
        Singleton<UserManager>.UniqueInstance.UpdateCool();
        this.UpdateTimer();
    }

    void UpdateLocalTime() {
        // The field starts at 0, so the first frame adds no time. After that, the real-time gap
        // between frames moves both clocks forward.
        if (this.realtimeSinceStartup > 0) {
            this.deltaRealtime = Time.realtimeSinceStartup - this.realtimeSinceStartup;
        }
        this.realtimeSinceStartup = Time.realtimeSinceStartup;
        this.localTime = this.localTime.AddSeconds(this.deltaRealtime);
        this.originalServerTime = this.originalServerTime.AddSeconds(this.deltaRealtime);
    }

    void UpdateTimer() {
        foreach(KeyValuePair<TimerElement.E_CODE, TimerElement> data in m_mTimerElement) {
            TimerElement elem = data.Value;
            elem.nRemainSec -= this.deltaRealtime;
            if (elem.nRemainSec <= 0) {
                object obj = elem.callback.Target;
                // If the callback's target turns to the string "null", the timer is removed and
                // the callback does not run.
                if (obj != null && obj.ToString() == "null") {
                    m_mTimerElement.Remove(data.Key);
                    break;
                }

                if (elem.fRepeat) {
                    // A repeating timer restarts at its full period, so any time past zero is not
                    // carried over.
                    elem.nRemainSec = elem.nSec;
                }
                else {
                    m_mTimerElement.Remove(data.Key);
                }

                elem.callback(elem.nParam);

                // A callback may set or drop timers as well, so the loop stops after any callback.
                break;
            }
        }
    }

    public delegate void TimerCallback(int _nParam);

    public void SetTimer(TimerElement.E_CODE _code, double _nSec, TimerCallback _callback, bool _fRepeat = false, int _nParam = 0) {
        TimerElement elem = new TimerElement();
        elem.nSec = _nSec;
        elem.nRemainSec = _nSec;
        elem.callback   = _callback;
        elem.fRepeat    = _fRepeat;
        elem.nParam     = _nParam;

        // Setting a code that already exists replaces its timer and restarts the countdown.
        m_mTimerElement[_code] = elem;
    }
 
    public void KillTimer(TimerElement.E_CODE _code) {
        m_mTimerElement.Remove(_code);
    }
    
    public static DateTime GetCooldownDateTime(long cooldownTicks)
    {
        // The argument is in seconds, at 10,000,000 ticks per second. For example, 90 gives Now
        // plus 900,000,000 ticks.
        return Now.AddTicks(cooldownTicks*10000000);
    }
}
