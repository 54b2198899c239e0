/*
 * Binding converter that gives true when a bound collection holds no more items than a threshold,
 * which defaults to zero.
 */
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class IsCollectionEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null stays null and counts as zero items; a non-null value must implement
            // ICollection.
            var collection = (ICollection)value;

            int count = collection?.Count ?? 0;
            int targetCount = 0;

            if (parameter is not null)
            {
                targetCount = System.Convert.ToInt32(parameter);
            }

            // With parameter "2", two items give true and three give false.
            return count <= targetCount;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
