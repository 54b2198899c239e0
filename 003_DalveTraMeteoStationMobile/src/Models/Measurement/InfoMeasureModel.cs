/*
 * Text-based measure model with an alert level, a timestamp and an Opacity that raises change
 * events. Its static factory builds ConditionMeasureModel instances from a probe summary's uptake
 * conditions.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Nitro;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.Models.Measurement
{
    public class InfoMeasureModel : IMeasureModel<AlertLevel?>
    {
        public InfoMeasureModel()
        {
        }

        public InfoMeasureModel(AlertLevel? value, DateTime? timestamp, string text, AggregationMethod? aggregationMethod = null)
        {
            Timestamp = timestamp;
            AggregationMethod = aggregationMethod;
            Text = text;
            Value = value;
        }

        public AlertLevel? Value { get; set; }
        public string MeasureUnit { get; set; }
        public string MeasureUnitIfHasValue { get; set; }
        public DateTime? Timestamp { get; set; }
        public AggregationMethod? AggregationMethod { get; set; }
        public string Text { get; private set; }
        /// <summary>
        /// IsEnabled, Key and Command raise no change event, so bound views do not see later
        /// assignments.
        /// </summary>
        public bool IsEnabled { get; set; }
        public string Key { get; set; }
        public Command Command { get; set; }

        /// <summary>
        /// Starts fully opaque. The setter raises an event only when the new value differs by exact
        /// double equality.
        /// </summary>
        double opacity = 1.0;
        public double Opacity
        {
            get => opacity;
            set
            {
                if (opacity == value)
                {
                    return;
                }

                opacity = value;
                OnPropertyChanged(nameof(Opacity));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Never returns null, even when Text was never set.
        /// </summary>
        public override string ToString()
        {
            return Text ?? "";
        }

        /// <summary>
        /// Creates ConditionMeasureModel objects, each starting its own gauge animation, with no
        /// title style or image. Like the other factories, the result is deferred and is empty when
        /// the dictionary is null.
        /// </summary>
        public static IEnumerable<ConditionMeasureModel> FromHistory(FieldProbeSummary probeSummary, string title)
        {
            if (probeSummary.NitrogenUptakeConditions != null)
            {
                return probeSummary.NitrogenUptakeConditions.Select(x => new ConditionMeasureModel(x.Value, x.Key.DateTime, title));
            }

            return Enumerable.Empty<ConditionMeasureModel>();
        }
    }
}
