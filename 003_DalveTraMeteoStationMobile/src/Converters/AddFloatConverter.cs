/*
 * Sums the bound value and the converter parameter as floats. GetFloat keeps a float, parses a
 * string invariantly ("1.5" + 2f gives 3.5), and turns anything else, even an int or double, into
 * 0. ConvertBack is unsupported.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.Converters;

public class AddFloatConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return GetFloat(value) + GetFloat(parameter);
    }

    internal static float GetFloat(object value)
    {
        if (value is float f)
        {
            return f;
        }

        if (value is string s && float.TryParse(s, CultureInfo.InvariantCulture, out var f2))
        {
            return f2;
        }

        return 0;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    => throw new NotImplementedException();
}
