/*
 * Looks up localized text in the Common resources, using the parameter as key. "Not" is appended
 * unless the value is boolean true, so key "Enabled" with false or null reads the "EnabledNot"
 * entry.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Localization.Text;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    using Common = DalveTra.MeteoStation.Localization.Text.Common;
    public class SwitchBooleanTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = false;
            string key = System.Convert.ToString(parameter);
            if (value?.GetType() == typeof(bool))
            {
                if ((bool)value)
                {
                    result = true;
                }
            }
            if (!result)
            {
                key += "Not";
            }
            // ResourceManager.GetString returns null when no entry matches the key.
            return Common.ResourceManager.GetString(key);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
