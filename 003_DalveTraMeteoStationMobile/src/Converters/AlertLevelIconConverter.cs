/*
 * Maps an AlertLevel to one of four fixed strings held by the Icon properties. Any other input, or
 * a level outside the four cases, yields the converter parameter, or an empty string when that is
 * null. ConvertBack is unsupported.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui;
using DalveTra.MeteoStation.Web.Models.Enum;
namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class AlertLevelIconConverter : IValueConverter
    {

        string IconCritical => "\uf057";
        string IconWarning => "\uf06a";
        string IconNormal => "\uf058";
        string IconNone => "\uf05a";

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value?.GetType() == typeof(AlertLevel))
            {
                switch ((AlertLevel)value)
                {
                    case AlertLevel.Critical:
                        return IconCritical;
                    case AlertLevel.Warning:
                        return IconWarning;
                    case AlertLevel.Normal:
                        return IconNormal;
                    case AlertLevel.None:
                        return IconNone;
                }
            }
            // Reached both for non-AlertLevel values, including null, and for enum values the
            // switch does not list.
            return parameter ?? string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => throw new NotImplementedException();
    }
}
