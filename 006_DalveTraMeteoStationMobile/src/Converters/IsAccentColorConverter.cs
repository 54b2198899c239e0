/*
 * Chooses between an accent color and a regular color from a boolean binding value; a false or
 * null value selects the accent.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class IsAccentColorConverter : IValueConverter
    {
        private Color AccentColor => (Color)Xamarin.Forms.Application.Current.Resources["colorAccent"];

        private Color RegularColor => (Color)Xamarin.Forms.Application.Current.Resources["colorBright"];

        /// <summary>
        /// This parser turns parameter text into a Color when the text is not a resource key.
        /// </summary>
        ColorTypeConverter namedColorConverter = new ColorTypeConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color accentColor = AccentColor, regularColor = RegularColor;
            string parameterString = System.Convert.ToString(parameter);
            // The parameter can override the accent color. A key found in the application
            // resources is used as such; otherwise the text is parsed as a color name or code,
            // such as "Red" or "#FF0000".
            if (!string.IsNullOrWhiteSpace(parameterString))
            {
                if (Xamarin.Forms.Application.Current.Resources.ContainsKey(parameterString))
                {
                    accentColor = (Color)Xamarin.Forms.Application.Current.Resources[parameterString];
                }
                else
                {
                    accentColor = (Color)namedColorConverter.ConvertFromInvariantString(parameterString);
                }
            }

            return !System.Convert.ToBoolean(value) ? accentColor : regularColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // We don't need any back conversion.
            throw new NotImplementedException();
        }
    }
}
