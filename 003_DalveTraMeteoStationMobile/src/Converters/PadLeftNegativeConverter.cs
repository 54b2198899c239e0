/*
 * Returns the Thickness passed as parameter, with its left side zeroed when the bound number is
 * zero or positive. Only negative values keep the left padding. The parameter must be a Thickness.
 */
using System;
using System.Globalization;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class PadLeftNegativeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var thickness = (Thickness)parameter; 
            if (System.Convert.ToDouble(value) >= 0.0)
            {
                thickness.Left = 0.0;
            }
            return thickness;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
