/*
 * Chooses a background color from a boolean. True gives the error color from the application
 * resources. False gives the regular color, unless the converter parameter names a resource key or
 * a color string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class IsErrorColorConverter : IValueConverter
    {
        /// <summary>
        /// Parses parameters that are not resource keys, using its invariant-string conversion.
        /// </summary>
        private ColorTypeConverter namedColorConverter = new ColorTypeConverter();

        private Color ErrorColor
        {
            // Looked up on each access rather than cached, so the current resource value is used.
            get { return (Color)Application.Current.Resources["colorMessageErrorBackground"]; }
        }

        private Color RegularColor
        {
            get { return (Color)Application.Current.Resources["colorMessageRegularBackground"]; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color color = RegularColor;
            string colorParam = System.Convert.ToString(parameter);

            if (!string.IsNullOrWhiteSpace(colorParam))
            {
                // A resource key wins over a color name, so a parameter is parsed as a color only
                // when no resource has that key.
                if (Application.Current.Resources.ContainsKey(colorParam))
                {
                    color = (Color)Application.Current.Resources[colorParam];
                }
                else
                {
                    color = (Color)namedColorConverter.ConvertFromInvariantString(colorParam);
                }
            }

            // The parameter color is resolved even when value is true, but the error color is
            // returned then.
            return System.Convert.ToBoolean(value) ? ErrorColor : color;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
