/*
 * A list of alarm events that fills in each event from the device and alarm lookups, and opens a
 * modal details page when an event is tapped or looked up by trigger. Setting Events enriches
 * every item in place and then hands the list to the view. The details page's Next and Previous
 * events are routed back here, so paging re-enriches the event at the new index. Both lookups
 * should be set before Events, since enrichment only reads them at that moment or when an event is
 * opened.
 */
using System.Collections.ObjectModel;
using DalveTra.MeteoStation.Mobile.Extensions;

namespace DalveTra.MeteoStation.Mobile.UI.Alarm;

public partial class ListView : Microsoft.Maui.Controls.ListView
{
    /// <summary>
    /// Backing list for Events, shared by enrichment, tap handling, paging and the trigger search.
    /// </summary>
    private IList<Models.Alarm.GroupItemModel> events;

    public bool SkipFirstItem { get; set; } //if list contains summary item with no tapped event

    public bool AllowDelayedConversion { get; set; } //Registration data can come after the event list itself. Recalibration must be performed.

    public IEnumerable<KeyValuePair<string, Web.Models.DeviceModel>> DeviceLookUp { get; set; }

    public IReadOnlyDictionary<int, Web.Models.Alarm.Settings> AlarmLookUp { get; set; }

    public IList<Models.Alarm.GroupItemModel> Events
    {
        get => events;
        set
        {
            events = value;
            // Enrichment runs before the list is shown, so bound cells see the filled-in titles,
            // images and actions from the start.
            this.PrepareEventItems();
            this.SetItemsSource(events);

        }
    }

    public ListView() : base(App.ListViewTemplateCachingStrategy)
    {
        this.IsGroupingEnabled = false;
        this.SeparatorVisibility = SeparatorVisibility.None;
        InitializeComponent();
        this.ItemTapped += ListView_ItemTapped;
    }

    /// <summary>
    /// Mutates the given event and returns the same instance. The device match takes the first
    /// DeviceLookUp pair whose key equals SourceID, found by a linear scan. Alarm data is copied
    /// only when TriggerID is in AlarmLookUp.
    /// </summary>
    private Models.Alarm.GroupItemModel PrepareEventModel(Models.Alarm.GroupItemModel @event)
    {
        Web.Models.DeviceModel device = null;

        if (@event.SourceID != null && DeviceLookUp != null)
        {
            var devices = DeviceLookUp.Where(x => x.Key == @event.SourceID);
            if (devices.Any())
            {
                device = devices.First().Value;
                @event.SourceTitle = device.LastPosition?.Name;
            }
        }

        if (AlarmLookUp != null && AlarmLookUp.TryGetValue(@event.TriggerID, out var alarm))
        {
            @event.Image = alarm.Image;
            @event.Description = alarm.Name;

            @event.AggregationInterval = alarm.AggregationInterval;

            // Each settings action is wrapped in a new model action. No actions, or a null list,
            // leaves Actions null rather than empty.
            @event.Actions = alarm.Actions?.Any() == true ? new ObservableCollection<Models.Alarm.Action>(alarm.Actions.Select(x => new Models.Alarm.Action(x))) : null;

            // Calibration is applied only when an alarm was found. If no device matched, null is
            // passed as the calibration.
            if (AllowDelayedConversion)
            {
                @event.UpdateForCalibration(device?.LastCalibration);
            }
        }
        return @event;
    }

    /// <summary>
    /// Prepares events for event. Requires Device data!
    /// </summary>
    public void PrepareEventItems()
    {
        // Enumerates the backing list directly, so Events must already hold a list.
        foreach (var @event in events)
        {
            PrepareEventModel(@event);
        }
    }

    /// <summary>
    /// Clears all red-light pending events
    /// </summary>
    public void AttendAll()
    {
        foreach (var @event in this.events)
        {
            @event.IsPendingAttendance = false;
        }
    }

    private async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        // Only event items open details; other group items, such as a summary row, are ignored on
        // tap.
        if (e.Item is Models.Alarm.EventItemModel item)
        {
            await ShowEvent(item, e.ItemIndex);
        }
    }

    private void EventDetailsPage_Previous(object sender, EventArgs e)
    {
        var detailsPage = sender as EventDetailsPage;
        if (detailsPage == null)
            return;

        int previousIndex = this.Events.GetPreviousIndex(detailsPage.Ordinal);

        // With SkipFirstItem, landing on index 0 steps once more from 0, so the summary row is
        // passed over. For example, going back from Ordinal 1 yields 0, and a second step is taken
        // from there.
        if (SkipFirstItem && previousIndex == 0)
        {
            previousIndex = this.Events.GetPreviousIndex(previousIndex);
        }

        detailsPage.Ordinal = previousIndex;
        // Re-enriching on every page turn picks up device or alarm data that arrived after the
        // list was first prepared.
        detailsPage.Event = this.PrepareEventModel(this.Events[previousIndex]);
    }

    private void EventDetailsPage_Next(object sender, EventArgs e)
    {
        var detailsPage = sender as EventDetailsPage;
        if (detailsPage == null)
            return;

        int nextIndex = this.Events.GetNextIndex(detailsPage.Ordinal);

        if (SkipFirstItem && nextIndex == 0)
        {
            nextIndex = this.Events.GetNextIndex(nextIndex);
        }

        detailsPage.Ordinal = nextIndex;
        detailsPage.Event = this.PrepareEventModel(this.Events[nextIndex]);
    }

    private async Task ShowEvent(Models.Alarm.EventItemModel @event, int ordinal)
    {
        // A new page is built per open, and the handlers are attached to that page only.
        var detailsPage = new EventDetailsPage() { SkipFirstItem = SkipFirstItem, Event = PrepareEventModel(@event), Ordinal = ordinal, Total = this.Events.Count };
        detailsPage.Next += this.EventDetailsPage_Next;
        detailsPage.Previous += EventDetailsPage_Previous;

        await this.Navigation.PushModalAsync(detailsPage);
    }

    public async Task ShowEvent(int triggerID)
    {
        if (events != null)
        {
            Models.Alarm.EventItemModel item = null;
            int ordinal = 0;

            // Ordinal counts every item before the match, so it is the item's index in Events.
            foreach (var @event in events)
            {
                if (@event.TriggerID == triggerID)
                {
                    // The search stops at the first item with this trigger. If that item is not an
                    // event item, item stays null and nothing opens.
                    item = @event as Models.Alarm.EventItemModel;
                    break;
                }
                ordinal++;

            }

            if (item != null)
            {
                this.SelectedItem = item;
                this.ScrollTo(item, ScrollToPosition.MakeVisible, true);

                await ShowEvent(item, ordinal);

            }
        }
    }

    /// <summary>
    /// Uses footer for no items view if needed
    /// </summary>
    public void UseFooter(string footerText, int headerItemsCount = 0)
    {
        var footer = new Label
        {
            Margin = new Thickness(16, 0, 0, 0),
            HorizontalTextAlignment = TextAlignment.Start,
            VerticalTextAlignment = TextAlignment.Center,
            HeightRequest = 44,
            FontSize = 12,
            Text = footerText
        };
        // The footer's visibility is bound to this list's ItemsSource through the shared
        // converter, with headerItemsCount passed as the converter parameter.
        footer.SetBinding(IsVisibleProperty, new Binding("ItemsSource", BindingMode.Default, (Converters.IsCollectionEmptyConverter)App.Current.Resources["isCollectionEmptyConverter"], headerItemsCount, source: this));

        this.Footer = footer;
    }
}
