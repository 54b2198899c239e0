/*
 * Picks a row template for each measurement list item by its runtime type. Templates are built on
 * first use and reused after that. Agro statistics items are passed to a nested selector. A null
 * item, or one of no listed type, gets null.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Forecast;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.UI.Alarm;
using DalveTra.MeteoStation.Mobile.UI.Forecast;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
    /// <summary>
    /// Chooses between measurement list item templates (sensor data, forecast, statistics, conditions, messages)
    /// </summary>
    public class MeasurementDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DailyForecast { get; private set; }

        public DataTemplate SensorData { get; private set; }

        /// <summary>
        /// Nested selector for agro statistics items, so this class does not choose among their
        /// templates itself.
        /// </summary>
        private StatisticItemTemplateSelector agroItemTemplateSelector = new StatisticItemTemplateSelector();

        public DataTemplate Condition { get; private set; }

        public DataTemplate Message { get; private set; }

        public MeasurementDataTemplateSelector() { }

        /// <summary>
        /// The type checks run in order and the first match wins, so an item that matches more than
        /// one listed type gets the template of the earliest check.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item != null)
            {
                if (item is MeasureModel)
                {
                    // Created only when a sensor item is first seen; the same template instance is
                    // returned for every later sensor item.
                    SensorData = SensorData ?? new DataTemplate(typeof(SensorDataListItemTemplate));
                    return SensorData;
                }

                if (item is DailyForecastModel)
                {
                    DailyForecast = DailyForecast ?? new DataTemplate(typeof(DailyForecastTemplate));
                    return DailyForecast;
                }

                if (item is AgroStatisticsItemModel)
                {
                    return agroItemTemplateSelector.SelectTemplate(item, container);
                }

                if (item is ConditionMeasureModel)
                {
                    Condition = Condition ?? new DataTemplate(typeof(ConditionDataListItemTemplate));
                    return Condition;
                }

                if (item is InfoMeasureModel)
                {
                    Message = Message ?? new DataTemplate(typeof(BasicEventItemTemplate));
                    return Message;
                }
            }

            // Reached for a null item and for any type not checked above.
            return null;
        }
    }
}
