/*
 * Describes a date relative to today as the localized today, yesterday or tomorrow text in lower
 * case, or as a localized count of days past or ahead. Only calendar dates are compared, so the
 * time of day never matters.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Localization.Text;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    using Common = DalveTra.MeteoStation.Localization.Text.Common;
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
            if (!datetime.HasValue)
            {
                return string.Empty;
            }
            var date = datetime.Value.Date;
            var nowDate = DateTime.Now.Date;
            var diff = nowDate - date;
            // Both values are midnights, so the difference is a whole number of days. A date three
            // days ago gives 3 and uses TimeSpanPastDay; a date two days ahead gives -2 and uses
            // TimeSpanFutureDay with 2.
            var days = (int)Math.Round(diff.TotalDays, 0, MidpointRounding.AwayFromZero);
            if (days < 0)
            {
                if (days < -1)
                {
                    return string.Format(Common.TimeSpanFutureDay, Math.Abs(days));
                }
                return Common.Tomorrow?.ToLower();
            }
            if (days > 0)
            {
                if (days > 1)
                {
                    return string.Format(Common.TimeSpanPastDay, days);
                }
                return Common.Yesterday?.ToLower();
            }
            return Common.Today?.ToLower();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
