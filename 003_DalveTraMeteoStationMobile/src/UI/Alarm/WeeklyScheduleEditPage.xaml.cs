/*
 * Lets the user pick days of a weekly schedule. Items bound to the page are wrapped as selectable
 * rows, each tap flips both the row's selection and the item's code, and leaving the page writes
 * the edited items back into the bound model.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Alarm;

namespace DalveTra.MeteoStation.Mobile.UI.Alarm;

public partial class WeeklyScheduleEditPage : CommonContentPage
{
    public WeeklyScheduleEditPage()
	{
		InitializeComponent();
	}

    void btnDone_Clicked(object sender, EventArgs e)
    {
        SendBackButtonPressed();
    }

    protected override bool OnBackButtonPressed()
    {
        if (BindingContext is ScheduleListModel<DayOfWeek> m)
        {
            // The rows' Data objects are the items edited in place by taps, so the rebuilt list
            // carries every change.
            m.Items = new ScheduleListModel<DayOfWeek>(
                (listView.ItemsSource as IEnumerable<SelectableListItem<IScheduleListItemModel>>).Select(x => x.Data as ScheduleListItemModel<DayOfWeek>))
                    .Items;
        }

        return base.OnBackButtonPressed();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        if (BindingContext is ScheduleListModel<DayOfWeek> m)
        {
            listView.ItemsSource = m.Items
                .Select(x =>
                    new SelectableListItem<IScheduleListItemModel>() { Data = x, IsSelected = x.Code == Web.Models.Enum.AlertLevel.Warning })
                .ToArray();
        }
    }

    private void listView_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        if (e.Item is SelectableListItem<IScheduleListItemModel> item)
        {
            item.IsSelected = !item.IsSelected;

            // Inverting the code together with IsSelected keeps the two in step.
            item.Data.InvertCode();
        }
    }
}
