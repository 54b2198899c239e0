/*
 * Converts between a time of day and its text in the culture's short time pattern. Convert anchors
 * the TimeSpan on the first day of year one so it can be formatted, and ConvertBack parses with
 * the culture. The static helpers route through the instance registered as "timeOfDayConverter" in
 * application resources.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class TimeOfDayConverter : IValueConverter
    {
        internal const string DefaultTimeFormat = "t"; // default time format, shows only time e.g. 10:20;
        internal const string DefaultCustomTimeFormat = @"hh\:mm"; // custom time format e.g 10:20;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var nullableTimespanValue = (TimeSpan?)value;
            if (nullableTimespanValue.HasValue)
            {
                // Formatting always uses culture.DateTimeFormat.ShortTimePattern. A span of 25
                // hours rolls into the next day, and only 01:00 is printed.
                return new DateTimeOffset(new DateTime(1, 1, 1).Add(nullableTimespanValue.Value), TimeSpan.Zero).ToString(culture.DateTimeFormat.ShortTimePattern);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (TimeSpan.TryParse(System.Convert.ToString(value), culture, out TimeSpan timeSpan))
            {
                return timeSpan;
            }
            return null;
        }

        /// <summary>
        /// Requires the "timeOfDayConverter" resource to be a TimeOfDayConverter instance, and
        /// converts with the current culture.
        /// </summary>
        public static string Convert(DateTime value, string format = null) => System.Convert.ToString((Application.Current.Resources["timeOfDayConverter"] as TimeOfDayConverter).Convert(value.TimeOfDay, typeof(string), format, CultureInfo.CurrentCulture));

        public static TimeSpan? ConvertBack(string value) => (TimeSpan?)(Application.Current.Resources["timeOfDayConverter"] as TimeOfDayConverter).ConvertBack(value, typeof(TimeSpan), null, CultureInfo.CurrentCulture);
    }
}
