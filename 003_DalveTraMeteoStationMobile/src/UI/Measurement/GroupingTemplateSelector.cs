/*
 * Picks a group-header template for grouped lists. An enumerable item that is an
 * AgroStatisticsGroupModel gets a template chosen by whether its DateRange is set. Any other
 * enumerable item gets an invisible template, and a non-enumerable item gets null.
 */
using System.Collections;
using DalveTra.MeteoStation.Mobile.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement;

public class GroupingTemplateSelector : DataTemplateSelector
{
	public DataTemplate InvisibleItemTemplate { get; private set; }

	public DataTemplate EmptyItemTemplate { get; private set; }

	public DataTemplate DateRangeItemTemplate { get; private set; }

	protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
	{
		if (item is IEnumerable)
		{
			if (item is AgroStatisticsGroupModel agroGroup)
			{
				if (agroGroup.DateRange is not null)
				{
					// Each template is created on first use and kept in its property, so later
					// calls return that same instance.
					DateRangeItemTemplate ??= new DataTemplate(typeof(DateRangeItemTemplate));

					return DateRangeItemTemplate;
				}

				EmptyItemTemplate ??= new DataTemplate(typeof(EmptyItemTemplate));

				return EmptyItemTemplate;
			}

			InvisibleItemTemplate ??= new DataTemplate(typeof(InvisibleItemTemplate));

			return InvisibleItemTemplate;
		}

		return null;
	}
}
