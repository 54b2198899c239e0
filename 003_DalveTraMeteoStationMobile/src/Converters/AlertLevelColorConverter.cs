/*
 * Maps an AlertLevel to a colour from application resources. Critical, Warning and Normal each get
 * their own resource. Other levels get a Color parameter or the medium colour, and non-AlertLevel
 * input gets a Color parameter or transparent. ConvertBack is unsupported.
 */
using System;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using Microsoft.Maui;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.Converters;

public class AlertLevelColorConverter : IValueConverter
{
    /// <summary>
    /// Read from the resource dictionary on every access, so these keys must exist there when a
    /// conversion runs.
    /// </summary>
    public static Color ColorCritical => (Color)Application.Current.Resources["colorAttentionCritical"];
    public static Color ColorWarning => (Color)Application.Current.Resources["colorAttentionWarning"];
    public static Color ColorNormal => (Color)Application.Current.Resources["colorAttentionGood"];
    public static Color ColorNone => (Color)Application.Current.Resources["colorMedium"];

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // Exact type match, so null also takes the else branch.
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
                // Covers None and any enum value outside the three named cases.
                default:
                    return parameter is Color color ? color : ColorNone;
            }
        }
        else
        {
            return parameter is Color color2 ? color2 : Colors.Transparent;
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    => throw new NotImplementedException();
}
