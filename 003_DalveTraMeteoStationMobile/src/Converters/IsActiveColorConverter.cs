/*
 * Maps a boolean to a resource colour with scaled alpha: false gives colorMedium at 0.67 of its
 * alpha, true gives colorAccent at 0.83.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class IsActiveColorConverter : IValueConverter
    {
        Color ActiveColor => (Color)Application.Current.Resources["colorAccent"];
        Color InactiveColor => (Color)Application.Current.Resources["colorMedium"];

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value?.GetType() == typeof(bool))
            {
                return !(bool)value ? InactiveColor.MultiplyAlpha(0.67f) : ActiveColor.MultiplyAlpha(0.83f);
            }

            // Any non-bool value, including null, yields this fixed string instead of a colour.
            return "\uF133";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => throw new NotImplementedException();
    }
}
