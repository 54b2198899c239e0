/*
 * Maps a boolean to a translucent color: true gives the accent color with its alpha scaled to 83%,
 * false gives the medium color scaled to 67%.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class IsActiveColorConverter : IValueConverter
    {
        private Color ActiveColor => (Color)Xamarin.Forms.Application.Current.Resources["colorAccent"];

        private Color InactiveColor => (Color)Xamarin.Forms.Application.Current.Resources["colorMedium"];

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Because of this exact-type check, null and non-bool values skip the color path and
            // reach the final return.
            if (value?.GetType() == typeof(bool))
            {
                return ((bool)value ? ActiveColor.MultiplyAlpha(0.83) : InactiveColor.MultiplyAlpha(0.67));
            }

            return "\uf133";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
