/*
 * A nitrogen uptake chart page built on the shared sensor chart page, using quarter aggregation
 * and the nitrogen uptake observation profile, with a tab bar that sets the chart's field state
 * argument. It reacts to events raised by the chart's JavaScript. Command events may open a URI,
 * and data events feed typed payloads to handlers looked up in a static table. A scroll event
 * shows a scroll hint until the hint is recorded as seen. While attached, the page also listens
 * for probe updates and offers a reload, putting the prompt off until the next OnAppearing when
 * another page is on top.
 */
using Text = DalveTra.MeteoStation.Localization.Text;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using DalveTra.MeteoStation.Localization;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Models.Messages.Nitro;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.Charts;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Chart;
using DalveTra.MeteoStation.Web.Models.Enum;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement;

public class NitrogenUptakeConditionChartPage : SensorDataChartPage
{
    /// <summary>
    /// Describes how one kind of data event is consumed: the element type used to parse the
    /// payload, a guard that decides whether to run, and the action that applies the items to the
    /// page.
    /// </summary>
    private class DataHandler
    {
        public Type Type { get; set; }

        /// <summary>
        /// Lets the payload be parsed as a sequence, e.g. Type DeviceModel gives
        /// IEnumerable&lt;DeviceModel&gt;.
        /// </summary>
        public Type CollectionType => typeof(IEnumerable<>).MakeGenericType(Type);

        public Func<NitrogenUptakeConditionChartPage, bool> CanExecute { get; set; }

        public Action<NitrogenUptakeConditionChartPage, IEnumerable> Delegate { get; set; }
    }

    private const string ProfileConditions = "NitrogenUptakeConditions";

    private const string ProfileObservations = "NitrogenUptake";

