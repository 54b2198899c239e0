/*
 * Picks a list cell template for each item. A SelectableListItem whose Data is a string gets
 * SingleLineTemplate. Any other SelectableListItem, and any other item including null, gets
 * TwoLineTemplate.
 */
using DalveTra.MeteoStation.Mobile.Models;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class CellDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TwoLineTemplate { get; set; }
        public DataTemplate SingleLineTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is SelectableListItem)
            {
                if((item as SelectableListItem).Data is string)
                {
                    return SingleLineTemplate;
                }
                else
                {
                    return TwoLineTemplate;
                }
            }

            return TwoLineTemplate;
        }
    }
}
