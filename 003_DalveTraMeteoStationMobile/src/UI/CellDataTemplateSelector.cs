/*
 * Picks SingleLineTemplate for a SelectableListItem whose Data is a string, and TwoLineTemplate
 * for any other item, including null Data or other types.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Resources;

namespace DalveTra.MeteoStation.Mobile.UI;

public class CellDataTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// Both templates start unset; if one is never assigned, OnSelectTemplate returns null for it.
    /// </summary>
    public DataTemplate TwoLineTemplate { get; set; } = null!;

    public DataTemplate SingleLineTemplate { get; set; } = null!;

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        if (item is SelectableListItem)
        {
            if ((item as SelectableListItem).Data is string)
            {
                return SingleLineTemplate;
            }
        }
        
        return TwoLineTemplate;
    }
}
