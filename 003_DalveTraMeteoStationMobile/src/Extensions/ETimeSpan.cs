/*
 * Time-of-day arithmetic that wraps around midnight.
 */
using System;

namespace DalveTra.MeteoStation.Mobile.Extensions;

internal static class ETimeSpan
{
    public static TimeSpan AddCircular(this TimeSpan time, TimeSpan duration)
    {
        time = time.Add(duration);

        return time.Correct();
    }
    public static TimeSpan GetCircularDurationUntil(this TimeSpan start, TimeSpan end)
    {
        return (end - start).Correct();
    }

    public static TimeSpan Correct(this TimeSpan time)
    {
        if (time < TimeSpan.Zero)
        {
            // A negative value has 24 hours added: from 22:00 to 02:00 is -20 h, which gives 4 h.
            time = TimeSpan.FromHours(24 + time.TotalHours);
        }
        else if (time.TotalDays >= 1)
        {
            // Whole days are dropped: 23:00 plus 2 h is 25 h, which is corrected to 1 h.
            time = time.Add(TimeSpan.FromDays(-Math.Floor(time.TotalDays)));
        }
        return time;
    }
}
