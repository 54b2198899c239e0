/*
 * Formats a nullable decimal threshold as display text for a chosen measure type and unit,
 * optionally wrapped in a format string. The class derives from BindableObject, so MeasureType,
 * MeasureUnit and StringFormat can be set or bound in XAML like a view's properties. Convert
 * builds a MeasureModel from the value and these settings and returns its DisplayValue. Null input
 * gives null.
 */
using System;
using System.Globalization;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Web.Models.Enum;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class ThresholdValueConverter : BindableObject, IValueConverter
    {
        /// <summary>
        /// Each bindable property is one-way by default and backs the matching CLR property below.
        /// </summary>
        public static BindableProperty MeasureTypeProperty = BindableProperty.Create(
            propertyName: "MeasureType", returnType: typeof(MeasureType), defaultValue: null,
            defaultBindingMode: BindingMode.OneWay, validateValue: null,
            declaringType: typeof(ThresholdValueConverter));

        public static BindableProperty MeasureUnitProperty = BindableProperty.Create(
            propertyName: "MeasureUnit", returnType: typeof(string), defaultValue: null,
            defaultBindingMode: BindingMode.OneWay, validateValue: null,
            declaringType: typeof(ThresholdValueConverter));

        public static BindableProperty StringFormatProperty = BindableProperty.Create(
            propertyName: "StringFormat", returnType: typeof(string), defaultValue: null,
            defaultBindingMode: BindingMode.OneWay, validateValue: null,
            declaringType: typeof(ThresholdValueConverter));

        /// <summary>
        /// Read from the bindable store at each Convert call, so the latest bound value is used.
        /// </summary>
        public MeasureType MeasureType
        {
            get { return (MeasureType)GetValue(MeasureTypeProperty); }
            set { SetValue(MeasureTypeProperty, value); }
        }

        public string MeasureUnit
        {
            get { return (string)GetValue(MeasureUnitProperty); }
            set { SetValue(MeasureUnitProperty, value); }
        }

        public string StringFormat
        {
            get { return (string)GetValue(StringFormatProperty); }
            set { SetValue(StringFormatProperty, value); }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects a boxed decimal or null; null makes the target show nothing.
            decimal? val = (decimal?)value;
            if (val != null)
            {
                // The display text comes from MeasureModel, built from the measure type and unit
                // set on this converter.
                MeasureModel measure = new MeasureModel(val.Value, MeasureType, MeasureUnit);
                var text = measure.DisplayValue;

                if (!string.IsNullOrWhiteSpace(StringFormat))
                {
                    // StringFormat takes the display text as {0}; for example, "max {0}" with text
                    // "25" gives "max 25".
                    text = string.Format(StringFormat, text);
                }

                return text;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
