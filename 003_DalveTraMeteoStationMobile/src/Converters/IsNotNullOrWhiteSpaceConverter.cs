using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class IsNotNullOrWhiteSpaceConverter : IValueConverter
    {
        /// <summary>
        /// Convert.ToString turns null into an empty string, so any value whose text is not blank
        /// (a command, a number, a color) gives true.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrWhiteSpace(System.Convert.ToString(value));

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
