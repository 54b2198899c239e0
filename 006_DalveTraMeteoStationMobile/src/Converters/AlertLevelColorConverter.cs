/*
 * Maps an AlertLevel binding value to a theme color, looked up by key in the application
 * resources. Undefined levels fall back to a caller-supplied color or a neutral one. Each color
 * property reads the resource dictionary on every access, so a resource replaced at runtime is
 * used by the next conversion.
 */
using DalveTra.MeteoStation.Web.Models.Enum;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class AlertLevelColorConverter : IValueConverter
    {
        private Color ColorCritical => (Color)Xamarin.Forms.Application.Current.Resources["colorAttentionCritical"];

        private Color ColorWarning => (Color)Xamarin.Forms.Application.Current.Resources["colorAttentionWarning"];

        private Color ColorNormal => (Color)Xamarin.Forms.Application.Current.Resources["colorAttentionGood"];

        private Color ColorNone => (Color)Xamarin.Forms.Application.Current.Resources["colorMedium"];

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed AlertLevel passes this exact type check; null or a value of any other
            // type yields transparent.
            if (value?.GetType() == typeof(AlertLevel))
            {
                switch ((AlertLevel)value)
                {
                    case AlertLevel.Critical:
                        return ColorCritical;
                    case AlertLevel.Warning:
                        return ColorWarning;
                    case AlertLevel.Normal:
                        return ColorNormal;
                    case AlertLevel.None:
                    default:
                        // For None or an undefined enum value, a Color passed as the converter
                        // parameter overrides the neutral default.
                        if (parameter is Color color)
                        {
                            return color;
                        }
                        return ColorNone;
                }
            }

            return Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
