using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.Resources;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class IsMutedConverter : IValueConverter
    {
        /// <summary>
        /// The mute toggle's symbol: a crossed bell for a muted alarm, a bell otherwise.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is bool isMuted && isMuted ? FontAwesome.BellOutlineCrossed : FontAwesome.BellOutline;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
