using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.Resources;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class IsHiddenConverter : IValueConverter
    {
        /// <summary>
        /// The show/hide toggle's symbol: a crossed eye for a hidden item, an open eye otherwise.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is bool isHidden && isHidden ? FontAwesome.EyeSlash : FontAwesome.Eye;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
