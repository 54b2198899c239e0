/*
 * Rounds nullable doubles to a number of places given by the parameter and converts them to and
 * from text in the binding culture. Unparseable text converts back to null.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class DoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double? number = (double?)value;

            if (number.HasValue)
            {
                number = Round(number.Value, parameter);
            }

            return number?.ToString(culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (double.TryParse(value?.ToString(), NumberStyles.Float, culture, out double number))
            {
                return Round(number, parameter);
            }

            return null;
        }

        /// <summary>
        /// Any parameter whose text is not an integer, null included, means one place. Midpoints
        /// round away from zero, so 2.25 becomes 2.3 rather than 2.2.
        /// </summary>
        private static double Round(double value, object parameter)
        {
            if (!int.TryParse(parameter?.ToString(), out int decimals))
            {
                decimals = 1;
            }

            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }
    }
}
