/*
 * Picks a label style resource for a measurement. Wind-direction measurements get the direction
 * icon style unless the user's unit value for that type is 2 or 3. Every other measurement gets
 * the regular measure value style. Null input, or input of an unsupported type, gives null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.Utility;
using DalveTra.MeteoStation.Web.Models.Enum;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class MeasureValueStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // Accepts either a MeasureModel or a KeyValuePair keyed by DateTimeOffset whose value
            // is one; any other type ends in the null return below.
            var measurement = value as MeasureModel;
            if (measurement == null)
            {
                try
                {
                    measurement = ((KeyValuePair<DateTimeOffset, MeasureModel>)value).Value;
                }
                catch (InvalidCastException)
                {
                    return null;
                }
            }

            if (measurement != null && measurement.MeasureType == MeasureType.AirWindDirection)
            {
                // The unit value comes from the shared user preferences for this measure type, not
                // from the measurement itself.
                int? unitValue = MeasureUnits.GetMeasureUnitValue(measurement.MeasureType, UserPreferencesService.Instance.UserPreferences);
                // A null unit value also takes the icon style, since null equals neither 2 nor 3.
                if (unitValue != 2 && unitValue != 3)
                {
                    return Application.Current.Resources["directionIconsLabel"];
                }
            }

            return Application.Current.Resources["measureValueLabel"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
