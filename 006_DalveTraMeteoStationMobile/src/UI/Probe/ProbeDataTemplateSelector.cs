/*
 * Chooses the list-item template for probe measurements and passes every other item to the base
 * measurement selector, building the probe template on first use and reusing it afterwards.
 */
using DalveTra.MeteoStation.Mobile.Models.Probe;
using DalveTra.MeteoStation.Mobile.UI.Measurement;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.UI.Probe
{
    public class ProbeDataTemplateSelector : MeasurementDataTemplateSelector
    {
        public DataTemplate ProbeDataListItem { get; private set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item != null && item is ProbeMeasureModel)
            {
                // The property stays null until the first probe item arrives.
                ProbeDataListItem = ProbeDataListItem ?? new DataTemplate(typeof(ProbeDataListItemTemplate));
                return ProbeDataListItem;
            }

            // Null and non-probe items fall through here.
            return base.OnSelectTemplate(item, container);
        }
    }
}
