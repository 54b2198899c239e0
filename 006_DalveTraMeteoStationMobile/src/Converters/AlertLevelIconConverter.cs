/*
 * Maps an AlertLevel binding value to a single-character icon glyph string, with one glyph per
 * defined level, chosen by a switch on the exact enum type.
 */
using DalveTra.MeteoStation.Web.Models.Enum;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class AlertLevelIconConverter : IValueConverter
    {
        /// <summary>
        /// There is one glyph string per AlertLevel member, and the switch below is their only
        /// reader.
        /// </summary>
        private string IconCritical => "\uf057"; //error: times-circle
        private string IconWarning => "\uf06a"; //warning:  exclamation-circle
        private string IconNormal => "\uf058"; // info: check-circle
        private string IconNone => "\uf05a"; // nothing: info-circle

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, a value that is not an AlertLevel, or an enum value outside the four
            // cases leaves this block and falls through to the final return.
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

            return Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
