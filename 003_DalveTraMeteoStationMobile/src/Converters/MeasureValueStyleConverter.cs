/*
 * Picks the display style for a measurement, accepting either a MeasureModel or a pair of
 * timestamp and model. A style set on the model itself wins. Otherwise wind direction shown in a
 * unit other than clock or degrees gets the direction style, and every other case gets the default
 * style. A null value gives null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.Utility;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class MeasureValueStyleConverter : IValueConverter
    {
        public static object Convert(object value, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            MeasureModel measureModel;
            if (value is not MeasureModel)
            {
                KeyValuePair<DateTimeOffset, MeasureModel> kvp;
                try
                {
                    // Any value that is neither a MeasureModel nor this pair type fails the
                    // unboxing cast and yields null rather than a style.
                    kvp = (KeyValuePair<DateTimeOffset, MeasureModel>)value;
                }
                catch (InvalidCastException)
                {
                    return null;
                }
                measureModel = kvp.Value;
            }
            else
            {
                measureModel = value as MeasureModel;
            }
            if (measureModel != null)
            {
                if (measureModel.ValueStyle != null)
                {
                    return measureModel.ValueStyle;
                }
                if (measureModel != null && measureModel.MeasureType == MeasureType.WindDirection)
                {
                    // The unit comes from the current user preferences singleton, so the chosen
                    // style depends on those preferences as well as on the model.
                    var measureUnit = MeasureUnits.GetMeasureUnitValue(measureModel.MeasureType, UserPreferencesService.Instance.UserPreferences);
                    if (measureUnit != MeasureUnit.CLOCK && measureUnit != MeasureUnit.DEGREES)
                    {
                        return MeasureModel.DirectionValueStyle;
                    }
                }
            }
            return MeasureModel.DefaultValueStyle;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Convert(value, parameter, culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
