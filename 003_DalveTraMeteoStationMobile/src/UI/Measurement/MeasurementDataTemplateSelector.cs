/*
 * Chooses a cell template for each item in a measurement list by the item's runtime type. Sensor,
 * forecast, condition and message items get templates that are created on first use and then
 * reused through the public properties. Agro statistics items and groups go to a nested selector.
 * A null item, or one of any other type, gets a null template.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Forecast;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.UI.Alarm;
using DalveTra.MeteoStation.Mobile.UI.Forecast;
using System.Diagnostics.CodeAnalysis;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement;

public class MeasurementDataTemplateSelector : DataTemplateSelector
{
    public DataTemplate DailyForecast { get; private set; }

    public DataTemplate SensorData { get; private set; }

    public DataTemplate Condition { get; private set; }

    public DataTemplate Message { get; private set; }

    private StatisticItemTemplateSelector agroItemTemplateSelector = new();

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        if (item != null)
        {
            if (item is MeasureModel)
            {
                // The template is created only on the first sensor item, so every sensor item gets
                // the same instance.
                SensorData ??= new(typeof(SensorDataListItemTemplate));
                return SensorData;
            }
            else if (item is DailyForecastModel)
            {
                DailyForecast ??= new(typeof(DailyForecastTemplate));
                return DailyForecast;
            }
            else if (item is AgroStatisticsItemModel || item is AgroStatisticsGroupModel)
            {
                // The nested selector decides between the item and group templates.
                return agroItemTemplateSelector.SelectTemplate(item, container);
            }
            else if (item is ConditionMeasureModel)
            {
                Condition ??= new(typeof(ConditionDataListItemTemplate));
                return Condition;
            }
            else if (item is InfoMeasureModel)
            {
                Message ??= new(typeof(DismissableBasicEventItemTemplate));
                return Message;
            }
        }
        return null;
    }
}
