/*
 * Returns the Thickness passed as parameter, with Left set to 0 unless the bound number is
 * negative.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class PadLeftNegativeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Thickness is a struct, so setting Left changes this unboxed copy and leaves the
            // parameter object as it was.
            var defaultThickness = (Thickness) parameter;

            if (System.Convert.ToDouble(value) >= 0)
            {
                defaultThickness.Left = 0;
            }

            return defaultThickness;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
