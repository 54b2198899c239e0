/*
 * Does arithmetic on times of day that wraps around a 24-hour clock.
 */
using System;

namespace DalveTra.MeteoStation.Mobile.Extensions
{
    internal static class ETimeSpan
    {
        public static TimeSpan AddCircular(this TimeSpan time, TimeSpan duration)
        {
            time = time.Add(duration);
            return time.Correct();
        }

        public static TimeSpan GetCircularDurationUntil(this TimeSpan start, TimeSpan end)
        {
            var duration = end - start;
            return duration.Correct();
        }

        /// <summary>
        /// Negative values move up one day, and values of a day or more lose their whole days. For
        /// example, 22:00 plus 03:00 gives 25:00, which becomes 01:00, and 23:00 until 01:00 gives
        /// -22:00, which becomes 02:00.
        /// </summary>
        public static TimeSpan Correct(this TimeSpan time)
        {
            if (time < TimeSpan.Zero)
            {
                time = TimeSpan.FromHours(24 + time.TotalHours);
            }
            else if (time.TotalDays >= 1)
            {
                time = time.Add(TimeSpan.FromDays(-Math.Floor(time.TotalDays)));
            }

            return time;
        }
    }
}
