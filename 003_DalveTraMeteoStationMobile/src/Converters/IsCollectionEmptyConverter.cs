/*
 * Returns true when the bound ICollection holds no more items than the parameter (default 0). Null
 * counts as empty, and with parameter 2 a two-item list gives true.
 */
using System;
using System.Collections;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.Converters;

public class IsCollectionEmptyConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var collection = (ICollection)value;
        int count = collection?.Count ?? 0;
        int max = 0;

        if (parameter != null)
        {
            max = System.Convert.ToInt32(parameter);
        }

        return count <= max;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    => throw new NotImplementedException();
}
