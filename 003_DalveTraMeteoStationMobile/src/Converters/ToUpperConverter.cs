/*
 * Upper-cases the value's string form using the current culture; a null value becomes an empty
 * string, which stays empty.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class ToUpperConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => System.Convert.ToString(value)?.ToUpper();

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
