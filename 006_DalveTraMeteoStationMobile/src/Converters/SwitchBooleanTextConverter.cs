/*
 * Turns a boolean into localized text. The parameter names a resource key, which is used as given
 * for true and with "Not" appended otherwise.
 */
using System;
using System.Globalization;
using DalveTra.MeteoStation.Localization.Text;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class SwitchBooleanTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isTrue = false;
            string resultTextKey = System.Convert.ToString(parameter);
            // Only a boxed bool that is true counts as true. Null, other types and false all
            // select the suffixed key, so "Active" becomes "ActiveNot".
            if (value?.GetType() == typeof(bool) && (bool)value)
            {
                isTrue = true;
            }
            if (!isTrue)
            {
                resultTextKey += "Not";
            }
        
            return Common.ResourceManager.GetString(resultTextKey);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
