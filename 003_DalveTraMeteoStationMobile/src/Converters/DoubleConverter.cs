/*
 * Rounds nullable doubles for display and parses text back, both through Round. Round uses the
 * parameter as the digit count (default 1) and rounds midpoints away from zero, so 2.25 gives 2.3.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.Converters;

public class DoubleConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        double? doubleValue = (double?)value;

        if (doubleValue.HasValue)
        {
            doubleValue = Round(doubleValue.Value, parameter);
        }

        return doubleValue?.ToString(culture);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        string stringValue = value?.ToString();
        if (!string.IsNullOrWhiteSpace(stringValue))
        {
            //Locale specific decimal point
            stringValue = stringValue.Replace(".", culture.NumberFormat.NumberDecimalSeparator).Replace(",", culture.NumberFormat.NumberDecimalSeparator);
            // Both "." and "," have already become the culture's separator, so "3.5" and "3,5"
            // both read as 3.5. Blank or unparseable text yields null.
            if (double.TryParse(stringValue, NumberStyles.Float, culture, out var doubleValue))
            {
                return Round(doubleValue, parameter);
            }
        }

        return null;
    }

    static double Round(double value, object parameter)
    {
        if (!int.TryParse(parameter?.ToString(), out var digits))
        {
            digits = 1;
        }

        return Math.Round(value, digits, MidpointRounding.AwayFromZero);
    }
}
