using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.Converters;

/// <summary>
/// Like DecimalConverter but always writes a dot separator, and keeps trailing decimals such as
/// 3.0.
/// </summary>
public class DecimalInvariantConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        decimal? decimalValue = (decimal?)value;

        if (decimalValue.HasValue)
        {
            int decimals = DecimalConverter.ParseDecimals(parameter);
            decimalValue = Math.Round(decimalValue.Value, decimals);
        }

        return decimalValue?.ToString(CultureInfo.InvariantCulture);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Parsing uses the invariant culture, matching the output; a slider's number is written
        // invariantly first, and text typed in the binding culture is still read.
        if (decimal.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out var decimalValue)
            || decimal.TryParse(value?.ToString(), NumberStyles.Float, culture, out decimalValue))
        {
            int decimals = DecimalConverter.ParseDecimals(parameter);

            return Math.Round(decimalValue, decimals);
        }
        else
        {
            return null;
        }
    }
}
