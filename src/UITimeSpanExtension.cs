/*
 * Formats a TimeSpan as hours:minutes:seconds, with a leading day count when it spans at least one
 * whole day.
 */
using System;
using UnityEngine;

public static class UITimeSpanExtension
{
    /// <summary>
    /// Format 1 Day 09:23:33 or 09:33:33 if no Days,
    /// </summary>
    public static String ToStringDHMS(this TimeSpan _ts)
    {
        if (_ts.Days > 0)
        {
            return string.Format("{0} Day {1:D2}:{2:D2}:{3:D2}", _ts.Days, _ts.Hours, _ts.Minutes, _ts.Seconds);
        }
        // A span of 90 minutes gives 01:30:00; the day part is left out only because it is zero.
        return string.Format("{0:D2}:{1:D2}:{2:D2}", _ts.Hours, _ts.Minutes, _ts.Seconds);
    }
}
