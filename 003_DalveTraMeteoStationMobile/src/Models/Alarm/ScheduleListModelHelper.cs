/*
 * Builds schedule list models of two kinds: daily ones keyed by time of day and weekly ones keyed
 * by day of week. Each kind comes either from stored integer pairs or from built-in defaults.
 * Daily text combines the application's time-of-day converter with a localized template chosen by
 * level. Weekly text is the current culture's day name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Web.Models.Enum;
using Resources = Microsoft.Maui.Controls.Application;

namespace DalveTra.MeteoStation.Mobile.Models.Alarm
{
    using Common = DalveTra.MeteoStation.Localization.Text.Common;
    public static class ScheduleListModelHelper
    {
        public static ScheduleListModel<TimeSpan> CreateDaily(IEnumerable<KeyValuePair<TimeSpan, int>> items)
        {
            // Each stored integer is cast to AlertLevel with no range check, and that level also
            // selects the text template.
            return new ScheduleListModel<TimeSpan>(items
                .Select(x => new ScheduleListItemModel<TimeSpan>(x.Key, (AlertLevel)x.Value, GetText(x.Key, (AlertLevel)x.Value))));
        }
		
        public static ScheduleListModel<TimeSpan> CreateDailyDefault()
        {
            // The default daily schedule has two entries: 06:00 at Normal and 18:00 at Warning.
            var timesArray = new Dictionary<TimeSpan, AlertLevel>()
            {
                { TimeSpan.FromHours(06), AlertLevel.Normal },
                { TimeSpan.FromHours(18), AlertLevel.Warning }
            };

            return new ScheduleListModel<TimeSpan>(timesArray
                .Select(x => new ScheduleListItemModel<TimeSpan>(x, GetText(x.Key, x.Value))));
        }

        public static ScheduleListModel<DayOfWeek> CreateWeekly(IEnumerable<KeyValuePair<int, int>> items)
        {
            return new ScheduleListModel<DayOfWeek>(items
                .Select(x => new ScheduleListItemModel<DayOfWeek>((DayOfWeek)x.Key, (AlertLevel)x.Value, GetText((DayOfWeek)x.Key))));
        }

        public static ScheduleListModel<DayOfWeek> CreateWeeklyDefault()
        {
            // Enum order is Sunday (0) through Saturday (6).
            var days = Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().ToArray();

            var firstDay = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            if (firstDay != days.First())
            {
                // Days before the culture's first day are shifted by seven, so they sort last. For
                // example, with Monday (1) first, Sunday scores 7 and the order becomes Monday
                // through Saturday, then Sunday.
                days = days.OrderBy(x => x < firstDay ? (int)x + 7 : (int)x).ToArray();
            }

            return new ScheduleListModel<DayOfWeek>(days
                .Select(x => new ScheduleListItemModel<DayOfWeek>(x, AlertLevel.Normal, GetText(x))));
        }

        public static string GetText(TimeSpan key, AlertLevel code)
        {
            // The converter is taken from the application resources by key, and it formats the
            // TimeSpan for the current culture.
            var timeText = (Application.Current.Resources["timeOfDayConverter"] as IValueConverter)
                .Convert(key, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
            
            if (code == AlertLevel.Normal)
            {
                return string.Format(Common.TimeAllowAfterTemplate, timeText);
            }

            if (code == AlertLevel.Warning)
            {
                return string.Format(Common.TimeDenyAfterTemplate, timeText);
            }

            // Levels other than Normal and Warning get no text.
            return null;
        }

        public static string GetText(DayOfWeek key)
            => System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(key);
    }
}
