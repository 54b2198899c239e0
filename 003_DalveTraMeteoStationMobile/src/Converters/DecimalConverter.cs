/*
 * Rounds nullable decimals for display and parses them back. The number of decimals comes from the
 * parameter (default 1). Round drops the fraction when rounding gives a whole number, while
 * ConvertBack rounds without that trimming.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.Converters;

public class DecimalConverter : IValueConverter
{
    public static decimal Round(decimal value, int decimals)
    {
        // Midpoints round to even: 2.25 to one place gives 2.2.
        var roundedDecimals = Math.Round(value, decimals);
        var roundedInteger = Math.Round(value, 0);

        // Decimal equality ignores scale. 2.04 to one place is 2.0, which equals 2, so 2 is
        // returned and prints as "2" rather than "2.0".
        if (decimals > 0 && roundedDecimals == roundedInteger)
        {
            value = roundedInteger;
        }
        else
        {
            value = roundedDecimals;
        }

        return value;
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        decimal? decimalValue = (decimal?)value;

        if (decimalValue.HasValue)
        {
            int decimals = ParseDecimals(parameter);
            decimalValue = Round(decimalValue.Value, decimals);
        }

        return decimalValue?.ToString(culture);
    }

    internal static int ParseDecimals(object parameter)
    {
        int decimals;
        int defaultDecimals = 1;

        if (parameter is string str)
        {
            // Unparseable text falls back to 1; a non-string parameter must be a boxed int or null
            // for the cast below.
            if (!int.TryParse(str, out decimals))
            {
                decimals = defaultDecimals;
            }
        }
        else
        {
            decimals = ((int?)parameter) ?? defaultDecimals;
        }

        return decimals;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (decimal.TryParse(value?.ToString(), NumberStyles.Float, culture, out var decimalValue))
        {
            int decimals = ParseDecimals(parameter);

            return Math.Round(decimalValue, decimals);
        }
        else
        {
            return null;
        }
    }
}
