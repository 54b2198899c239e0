/*
 * Applies a bound number as the alpha channel of a color passed as parameter. The parameter may be
 * a Color or a string that Color.TryParse accepts; without a usable color the result is
 * transparent.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class SetAlphaChannelConverter : IValueConverter
    {
        private readonly float sign;

        /// <summary>
        /// A negative sign inverts the value, so with a sign of -1 an input of 0.2 becomes an alpha
        /// of 0.8.
        /// </summary>
        public SetAlphaChannelConverter(float sign = 1.0f)
        {
            this.sign = sign;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color color = null;
            // A parameter of any other type leaves color null and leads to the transparent result.
            if (parameter is Color)
            {
                color = (Color)parameter;
            }
            else
            if (parameter is string && !Color.TryParse(System.Convert.ToString(parameter), out color))
            {
                color = null;
            }

            if (color != null)
            {
                var processedValue = AddFloatConverter.GetFloat(value);
                if (sign < 0.0f)
                {
                    processedValue = (1.0f - processedValue);
                }
                return color.WithAlpha(processedValue);
            }
            return Colors.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
