/*
 * Chooses a message background from a boolean: true gives colorMessageErrorBackground, false gives
 * colorMessageRegularBackground or a colour named by the parameter. ConvertBack is unsupported.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using System.Globalization;
using Microsoft.Maui.Graphics.Converters;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class IsErrorColorConverter : IValueConverter
    {
        /// <summary>
        /// One parser per converter instance, reused for every parameter string.
        /// </summary>
        ColorTypeConverter namedColorConverter = new ColorTypeConverter();

        Color ErrorColor => (Color)Application.Current.Resources["colorMessageErrorBackground"];
        Color RegularColor => (Color)Application.Current.Resources["colorMessageRegularBackground"];

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var resultColor = RegularColor;
            string parameterValue = System.Convert.ToString(parameter);
            // The parameter only affects the false case, and a matching resource key wins over
            // parsing it as a colour string.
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

            // A null value converts to false and so selects the regular or parameter colour.
            return System.Convert.ToBoolean(value) ? ErrorColor : resultColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
    }
}
