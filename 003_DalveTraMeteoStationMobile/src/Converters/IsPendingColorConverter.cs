/*
 * Picks a color from application resources for a pending flag. True gives the critical-attention
 * color, false gives the accent color at a third of its alpha, and any non-boolean value gives the
 * plain accent color.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class IsPendingColorConverter : IValueConverter
    {
        /// <summary>
        /// Looked up on every access, so the resource key must exist in
        /// Application.Current.Resources whenever Convert runs.
        /// </summary>
        private Color RegularColor => (Color)Application.Current.Resources["colorAccent"];

        private Color PendingColor => (Color)Application.Current.Resources["colorAttentionCritical"];

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value?.GetType() == typeof(bool))
            {
                if ((bool)value)
                {
                    return PendingColor;
                }
                else
                {
                    return RegularColor.MultiplyAlpha(.33f);
                }
            }
            return RegularColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
