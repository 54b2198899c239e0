/*
 * Formats nullable DateTime binding values as text, using a format code from the converter
 * parameter, and parses text back into a local DateTime. Convert resolves the parameter to a code,
 * then maps the three custom codes to the culture's month-day pattern with an abbreviated month.
 * It then formats the value and applies per-culture and prefix/suffix adjustments. The static
 * Convert and ConvertBack helpers reuse the instance registered under "dateConverter" in the
 * application resources, with the current culture, so that resource must exist before they are
 * called.
 */
using DalveTra.MeteoStation.Localization.Text;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class DateConverter : IValueConverter
    {
        /// <summary>
        /// These are standard and custom format codes; "e", "a" and "b" are not .NET standard date
        /// formats and are translated by GetFormatPattern before use.
        /// </summary>
        internal const string DateIDFormat = "yyyyMMdd";
        internal const string DateOffsetIDFormat = "yyyyMMddK";
        internal const string GeneralDateTimeFormat = "g";
        internal const string DefaultDateFormat = "d";
        internal const string DefaultTimeFormat = "t";
        internal const string DefaultShortFormat = "m";
        internal const string ShorterDateMonthFormat = "e";
        internal const string SinceShorterDateMonthFormat = "a";
        internal const string UntilShorterDateMonthFormat = "b";

        private static string GetParameter(object parameter)
        {
            string format = parameter?.ToString();
            if (string.IsNullOrEmpty(format))
            {
                format = DefaultDateFormat; //same format as in resources: Xaml pageview has it's own default parameter too - XF bug?
            }
            return format;
        }

        private static string GetFormatPattern(string format, CultureInfo culture)
        {
            if (format == ShorterDateMonthFormat || format == SinceShorterDateMonthFormat || format == UntilShorterDateMonthFormat)
            {
                // Example: a month-day pattern of "MMMM d" becomes "MMM d", so the month is
                // printed in its abbreviated form.
                return culture.DateTimeFormat.MonthDayPattern.Replace("MMMM", "MMM");
            }
            else
            {
                return format;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string format = GetParameter(parameter);
            var formatUsed = GetFormatPattern(format, culture);

            // The cast accepts a boxed DateTime or null; a value of any other type throws.
            DateTime? date = (DateTime?)value;
            if (date.HasValue)
            {
                value = date.Value.ToString(formatUsed, culture);

                // For the time-only code under the culture named by LANG_RS, the dots in the
                // formatted time are turned into colons.
                if (format == DefaultTimeFormat && culture.Name == LanguageUtils.LANG_RS.Culture)
                {
                    value = value.ToString().Replace(".", ":");
                }
                //since this is not DateTimeFormat, we need to prefix/suffix - the culture is probably irellevant
                if (format == SinceShorterDateMonthFormat)
                {
                    value = string.Format(Common.SinceDateTemplate, value);
                }
                else if (format == UntilShorterDateMonthFormat)
                {
                    value = string.Format(Common.UntilDateTemplate, value);
                }
            }

            // A null input is returned unchanged as null.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date;
            //important - assumelocal
            if (DateTime.TryParse(System.Convert.ToString(value), culture, DateTimeStyles.AssumeLocal, out date))
            {
                return date;
            }

            // Unparseable or empty text returns null, which the static ConvertBack passes on as a
            // null DateTime?.
            return null;
        }

        public static string Convert(DateTime value, string format = null)
        {
            return System.Convert.ToString((Application.Current.Resources["dateConverter"] as DateConverter).Convert(value, typeof(string), format, CultureInfo.CurrentCulture));
        }

        public static DateTime? ConvertBack(string value)
        {
            return (DateTime?)(Application.Current.Resources["dateConverter"] as DateConverter).ConvertBack(value, typeof(DateTime), null, CultureInfo.CurrentCulture);
        }

        public static bool IsToday(DateTimeOffset timestamp)
        {
            // Today means less than 24h old and no older than the current time of day, so it
            // fell after local midnight.
            var timeSpan = DateTimeOffset.UtcNow.UtcDateTime - timestamp.UtcDateTime;
            if (timeSpan < TimeSpan.FromHours(24))
            {
                // Example: at 09:00 in the timestamp's offset, a timestamp 10 hours old gives 10h
                // > 9h, so it fell on the previous day and the result is false.
                if (timeSpan <= DateTimeOffset.UtcNow.ToOffset(timestamp.Offset).TimeOfDay)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
