/*
 * Describes a date relative to today in localized words: today, yesterday, tomorrow, or a count of
 * days past or ahead. Convert accepts only DateTime values and drops the time of day. The static
 * Get can also be called directly.
 */
using System;
using System.Globalization;
using DalveTra.MeteoStation.Localization.Text;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class TimeSinceNowConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value.GetType() == typeof(DateTime))
            {
                return Get(((DateTime)value).Date);
            }

            return null;
        }

        public static string Get(DateTime? datetime)
        {
            if (datetime == null)
            {
                return string.Empty;
            }
            // Whole days from the given date to today, positive for the past. When a time of day
            // is passed directly, halves round away from zero, so 1.5 days ago counts as 2.
            int diff = (int)(Math.Round((DateTime.Now.Date - datetime).Value.TotalDays, 0, MidpointRounding.AwayFromZero));
            if (diff < 0)
            {
                if (diff < -1)
                {
                    // Two or more days ahead: the day count is formatted without its sign.
                    return string.Format(Common.TimeSpanFutureDay, Math.Abs(diff));
                }

                // A diff of exactly -1 gives the Tomorrow text, lowercased when it is not null.
                return Common.Tomorrow?.ToLower();
            }
            else if (diff > 0)
            {
                if (diff > 1)
                {
                    return string.Format(Common.TimeSpanPastDay, diff);
                }

                return Common.Yesterday?.ToLower();
            }

            return Common.Today?.ToLower();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
