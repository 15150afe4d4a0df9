using System;

public static class TimeUtility
{
    /// <summary>
    /// The latest hour:minute at or before time, so with reset at 0:00 any moment of a day gives
    /// that day's midnight.
    /// </summary>
    public static DateTime CalculateLastHourResetTime(DateTime time, int hour, int minute)
    {
        var resetTime = time.Date.AddHours(hour).AddMinutes(minute);
        return resetTime > time ? resetTime.AddDays(-1) : resetTime;
    }

    /// <summary>
    /// The latest hour:minute of the given day of the week (0 is Sunday) at or before time.
    /// </summary>
    public static DateTime CalculateLastWeeklyResetTime(DateTime time, int dayOfWeek, int hour, int minute)
    {
        var resetTime = CalculateLastHourResetTime(time, hour, minute);
        int days = ((int)resetTime.DayOfWeek - dayOfWeek + 7) % 7;
        return resetTime.AddDays(-days);
    }
}
