/*
 * Picks the list cell template for each statistics entry: entries with a timestamp get the event
 * layout, the rest get the aggregate layout. Each template is created on first need and kept in
 * its property, so later selections reuse the same instance.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using DalveTra.MeteoStation.Mobile.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
    public class StatisticItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate AggregateItemTemplate { get; private set; }
        public DataTemplate EventItemTemplate { get; private set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is AgroStatisticsItemModel aggregate)
            {
                // A timestamp marks a single event; an entry without one is shown as an aggregate.
                if (aggregate.Timestamp.HasValue)
                {
                    EventItemTemplate = EventItemTemplate ?? new DataTemplate(typeof(EventItemTemplate));
                    return EventItemTemplate;
                }
                else
                {
                    AggregateItemTemplate = AggregateItemTemplate ?? new DataTemplate(typeof(AggregateItemTemplate));
                    return AggregateItemTemplate;
                }
            }
            return null;
        }
    }
}
