/*
 * Turns a bound value into a boolean for XAML bindings: true only when it converts to a decimal
 * greater than zero. Converting back is not supported.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class IsGreaterThanZeroConverter : IValueConverter
    {
        /// <summary>
        /// Null or a value that is not a number gives false.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }
            try
            {
                // Strings are read with the invariant culture, so "0.5" gives true while "0" or
                // "-1" give false.
                return System.Convert.ToDecimal(value, CultureInfo.InvariantCulture) > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
