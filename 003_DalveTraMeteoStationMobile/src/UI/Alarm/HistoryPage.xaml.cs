/*
 * Shows the alarm event history as a list and keeps a pending-attendance count that the rest of
 * the app shares through messages. Attaching the page to a parent, or applying the filter, fetches
 * events on a background task, converts their units, and then fills the list on the main thread.
 * After each load, the filter's device and template options are fetched once, and the list gets
 * lookup tables built from them. While the page is on top of the navigation stack, delta messages
 * lower the count; leaving the top sends a refresh request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using CommunityToolkit.Mvvm.Messaging;

using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Alarm;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;

using DalveTra.MeteoStation.Localization.Text;

using EventItemModel = DalveTra.MeteoStation.Mobile.Models.Alarm.EventItemModel;

namespace DalveTra.MeteoStation.Mobile.UI.Alarm;
using Common = DalveTra.MeteoStation.Localization.Text.Common;

public partial class HistoryPage : CommonContentPage, IPendingActionPage
{
    /// <summary>
    /// Nullable so the count can stay unset until the first history load computes it.
    /// </summary>
    public static BindableProperty PendingAlarmsCountProperty =
        BindableProperty.Create(nameof(PendingAlarmsCount), typeof(int?), typeof(HistoryPage));

    public int? PendingAlarmsCount
    {
        get => (int?)this.GetValue(PendingAlarmsCountProperty);
        set => this.SetValue(PendingAlarmsCountProperty, value);
    }

    /// <summary>
    /// Devices keyed by their hex serial; the list view uses this for device lookups.
    /// </summary>
    private IEnumerable<KeyValuePair<string, Web.Models.DeviceModel>> deviceCache;

    /// <summary>
    /// Alarm settings keyed by ID, passed to the list view together with the device cache.
    /// </summary>
    private IReadOnlyDictionary<int, Web.Models.Alarm.Settings> alarmCache;

    private List<GroupItemModel> eventCache;

    /// <summary>
    /// Cleared by the first completed load, so the exact-count broadcast and the start-up event
    /// jump happen only once.
    /// </summary>
    private bool isFirstRun = true;

    /// <summary>
    /// Trigger ID whose event is opened after the first load; set only by the second constructor.
    /// </summary>
    private int? startUpWithTriggerID;

    public HistoryPage()
    {
        this.InitializeComponent();
        this.header.Text = $"{AppResources.MenuAlarms}: {Common.History}";
    }

    public HistoryPage(int startUpWithTriggerID) : this()
    {
        this.startUpWithTriggerID = startUpWithTriggerID;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Registers only when this page is the top of the stack, and never twice, so each delta
        // message lowers the count exactly once.
        if (this.Navigation.NavigationStack.LastOrDefault() == this
            && !WeakReferenceMessenger.Default.IsRegistered<PendingAlarmsDeltaCountMessage>(this))
        {
            WeakReferenceMessenger.Default.Register<HistoryPage, PendingAlarmsDeltaCountMessage>(this, static (sender, argument) =>
            {
                // A null count stays null after the subtraction.
                sender.PendingAlarmsCount = sender.PendingAlarmsCount - 1;
            });
        }

        // On a return to the page, the count is rebuilt from the cached events, which replaces any
        // value the delta messages changed.
        if (this.eventCache is not null)
        {
            this.PendingAlarmsCount = this.eventCache.Where(x => x.IsPendingAttendance).Count();
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Acts only when this page is the top of the stack, which matches the condition used for
        // registering in OnAppearing.
        if (this.Navigation.NavigationStack.LastOrDefault() == this)
        {
            WeakReferenceMessenger.Default.Send(new PendingAlarmsRequestRefreshMessage());
            WeakReferenceMessenger.Default.Unregister<PendingAlarmsDeltaCountMessage>(this);
        }
    }

    protected override void OnParentSet()
    {
        base.OnParentSet();

        // Parent is null when the page is detached, so history is loaded only on attach.
        if (this.Parent is null)
        {
            return;
        }

        this.LoadHistory();
    }

    private void LoadHistory()
    {
        this.container.IsActivityRunning = true;

        // A local copy of the user's unit settings, so the override below applies only to this
        // page's conversion.
        var measureUnitSettings = new Web.Models.Settings.MeasureUnitSettingsModel(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings);

        if (measureUnitSettings.HydrostaticLevelUnit == Web.Models.Enum.HydrostaticLevelUnit.NN)
        {
            measureUnitSettings.HydrostaticLevelUnit = Web.Models.Enum.HydrostaticLevelUnit.HeightMetre;
        }

        ETask.Run(async () =>
        {
            using var service = new AlarmService(TokenServiceHelper.SessionToken);

            // With no filter yet built, an empty default filter is sent.
            var filter = this.filter.Filter?.ToModel() ?? new Web.Models.Alarm.EventFilter();

            var events = (await service.History(filter)).ToArray();

            new Web.Models.ConvertDataService(measureUnitSettings).ConvertAlarmEvents(events);

            // The cache, list and bindable count are touched only on the main thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                this.eventCache = new List<GroupItemModel>(events.Length + 1);

                this.eventCache.AddRange(events.Select(x => new EventItemModel(x, measureUnitSettings)));

                var sub = this.sub.Content as ListView;

                // The list view is created on the first load only; later loads reuse it and just
                // swap its events.
                if (sub is null)
                {
                    sub = new ListView
                    {
                        AllowDelayedConversion = true
                    };

                    sub.UseFooter(AppResources.AlarmNoEventsMatching);
                    sub.HasUnevenRows = false;
                    sub.RowHeight = 68;
                    sub.ItemTemplate = new DataTemplate(typeof(EventItemExtendedTemplate));
                }

                sub.Events = this.eventCache;

                this.sub.Content = sub;

                this.container.IsActivityRunning = false;

                this.PendingAlarmsCount = this.eventCache.Where(x => x.IsPendingAttendance).Count();

                if (this.isFirstRun)
                {
                    this.isFirstRun = false;

                    // Tells other listeners the exact number after the first load; a null count is
                    // sent as 0.
                    WeakReferenceMessenger.Default.Send(new PendingAlarmsExactCountMessage(this.PendingAlarmsCount ?? 0));

                    if (this.startUpWithTriggerID.HasValue)
                    {
                        await sub.ShowEvent(this.startUpWithTriggerID!.Value);
                    }
                }

                // Runs after every load, but it returns at once when a filter model exists, so
                // options are fetched only until one is built.
                this.LoadFilterOptions();
            });
        });
    }

    private void LoadFilterOptions()
    {
        if (this.filter.Filter is not null)
        {
            return;
        }

        ETask.Run(async () =>
        {
            using var service = new AlarmService(TokenServiceHelper.SessionToken);

            var src = await service.IndexFilterOptions();

            // A null response leaves the filter, caches and list as they were, so a later load
            // tries again.
            if (src is not null)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                if (this.filter.Filter is null)
                {
                    this.filter.Filter = new EventFilterModel();
                }

                // The first entry is the "any" item; devices are shown by their last position
                // name, or by serial text when that is null, and are sorted by name.
                if (src.Devices?.Any() ?? false)
                {
                    this.deviceCache = src.Devices.Select(x => new KeyValuePair<string, Web.Models.DeviceModel>(x.SerialHex, x));

                    var list = new CustomObservableCollection<DropDownListItem>();

                    list.Add(new DropDownListItem { Name = Common.AnyItem });

                    list.AddRange(
                        src.Devices.Select(x => new DropDownListItem
                        {
                            Name = x?.LastPosition?.Name ?? x?.SerialText,
                            Value = x?.SerialHex

                        }).OrderBy(x => x.Name).ToList());

                    this.filter.Filter.Devices = list;
                }

                if (src.Alarms?.Any() ?? false)
                {
                    this.alarmCache = src.Alarms.ToDictionary(x => x.ID, x => x);

                    var list = new CustomObservableCollection<DropDownListItem>();

                    list.Add(new DropDownListItem { Name = Common.AnyItem });

                    // Alarms sharing a template form one entry; alarms without one are grouped by
                    // name, or by ID when the name is null.
                    list.AddRange(src.Alarms.GroupBy(x => x.TemplateID ?? x.Name ?? x.ID.ToString()).Select(GetAlarmListItem).OrderBy(x => x.Name).ToList());

                    this.filter.Filter.Templates = list;
                }

                // Supplies both lookups to an existing list and prepares its items; a cache left
                // unset here stays null.
                if (this.sub.Content is ListView sub)
                {
                    sub.DeviceLookUp = this.deviceCache;
                    sub.AlarmLookUp = this.alarmCache;
                    sub.PrepareEventItems();
                }
                });
            }
        });
    }

    /// <summary>
    /// Builds one template drop-down entry from a group of alarm settings.
    /// </summary>
    private static DropDownListItem GetAlarmListItem(IGrouping<string, Web.Models.Alarm.Settings> g)
    {
        var title = g.First().Name;

        // The value is the template ID when the group key is that ID; otherwise it is the first
        // alarm's ID, including when the group key came from a name.
        var value = g.Key == g.First().TemplateID
            ? g.First().TemplateID
            : g.First().ID.ToString();

        // For template groups with several distinct names, the shared leading characters may
        // replace the title. For example, "Frost North" and "Frost South" share "Frost " (6
        // characters); 6 is more than 11 / 2 = 5, so the title becomes "Frost ...".
        if (g.Key == g.First().TemplateID)
        {
            var names = g.Select(z => z.Name).Distinct().ToArray();

            if (names.Length > 1)
            {
                var minLen = names.Min(x => x.Length);

                var common = 0;

                for (var i = 0; i < minLen; i++)
                {
                    if (names.Select(x => x[i]).Distinct().Count() > 1)
                    {
                        break;
                    }
                    common = i + 1;
                }

                // The shared prefix must be longer than half of the first name, or the full first
                // name is kept.
                if (common > 0 && common > title.Length / 2)
                {
                    title = $"{g.First().Name[..common]}...";
                }
            }
        }

        return new DropDownListItem
        {
            Name = title,
            Value = value
        };
    }

    private void ToogleFilterVisibility()
    {
        this.filterContainer.IsVisible = !this.filterContainer.IsVisible;
    }

    private void btnFilter_Clicked(object sender, EventArgs e)
    {
        this.ToogleFilterVisibility();
    }

    /// <summary>
    /// Toggles the filter panel (normally hiding it) and reloads with the current filter.
    /// </summary>
    private void filter_Refresh(object sender, EventArgs e)
    {
        this.ToogleFilterVisibility();

        this.LoadHistory();
    }

    /// <summary>
    /// Marks every row as attended in the list first, then on the server, and only after the server
    /// call sets the count to zero and sends it.
    /// </summary>
    private void btnAttend_Clicked(object sender, EventArgs e)
    {
        if (this.sub.Content is ListView sub)
        {
            sub.AttendAll();
        }

        ETask.Run(async () =>
        {
            using (var service = new AlarmService(TokenServiceHelper.SessionToken))
            {
                await service.AttendAll();
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                this.PendingAlarmsCount = 0;

                WeakReferenceMessenger.Default.Send(new PendingAlarmsExactCountMessage(0));
            });
        });
    }

    /// <summary>
    /// Opens the event for the given trigger ID; state must be a boxed int, and nothing happens
    /// before the list view exists.
    /// </summary>
    public async Task Handle(object state)
    {
        if (this.sub.Content is ListView sub)
        {
            var trigger_item_id = (int)state;

            await sub.ShowEvent(trigger_item_id);
        }
    }
}
