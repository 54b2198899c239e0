/*
 * Chooses templates for grouped list rows: an enumerable item is a group and gets a header
 * template, or an invisible one when it is an IGroupItem whose HideGroupHeader is true; any other
 * item gets null.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Field
{
    public class GroupingTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? GroupHeaderTemplate { get; private set; }
        public DataTemplate? InvisibleItemTemplate { get; private set; }

        protected override DataTemplate? OnSelectTemplate(object item, BindableObject container)
        {
            if (item is System.Collections.IEnumerable)
            {
                if ((item as IGroupItem)?.HideGroupHeader ?? false)
                {
                    // Each template is built on first use and reused for every later group.
                    InvisibleItemTemplate = InvisibleItemTemplate ?? new DataTemplate(typeof(Measurement.InvisibleItemTemplate));
                    return InvisibleItemTemplate;
                }

                GroupHeaderTemplate = GroupHeaderTemplate ?? new DataTemplate(typeof(ManagementListViewGroupHeaderTemplate));
                return GroupHeaderTemplate;
            }

            return null;
        }
    }
}
