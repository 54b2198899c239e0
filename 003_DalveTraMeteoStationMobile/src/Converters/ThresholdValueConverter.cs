/*
 * Formats a nullable decimal threshold as display text. It wraps the number in a MeasureModel
 * using the measure type and unit set on the converter, then optionally applies a composite format
 * string. Deriving from BindableObject lets MeasureType, MeasureUnit and StringFormat be set
 * through bindings.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class ThresholdValueConverter : BindableObject, IValueConverter
    {
        public static BindableProperty MeasureTypeProperty = BindableProperty.Create(nameof(MeasureType), typeof(MeasureType), typeof(ThresholdValueConverter));

        public static BindableProperty MeasureUnitProperty = BindableProperty.Create(nameof(MeasureUnit), typeof(string), typeof(ThresholdValueConverter));

        public static BindableProperty StringFormatProperty = BindableProperty.Create(nameof(StringFormat), typeof(string), typeof(ThresholdValueConverter));

        public MeasureType MeasureType
        {
            get => (MeasureType)GetValue(MeasureTypeProperty);
            set => SetValue(MeasureTypeProperty, value);
        }

        public string MeasureUnit
        {
            get => (string)GetValue(MeasureUnitProperty);
            set => SetValue(MeasureUnitProperty, value);
        }

        public string StringFormat
        {
            get => (string)GetValue(StringFormatProperty);
            set => SetValue(StringFormatProperty, value);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null gives a null result; a boxed value that is not a decimal makes this unboxing
            // cast throw.
            var decimalValue = (decimal?)value;
            if (decimalValue.HasValue)
            {
                var measureModel = new MeasureModel(decimalValue.Value, MeasureType, MeasureUnit, null, null, null, null);
                var measureValue = measureModel.DisplayValue;
                if (!string.IsNullOrWhiteSpace(StringFormat))
                {
                    // The display value is argument zero, so a StringFormat of "Max {0}" wraps it
                    // as "Max " followed by that value.
                    measureValue = string.Format(StringFormat, measureValue);
                }
                return measureValue;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
