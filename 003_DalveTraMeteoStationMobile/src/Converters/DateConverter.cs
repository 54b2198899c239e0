/*
 * Formats nullable DateTime values for bindings, with the parameter choosing the format.
 * GetParameter turns a missing parameter into short date "d", and GetFormatPattern turns the
 * converter's own codes into patterns. Convert then applies a culture-specific tweak and the
 * localized since/until templates. The static helpers reuse the instance registered as
 * "dateConverter" with the current culture.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.Converters;

public class DateConverter : IValueConverter
{
    /// <summary>
    /// g, d, t and m pass through as standard .NET specifiers; Y, e, E, a and b are replaced by
    /// GetFormatPattern before formatting.
    /// </summary>
    internal const string DateIDFormat = "yyyyMMdd";
    internal const string DateOffsetIDFormat = "yyyyMMddK";
    internal const string GeneralDateTimeFormat = "g";
    internal const string DefaultDateFormat = "d";
    internal const string DefaultTimeFormat = "t";
    internal const string DefaultShortFormat = "m";
    internal const string ShorterDateMonthFormat = "e";
    internal const string ShorterDateMonthLongYearFormat = "E";
    internal const string LongYearFormat = "Y";
    internal const string SinceShorterDateMonthFormat = "a";
    internal const string UntilShorterDateMonthFormat = "b";

    static string GetParameter(object parameter)
    {
        string format = parameter?.ToString();

        if (string.IsNullOrEmpty(format))
        {
            format = DefaultDateFormat;
        }

        return format;
    }

    static string GetFormatPattern(string format, CultureInfo culture)
    {
        if (format == LongYearFormat)
        {
            return Localization.Text.Common.LongYearPattern;
        }

        if (format == ShorterDateMonthLongYearFormat)
        {
            return Localization.Text.Common.MonthDayLongYearPattern.Replace("MMMM", "MMM");
        }

        // Shortens month names: with en-US, MonthDayPattern "MMMM d" becomes "MMM d", so 5 March
        // prints as "Mar 5". For a and b this result is later wrapped in a template.
        if (format == ShorterDateMonthFormat || format == ShorterDateMonthLongYearFormat || format == SinceShorterDateMonthFormat || format == UntilShorterDateMonthFormat)
        {
            return culture.DateTimeFormat.MonthDayPattern.Replace("MMMM", "MMM");
        }

        return format;
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        string format = GetParameter(parameter);
        string formatPattern = GetFormatPattern(format, culture);
        // The value must be a DateTime or null; null is returned unchanged.
        DateTime? dateValue = (DateTime?)value;

        if (dateValue.HasValue)
        {
            value = dateValue.Value.ToString(formatPattern, culture);

            // For that culture the short time is rewritten with colons, for example "14.30"
            // becomes "14:30".
            if (format == DefaultTimeFormat && culture.Name == LanguageUtils.LANG_RS_Latn.Culture)
            {
                value = value.ToString().Replace(".", ":");
            }

            if (format == SinceShorterDateMonthFormat)
            {
                value = string.Format(Localization.Text.Common.SinceDateTemplate, value);
            }
            else if (format == UntilShorterDateMonthFormat)
            {
                value = string.Format(Localization.Text.Common.UntilDateTemplate, value);
            }
        }

        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Parses with the binding culture and treats text without a zone as local time;
        // unparseable input yields null.
        if (DateTime.TryParse(System.Convert.ToString(value), culture, DateTimeStyles.AssumeLocal, out var time))
        {
            return time;
        }
        else
        {
            return null;
        }
    }

    public static string Convert(DateTime value, string format = null)
    {
        // Requires a DateConverter under the "dateConverter" resource key; a null format becomes
        // "d".
        return System.Convert.ToString((Application.Current.Resources["dateConverter"] as DateConverter).Convert(value, typeof(string), format, CultureInfo.CurrentCulture));
    }

    public static DateTime? ConvertBack(string value)
    {
        return ((DateTime?)(Application.Current.Resources["dateConverter"] as DateConverter).ConvertBack(value, typeof(DateTime), null, CultureInfo.CurrentCulture));
    }

    /// <summary>
    /// True when the timestamp is less than 24 hours old and no older than the current time of day, so
    /// it falls after local midnight.
    /// </summary>
    public static bool IsToday(DateTimeOffset timestamp)
    {
        // Example: at 10:00 in the timestamp's offset, a timestamp 3 hours old passes (3 h ≤ 10
        // h), while one 11 hours old fails.
        var elapsed = DateTimeOffset.UtcNow.UtcDateTime - timestamp.UtcDateTime;

        if (elapsed < TimeSpan.FromHours(24) && elapsed <= DateTimeOffset.UtcNow.ToOffset(timestamp.Offset).TimeOfDay)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
