/*
 * Holds one reading (value, unit, timestamp, aggregation) and, in the value constructor, reads a
 * whole-number value that matches a declared AlertLevel as that level, with a localized label for
 * any level other than None.
 */
using System;
using System.ComponentModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.Models
{
    using Nitro = DalveTra.MeteoStation.Localization.Text.Nitro;
    public class GenericConditionModel : IMeasureModel, INotifyPropertyChanged
    {
        #region Properties

        public decimal? Value { get; set; }

        public string MeasureUnit { get; set; }

        public DateTime? Timestamp { get; set; }

        public AggregationMethod? AggregationMethod { get; set; }

        public AlertLevel AlertLevel { get; set; }

        public virtual string ImageSource { get; private set; }

        public string Title { get; private set; }

        public string ValueText { get; private set; }

        public Style ValueStyle { get; private set; }

        #endregion

        #region Constructors

        public GenericConditionModel()
        {

        }

        public GenericConditionModel(decimal? value, DateTime? timestamp, AggregationMethod? aggregationMethod = null)
        {
            Value = value;
            Timestamp = timestamp;
            AggregationMethod = aggregationMethod;
            // The cast truncates toward zero, so 2.7 is checked as 2; a value too large for int
            // throws OverflowException, and an undefined number leaves AlertLevel at its default
            // and ValueText null.
            if (value.HasValue && Enum.IsDefined(typeof(AlertLevel), (int)value.Value))
            {
                AlertLevel = (AlertLevel)(int)value.Value;

                if (AlertLevel != AlertLevel.None)
                {
                    // The resource key is "GenericConditions" followed by the level's enum name.
                    ValueText = Nitro.ResourceManager.GetString("GenericConditions" + AlertLevel);
                }
            }
        }

        #endregion

        #region property changed logic

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, so the call does nothing.
            if(PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
