/*
 * Maps a value to an image file name by appending ".png" to its string form, so "Rain" gives
 * "Rain.png". Null or blank values give null.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class MeasuteTypeToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var asString = System.Convert.ToString(value);
            if (!string.IsNullOrWhiteSpace(asString))
            {
                return $"{asString}.png";
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
