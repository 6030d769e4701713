/*
 * Moves a DateTime onto the server's current day, keeping its hour, minute and second.
 */
using System;
using UnityEngine;

public static class DateTimeExtension
{
    public static DateTime ChangeToday(this DateTime _dt)
    {
        DateTime dtToday = ServerTimer.Now;
        return new DateTime(dtToday.Year, dtToday.Month, dtToday.Day, _dt.Hour, _dt.Minute, _dt.Second);
    }
}
