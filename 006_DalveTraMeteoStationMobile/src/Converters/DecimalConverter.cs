/*
 * Rounds nullable decimals to a number of places given by the parameter, and formats or parses
 * them in the binding culture. ParseDecimals is shared with DecimalInvariantConverter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class DecimalConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null passes through as a null result; a boxed value that is not a decimal throws on
            // the cast.
            decimal? number = (decimal?)value;

            if (number.HasValue)
            {
                int decimals = ParseDecimals(parameter);
                number = Math.Round(number.Value, decimals);
            }

            return number?.ToString(culture);
        }

        /// <summary>
        /// A string parameter, as XAML supplies it, is parsed, and a non-numeric string or null
        /// falls back to one place: "2" gives 2, "x" gives 1. A boxed parameter that is neither
        /// string nor int throws on the cast.
        /// </summary>
        internal static int ParseDecimals(object parameter)
        {
            int decimals;
            int defaultValue = 1;
            //https://forums.xamarin.com/discussion/96482/converterparameter-type-issue
            if (parameter is string)
            {
                if (!int.TryParse((string)parameter, out decimals))
                {
                    decimals = defaultValue;
                }
            }
            else
            {
                decimals = ((int?)parameter) ?? defaultValue;
            }

            return decimals;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (decimal.TryParse(value?.ToString(), NumberStyles.Float, culture, out decimal number))
            {
                int decimals = ParseDecimals(parameter);
                return Math.Round(number, decimals);
            }

            return null;
        }
    }
}