    /// <summary>
    /// Animated from 0 to 0.5 over one second, shortly after the page first appears.
    /// </summary>
    public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(double), typeof(NitrogenUptakeConditionChartPage), null);

    private const string commandEventKey = "command";

    private const string dataEventKey = "data";

    private const string scrollEventKey = "scroll";

    /// <summary>
    /// Key under which the scroll hint is stored as seen; the join yields "Chart-scroll".
    /// </summary>
    private static readonly string scrollAttendanceKey = string.Join('-', ["Chart", scrollEventKey]);

    /// <summary>
    /// Filled from the attendance service during the first appearance, and true only while the hint
    /// has not been recorded as seen.
    /// </summary>
    private bool presentScroll;

    private bool isInitialized;

    /// <summary>
    /// Set when a probe update arrives while another page is on top, so that OnAppearing can show
    /// the prompt later.
    /// </summary>
    private bool promptForRefresh;

    /// <summary>
    /// Keyed by the simple type name, which a data event's Type must match exactly, e.g.
    /// "DeviceModel".
    /// </summary>
    private static Dictionary<string, DataHandler> dataHandlers = new DataHandler[]
        {
            new DataHandler
            {
                Type = typeof(DeviceModel),
                CanExecute = (page) => page.DeviceModel == null,
                Delegate = (page, items) =>
                {
                    // First throws on an empty list, and HandleDataEvent's catch swallows the
                    // exception.
                    page.DeviceModel = items.Cast<DeviceModel>().First();
                    page.SuperTitle = page.DeviceModel?.LastPosition?.Name;
                }
            }

        }.ToDictionary(x => x.Type.Name);

    public double Value
    {
        get { return (double)GetValue(ValueProperty); }
        set { SetValue(ValueProperty, value); }
    }

    public NitrogenUptakeConditionChartPage(DeviceModel device, IMeasureModel measure, Dictionary<string, string> tabBarItems, string selectedTab = null)
        : base(device, measure, new ControlTemplate(typeof(SensorHeaderTemplate)), AggregationInterval.Quarter, ProfileObservations)
    {
        heightFraction = 0.4;
        isDateRangeFixed = true;
        HeaderHeight = 72;
        Description = Text.Nitro.NitrogenUptake;
        // The tab bar appears only for two or more items; with none or one, its row height is
        // zero.
        ShowTabBar = (tabBarItems?.Count ?? 0) > 1;
        TabBarHeight = ShowTabBar ? (GridLength)TabBarHeightProperty.DefaultValue : 0;

        if (tabBarItems != null)
        {
            PopulateTabBar(tabBarItems);

            // With no explicit selection, the key of the last entry is used.
            SwitchTo(selectedTab ?? tabBarItems.Last().Key);
        }

        Chart.JavaScriptEvent += Chart_JavaScriptEvent;

        // The weak messenger does not keep the page alive, and the subscription is removed in
        // OnParentSet when the page is detached.
        WeakReferenceMessenger.Default.Register<NitrogenUptakeConditionChartPage, ProbeUpdated>(this, async (recipient, model) =>
        {
            // The prompt shows at once only when this page is on top of the navigation stack.
            if (Navigation.NavigationStack.LastOrDefault() == this)
            {
                await PromptForRefresh();
            }
            else
            {
                promptForRefresh = true;
            }
        });
    }

    private async Task PromptForRefresh()
    {
        var refreshOption = Text.Common.ActionRefresh;

        // Reloads only when the returned text equals the refresh option's text.
        if (await this.Prompt(AppResources.GenericRefreshPrompt, Text.Common.Cancel, null, refreshOption) == refreshOption)
        {
            Reload();
        }
    }

    protected override void OnParentSet()
    {
        base.OnParentSet();

        // A null Parent means the page was removed, so the probe subscription ends here.
        if (Parent == null)
        {
            WeakReferenceMessenger.Default.Unregister<ProbeUpdated>(this);
        }
    }

    private async void Chart_JavaScriptEvent(object sender, JavaScriptEventArgs e)
    {
        switch (e.Name)
        {
            case commandEventKey:
                await HandleCommandEvent(e.Data);
                break;
            case dataEventKey:
                HandleDataEvent(e.Data);
                break;
            case scrollEventKey:
                if (presentScroll)
                {
                    Chart.PresentScroll();
                    // Recorded in the background so the event handler is not held up; later page
                    // instances read the key in OnAppearing and skip the hint.
                    ETask.Run(async () =>
                    {
                        var service = new MessageAttendanceService();
                        await service.Set(scrollAttendanceKey, true);
                    });
                }
                break;
        }
    }

    private async Task HandleCommandEvent(string json)
    {
        if (!string.IsNullOrWhiteSpace(json))
        {
            try
            {
                // Malformed JSON, or a null result, throws into the empty catch, so a bad command
                // is ignored.
                var e = JsonConvert.DeserializeObject<C3Event>(json);

                if (e.Type == "uri")
                {
                    // Only "uri" commands do anything: their Data is opened through the platform
                    // launcher.
                    await DependencyService.Get<Platform.ILauncher>().Launch(e.Data);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    private void HandleDataEvent(string json)
    {
        if (!string.IsNullOrWhiteSpace(json))
        {
            try
            {
                var e = JsonConvert.DeserializeObject<C3Event>(json);

                // Unknown types, and handlers whose guard fails, are skipped before the payload is
                // parsed.
                if (dataHandlers.TryGetValue(e.Type, out var entry) && entry.CanExecute(this))
                {
                    // Data is itself a JSON string, parsed as a sequence of the handler's type.
                    object items = JsonConvert.DeserializeObject(e.Data, entry.CollectionType);

                    if (items is IEnumerable collection)
                    {
                        entry.Delegate(this, collection);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Runs once per page instance: it reads whether the hint was seen, waits one second, then
        // starts the Value animation on the main thread, since the work runs on a background task.
        if (!isInitialized)
        {
            ETask.Run(async () =>
            {
                var service = new MessageAttendanceService();
                var isAttended = await service.IsAttended(scrollAttendanceKey);
                presentScroll = !isAttended;

                await Task.Delay(1000);

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    new Animation((x) =>
                    {
                        Value = x;
                    }, 0, 0.5, Easing.CubicOut).Commit(this, "Value", length: 1000);
                });
            });
            isInitialized = true;
        }

        if (promptForRefresh)
        {
            // The flag is cleared before the prompt is queued, so one deferred update yields one
            // prompt.
            promptForRefresh = false;
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await PromptForRefresh();
            });
        }
    }

    protected override void AssingChartOptionFromModel(ChartView.Options options)
    {
        // Scrolling is on, with one primary sensor and no secondary sensors.
        options.AllowScroll = true;
        options.PrimarySensor = new SensorIdentifier(MeasureType.XNitroGranarTemperature);
        options.SecondarySensors = new SensorIdentifier[] { };
    }

    protected override void OnTabBarCommand(CommandEventArgs e)
    {
        // The selected tab's parameter is passed as the "fieldStateID" argument.
        ChangeArgument("fieldStateID", e.CommandParameter);
    }
}
