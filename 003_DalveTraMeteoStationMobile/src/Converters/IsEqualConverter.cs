using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class IsEqualConverter : IValueConverter
    {
        /// <summary>
        /// True when the value equals the parameter; both are compared as text, so an enum value
        /// matches its name given in XAML.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Equals(value, parameter) || string.Equals(System.Convert.ToString(value, CultureInfo.InvariantCulture), System.Convert.ToString(parameter, CultureInfo.InvariantCulture));

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
