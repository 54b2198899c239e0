/*
 * Applies the same rounding as DecimalConverter, through its ParseDecimals, but renders with the
 * invariant culture, so the decimal separator is a dot whatever the device culture.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class DecimalInvariantConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal? number = (decimal?)value;

            if (number.HasValue)
            {
                int decimals = DecimalConverter.ParseDecimals(parameter);
                number = Math.Round(number.Value, decimals);
            }

            // Output always uses an invariant dot, and ConvertBack parses with the invariant
            // culture as well; text typed in the binding culture is still read.
            return number?.ToString(CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Invariant parsing is tried first, so "1.5" reads as 1.5. If that fails, the binding
            // culture gets a second try, so "1,5" under a comma culture still yields 1.5. The
            // result is then rounded by the parameter.
            if (decimal.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal number)
                || decimal.TryParse(value?.ToString(), NumberStyles.Float, culture, out number))
            {
                int decimals = DecimalConverter.ParseDecimals(parameter);
                return Math.Round(number, decimals);
            }

            return null;
        }
    }
}
