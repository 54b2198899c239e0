/*
 * Picks a status color for a nullable delay: neutral when the delay is absent, otherwise critical,
 * warning or good by thresholds in seconds. The colors are read from the application resources on
 * each call.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class DelayColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var delay = (TimeSpan?)value;

            if (!delay.HasValue)
            {
                return (Color)Microsoft.Maui.Controls.Application.Current.Resources["colorMedium"];
            }
            // Thresholds are strict and checked from the largest down: 10.5 s is critical, exactly
            // 10 s is warning, and 3 s or less is good.
            if (delay.Value.TotalSeconds > 10)
            {
                return (Color)Microsoft.Maui.Controls.Application.Current.Resources["colorAttentionCritical"];
            }

            if (delay.Value.TotalSeconds > 3)
            {
                return (Color)Microsoft.Maui.Controls.Application.Current.Resources["colorAttentionWarning"];
            }

            return (Color)Microsoft.Maui.Controls.Application.Current.Resources["colorAttentionGood"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
