/*
 * Picks a colour from a boolean: true gives the colorBright resource, false gives the colorAccent
 * resource unless the parameter names another colour. ConvertBack is unsupported.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Converters;

namespace DalveTra.MeteoStation.Mobile.Converters;

public class IsAccentColorConverter : IValueConverter
{
    ColorTypeConverter namedColorConverter = new ColorTypeConverter();

    Color AccentColor => (Color)Application.Current.Resources["colorAccent"];
    Color RegularColor => (Color)Application.Current.Resources["colorBright"];

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var resultColor = AccentColor;
        string parameterValue = System.Convert.ToString(parameter);
        // A non-blank parameter is first tried as a resource key, then parsed as a colour string
        // such as "Red" or "#FF0000".
        if (!string.IsNullOrWhiteSpace(parameterValue))
        {
            if (Application.Current.Resources.ContainsKey(parameterValue))
            {
                resultColor = (Color)Application.Current.Resources[parameterValue];
            }
            else
            {
                resultColor = (Color)namedColorConverter.ConvertFromInvariantString(parameterValue);
            }
        }

        // Convert.ToBoolean treats null as false, so a missing value selects the parameter or
        // accent colour.
        return System.Convert.ToBoolean(value) ? RegularColor : resultColor;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    => throw new NotImplementedException();
}
