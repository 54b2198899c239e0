/*
 * Shows the dashboard for a weather station or a probe, with tabs for sensor data, forecast,
 * agronomy statistics and alarms. Each tab loader fetches data on a background task through
 * ETask.Run, fills a collection and hands it to FinishListLoad, which switches to the main thread
 * to set dataList's source, stop the activity indicator and show help hints tracked by
 * MessageAttendanceService. After sensor, forecast and agronomy loads, the matching list of
 * refresh commands runs to update the header, buttons and alarm badge. The shared device field can
 * be replaced by the server's copy in GetMeasurements and takes permission flags in ProcessModel,
 * which RefreshSensorData then reads. Loading starts when the page gets a parent, and taps on list
 * items are routed by item type, each gated by IsFeatureSuspended.
 */
using Text = DalveTra.MeteoStation.Localization.Text;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Layouts;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Converters;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Alarm;
using DalveTra.MeteoStation.Mobile.Models.Forecast;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Models.Probe;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.Alarm;
using DalveTra.MeteoStation.Mobile.UI.Forecast;
using DalveTra.MeteoStation.Mobile.UI.MeteoStation;
using DalveTra.MeteoStation.Mobile.UI.Probe;
using DalveTra.MeteoStation.Mobile.UI.Remote;
using DalveTra.MeteoStation.Mobile.Utility;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Alarm;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Settings;
using System.Collections;
using System.Collections.ObjectModel;
using System.Net;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement;
using Common = DalveTra.MeteoStation.Localization.Text.Common;
public partial class DashboardPage : CommonContentPage
{
    /// <summary>
    /// Created hidden in InitializeUI; RefreshSensorData adds it to or removes it from tabBar
    /// according to device.IsAlarmAllowed.
    /// </summary>
    FormattedTabButton tabButtonAlarm;
    /// <summary>
    /// Placed in the header slots by InitializeUI and made visible by RefreshSensorData from the
    /// device's remote-control and ownership flags.
    /// </summary>
    NavigationButton btnRemote, btnConfiguration;

    /// <summary>
    /// Attendance keys for MessageAttendanceService: the data and agronomy keys decide whether list
    /// help hints are shown, and the widget key decides whether the pin hint fades in.
    /// </summary>
    private const string dataAttendanceKey = "DashboardDataHelpHint";
    private const string agronomyAttendanceKey = "DashboardAgronomyHelpHint";
    private const string appWidgetAttendanceKey = "DashboardAppWidgetHelpHint";

    /// <summary>
    /// Keyed by the button Id as text; true from a press until release or a tap on the label, which
    /// decides whether the delayed hint may still appear.
    /// </summary>
    Dictionary<string, bool> tagHintState = [];

    /// <summary>
    /// Built on first use by ShowModalHelp and reused afterwards; OnBackButtonPressed dismisses it
    /// while it is visible.
    /// </summary>
    protected ModalViewLayout modalHelp;
    /// <summary>
    /// Null means no forecast selector is on screen; ShowForecastSelector uses this to detect first
    /// creation and HideForecastSelector resets it and forecastBar to null.
    /// </summary>
    protected View forecastContainer;
    protected TabBar forecastBar;
    /// <summary>
    /// Read from the station preference after the first sensor load, then updated by LoadForecast
    /// and ShowForecastAttributions; passed to chart pages and to the agronomy query.
    /// </summary>
    protected string lastForecastProviderID;
    protected string lastForecastProviderName;
    /// <summary>
    /// Attendance store shared by all hint logic; some methods declare a local named service that
    /// hides this field inside their scope.
    /// </summary>
    MessageAttendanceService service = new();
    protected VerticalStackLayout headerMessageContainer;

    /// <summary>
    /// Null means the count is not known yet, which lets cached data fill it; any change recomputes
    /// PendingAlarmsBadge.
    /// </summary>
    public static BindableProperty PendingAlarmsCountProperty =
    BindableProperty.Create(nameof(PendingAlarmsCount), typeof(int?), typeof(DashboardPage), default(int?), BindingMode.OneWay, propertyChanged: OnPendingAlarmsCountPropertyChanged);
    public int? PendingAlarmsCount
    {
        get => (int?)GetValue(PendingAlarmsCountProperty);
        set { SetValue(PendingAlarmsCountProperty, value); }
    }

    /// <summary>
    /// Read-only outside the class; only OnPendingAlarmsCountPropertyChanged writes it, and the
    /// alarm tab button binds its badge text to it.
    /// </summary>
    public static readonly BindablePropertyKey PendingAlarmsBadgePropertyKey = BindableProperty.CreateReadOnly(nameof(PendingAlarmsBadge),
        typeof(string), typeof(DashboardPage), string.Empty);
    public static readonly BindableProperty PendingAlarmsBadgeProperty = PendingAlarmsBadgePropertyKey.BindableProperty;
    public string PendingAlarmsBadge
    {
        get { return (string)GetValue(PendingAlarmsBadgeProperty); }
        private set { SetValue(PendingAlarmsBadgePropertyKey, value); }
    }
    private static void OnPendingAlarmsCountPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is DashboardPage page)
        {
            // A boxed int? with a value matches the int pattern, so 3 gives "3", while 0, a
            // negative count or null give an empty string.
            page.PendingAlarmsBadge = newValue is int x && x > 0 ? newValue.ToString() : string.Empty;
        }
    }

    /// <summary>
    /// Default 160; ShowForecastSelector raises it to 160 + 43 + 1 = 204 and HideForecastSelector
    /// returns it to 160.
    /// </summary>
    public static BindableProperty HeaderHeightProperty =
        BindableProperty.Create(nameof(HeaderHeight), typeof(double), typeof(DashboardPage),
            160d, BindingMode.OneWay);
    public double HeaderHeight
    {
        get { return (double)GetValue(HeaderHeightProperty); }
        set { SetValue(HeaderHeightProperty, value); }
    }

    /// <summary>
    /// Bound to the forecast container's HeightRequest and used for its layout bounds, so the two
    /// stay equal.
    /// </summary>
    public static BindableProperty ForecastSelectorHeightProperty =
        BindableProperty.Create(nameof(ForecastSelectorHeight), typeof(double), typeof(DashboardPage),
            43d, BindingMode.OneWay);
    public double ForecastSelectorHeight
    {
        get { return (double)GetValue(ForecastSelectorHeightProperty); }
        set { SetValue(ForecastSelectorHeightProperty, value); }
    }    

    /// <summary>
    /// Set by UpdateInfoCommand; null whenever no attended probe messages are waiting to be
    /// restored.
    /// </summary>
    public static BindableProperty InfoCommandProperty =
        BindableProperty.Create(nameof(InfoCommand), typeof(Command), typeof(DashboardPage), null, BindingMode.OneWay);
    public Command InfoCommand
    {
        get { return (Command)GetValue(InfoCommandProperty); }
        set { SetValue(InfoCommandProperty, value); }
    }

    /// <summary>
    /// Assigned in ProcessModel only when the widget manager supports pinning and the dashboard
    /// carries a device.
    /// </summary>
    public static BindableProperty PinCommandProperty =
        BindableProperty.Create(nameof(PinCommand), typeof(Command), typeof(DashboardPage), null, BindingMode.OneWay);
    public Command PinCommand
    {
        get { return (Command)GetValue(PinCommandProperty); }
        set { SetValue(PinCommandProperty, value); }
    }

    /// <summary>
    /// Text count of unattended ItemsWithAction keys, or empty when all are attended; set by
    /// RefreshBadgeAgronomy.
    /// </summary>
    public static BindableProperty BadgeAgronomyProperty =
        BindableProperty.Create(nameof(BadgeAgronomy), typeof(string), typeof(DashboardPage), null, BindingMode.OneWay);
    public string BadgeAgronomy
    {
        get { return (string)GetValue(BadgeAgronomyProperty); }
        set { SetValue(BadgeAgronomyProperty, value); }
    }

    /// <summary>
    /// Its single key matches the ChartProfile tested in NavigateFor(AgroStatisticsItemModel), and
    /// AttendDroughtnessSeasonal stores a date under it.
    /// </summary>
    public string[] ItemsWithAction => ["Walter"];

    /// <summary>
    /// Passed as the extra reveal keys of the agronomy load; Attend treats its first entry
    /// specially.
    /// </summary>
    public string[] ItemsToReveal => ["DroughtnessSeasonal"];

    /// <summary>
    /// Makes FinishListLoad pass the agronomy groups straight to the list instead of wrapping them
    /// in one group.
    /// </summary>
    private bool CanGroupAgronomy => true;

    /// <summary>
    /// Null for a probe page until GetForProbe takes the device from the probe summary; station
    /// pages replace it with the server's copy after loading.
    /// </summary>
    DeviceModel device;
    StatusModel<DashboardModel> lastResult;
    Command<object> listItemTapCommand;
    Command<object> listItemHelpCommand;
    /// <summary>
    /// Keys match the tab buttons' CommandParameter values; tabBar_Command looks the command up by
    /// that text.
    /// </summary>
    readonly Dictionary<string, Command> tabBarCommands;
    /// <summary>
    /// Looked up by the item's exact runtime type, so a subclass of a listed type finds no entry.
    /// </summary>
    readonly Dictionary<Type, Command> dataListItemTappedCommands;
    /// <summary>
    /// Run in order on the main thread with the latest result after each sensor data load.
    /// </summary>
    IList<Command<StatusModel<DashboardModel>>> sensorDataRefreshCommands;
    IList<Command<ICollection>> forecastRefreshCommands;
    IList<Command> agroStatisticsRefreshCommands;
    /// <summary>
    /// Null until LoadAgroStatistics resolves it from the station preference or the seeding date;
    /// UseNewAgronomyRange replaces it.
    /// </summary>
    DateTimeRange agronomyDateRage;

    public DashboardPage()
    {
        InitializeComponent();
        Title = "DashboardPage";

        HeaderHeight = (double)HeaderHeightProperty.DefaultValue;
        ForecastSelectorHeight = (double)ForecastSelectorHeightProperty.DefaultValue;

        // Used by the context help rows; passing true selects the row before navigating, which a
        // normal list tap already does by itself.
        listItemTapCommand = new Command<object>(async x => await InvokeItemTapped(x, true));
        listItemHelpCommand = new Command<object>(ShowModalHelp);

        // These collections must exist before InitializeUI runs, because it adds the alarm tab,
        // RefreshSensorData and the GroupItemModel handler to them.
        tabBarCommands = new Dictionary<string, Command> {
            { "SensorData", new Command(LoadSensorData) },
            { "Forecast", new Command(LoadForecast) },
            { "SectionAgronomy", new Command(LoadAgroStatistics) },
        };
        // RefreshHeader runs first; InitializeUI appends RefreshSensorData after it.
        sensorDataRefreshCommands = [ new(RefreshHeader) ];
        forecastRefreshCommands = [];
        agroStatisticsRefreshCommands = [];
        dataListItemTappedCommands = new Dictionary<Type, Command> {
            { typeof(MeasureModel), new Command<MeasureModel>(NavigateFor) },
            { typeof(DailyForecastModel), new Command<DailyForecastModel>(NavigateFor) },
            { typeof(AgroStatisticsItemModel), new Command<AgroStatisticsItemModel>(NavigateFor) },
        };
        InitializeUI();
    }
    public DashboardPage(DeviceModel deviceModel) : this()
    {
        // The title shows the last position name if known; a device built only from an ID leaves
        // it empty until RefreshSensorData sets it.
        device = deviceModel;
        lblTitle.Text = device?.LastPosition?.Name;
    }
    RecommendationListItemModel probeModel;
    /// <summary>
    /// Chains to the parameterless constructor, so the station template and both refresh commands
    /// exist first and are then replaced below.
    /// </summary>
    public DashboardPage(RecommendationListItemModel probeModel) : this()
    {
        this.probeModel = probeModel;
        lblTitle.Text = probeModel.Title;
        // As in the Xamarin.Forms version: probe rows get their template, and a loaded probe only
        // refreshes the header (the station buttons and title belong to the device page). The
        // ListView keeps its first selector (RetainElement), so that one is cleared first.
        dataList.ClearValue(Microsoft.Maui.Controls.ListView.ItemTemplateProperty);
        dataList.ItemTemplate = new ProbeDataTemplateSelector();
        sensorDataRefreshCommands = [ new(RefreshHeader) ];
    }
    /// <summary>
    /// Only the ID is filled in; GetMeasurements later swaps in the device returned by the server
    /// together with its flags.
    /// </summary>
    public static DashboardPage CreateForID(int deviceID) 
        => new(new DeviceModel() { ID = deviceID });

    /// <summary>
    /// The help view is added to the last row of the grid so it lies over the content, then shown
    /// with the tapped item as its binding context.
    /// </summary>
    protected void ShowModalHelp(object bindingContext)
    {
        modalHelp ??= ModalViewLayout.CreateModalHelp(true);
        grid.Add(modalHelp, row: grid.RowDefinitions.Count - 1);
        modalHelp.Show(bindingContext);
    }

    /// <summary>
    /// Loading waits until the page is attached; a null Parent means the page is being removed, so
    /// nothing is loaded.
    /// </summary>
    protected override void OnParentSet()
    {
        base.OnParentSet();
        if (Parent == null)
            return;
        LoadSensorData();
        AssignTagHint(btnPin, lblPin);
    }

    /// <summary>
    /// Detaches the list's ItemTapped handler along with the base clean-up.
    /// </summary>
    protected override void CleanUp()
    {
        base.CleanUp();
        dataList.CleanUp(itemTapped: dataList_ItemTapped);
    }

    /// <summary>
    /// A visible help view is dismissed first and the back press is consumed; otherwise any pending
    /// widget preview is reset and normal back navigation continues.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        if (modalHelp?.IsVisible ?? false)
        {
            modalHelp.Dismiss();
            return true;
        }
        if (WidgetService.HasPendingPreview)
        {
            WidgetService.ResetPendingPreview();
        }
        return base.OnBackButtonPressed();
    }

    /// <summary>
    /// Selects the sensor data tab, sets the station templates and creates the header buttons and
    /// the alarm tab button, all hidden until the device's permissions are known.
    /// </summary>
    void InitializeUI()
    {
        tabBar.SwitchTo("SensorData");
        dataList.ItemTemplate = new MeteostationDataTemplateSelector();
        dataList.GroupHeaderTemplate = new GroupingTemplateSelector();

        tabBarCommands.Add("MenuAlarms", new Command(LoadAlarms));
        sensorDataRefreshCommands.Add(new Command<StatusModel<DashboardModel>>(RefreshSensorData));
        dataListItemTappedCommands.Add(typeof(GroupItemModel), new Command<GroupItemModel>(NavigateFor));

        btnRemote = new() { IsVisible = false, ImageSource = "remote.png" };
        btnRemote.Clicked += btnRemote_Clicked;
        btnConfiguration = new() { IsVisible = false, Text = "\uF013" };
        btnConfiguration.Clicked += btnConfiguration_Clicked;
        EndLogoView = btnRemote;
        EndCornerView = btnConfiguration;

        tabButtonAlarm = new FormattedTabButton()
        {
            IsVisible = false,
            ImageSource = "alarm.png",
            LineBreakMode = LineBreakMode.NoWrap,
            ButtonText = AppResources.MenuAlarms.ToUpper(),
            ContentPadding = new Thickness(-20, 7, -20, 9),
            CommandParameter = "MenuAlarms",
        };
        // The badge follows PendingAlarmsBadge on this page, so any count change shows on the tab
        // at once.
        tabButtonAlarm.SetBinding(FormattedTabButton.BadgeTextProperty, 
            new Binding(nameof(PendingAlarmsBadge), source: this));
    }

    /// <summary>
    /// Applies the flags that ProcessModel copied onto device to the header buttons and the alarm
    /// tab.
    /// </summary>
    void RefreshSensorData(StatusModel<DashboardModel> x)
    {
        lblTitle.Text = device?.LastPosition?.Name;

        btnRemote.IsVisible = device.IsRemoteControlAllowed;
        btnConfiguration.IsVisible = device.IsOwned;
        tabButtonAlarm.IsVisible = device.IsAlarmAllowed;
        if (device.IsAlarmAllowed)
        {
            // The check keeps the alarm tab from being added a second time on repeated refreshes.
            if (!tabBar.Contains(tabButtonAlarm))
            {
                tabBar.Add(tabButtonAlarm);
            }
        }
        else
        {
            tabBar.Remove(tabButtonAlarm);
        }

        // Fresh server data always sets the count; cached data sets it only while no count is
        // known. For example, a cached 2 with the count null gives 2, but a cached 2 after a live
        // 5 leaves 5.
        if (x?.Data != null && (!x.IsCached || !PendingAlarmsCount.HasValue))
        {
            PendingAlarmsCount = x.Data.PendingAlarmsCount;
        }
    }

    /// <summary>
    /// Copies the permission flags from the response onto the shared device so later refreshes and
    /// the alarm footer can read them.
    /// </summary>
    void ProcessModel(DashboardModel dashboardModel)
    {
        device.IsOwned = dashboardModel.IsOwned;
        device.IsExportAllowed = dashboardModel.IsExportAllowed;
        device.IsAlarmAllowed = dashboardModel.IsAlarmAllowed;
        device.IsRemoteControlAllowed = dashboardModel.IsRemoteControlAllowed;

        if (DependencyService.Get<IWidgetManager>().IsPinSupported() && dashboardModel.Device != null)
        {
            PinCommand = new Command(() => 
            {
                // Pins a widget for the dashboard's device using the index of the current
                // background image.
                DependencyService.Get<IWidgetManager>().RequestAdd(dashboardModel.Device, backgroundImage.Index);
            });
            // If the widget hint key is not attended, the pin label fades in 1.2 seconds later on
            // the main thread and the key is stored with a 30-day span.
            ETask.Run(async () =>
            {
                if (!await service.IsAttended(appWidgetAttendanceKey))
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await Task.Delay(1200);
                        lblPin.FadeIn();
                    });
                    await service.Set(appWidgetAttendanceKey, TimeSpan.FromDays(30));
                }
            });
        }
    }

    Task<StatusModel<ICollection>> GetAgronomyItems()
    {
        return GetAgronomyItemsInGroup();
    }

    void LoadAlarms()
    {
        LoadAlarms(null);
    }

    /// <summary>
    /// A null model means the alarms are fetched from the server; the bulk actions pass their own
    /// response instead so no second request is made.
    /// </summary>
    void LoadAlarms(StatusModel<IEnumerable<DeviceAlarm>> model)
    {
        container.IsActivityRunning = true;
        ETask.Run(async () =>
        {
            if (model == null)
            {
                using var service = new AlarmService(TokenServiceHelper.SessionToken, device.ID);
                model = await service.Index();
            }
            // Errors are reported before the data is checked, so a failed call still clears the
            // list below.
            this.HandleError(model);
            IEnumerable<GroupItemModel> items;
            if (model?.Data != null)
            {
                // Converts each alarm's events to the user's measure units and the device's last
                // calibration before the list models are built.
                var converter = new ConvertDataService(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings);
                foreach (var alarm in model.Data)
                {
                    converter.ConvertAlarmEvents(alarm.Events, device?.LastCalibration);
                }

                var resources = DependencyService.Get<IResources>();
                items = model.Data.Select(x => new GroupItemModel(x,
                    UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings, ref resources) { SourceID = device.SerialHex })
                        .ToArray();
            } 
            else
            {
                items = Enumerable.Empty<GroupItemModel>();
            }
            MainThread.BeginInvokeOnMainThread(() => 
            {
                // The flat alarm list is wrapped into one group because the list view always works
                // with grouped sources.
                SetListViewCollectionPresentation(items, false);
                // Forbidden gives an empty footer; an owned device or any editable alarm gives the
                // footer with bulk actions; any other case gives an empty footer.
                if (model?.StatusCode == HttpStatusCode.Forbidden)
                {
                    dataList.Footer = new ContentView();
                }
                else if (device.IsOwned ||
                    model?.Data?.Any(x => x.Settings.IsEditable) == true)
                {
                    var footer = new GroupItemFooter();
                    footer.Activate += Alarm_Activate;
                    footer.Deactivate += Alarm_Deactivate;
                    footer.Reset += Alarm_Reset;

                    dataList.Footer = footer;
                }
                else
                {
                    dataList.Footer = new ContentView();
                }
                // Same rule as in RefreshSensorData, but the count is the number of alarm rows
                // pending attendance.
                if ((model != null && !model.IsCached) || !PendingAlarmsCount.HasValue)
                {
                    PendingAlarmsCount = items.Where(x => x.IsPendingAttendance).Count();
                }

                container.IsActivityRunning = false;
            });
        });
    }

    /// <summary>
    /// Opens the alarm group page; if the alarm was pending when tapped, the badge drops by one and
    /// a -1 delta message is broadcast.
    /// </summary>
    async void NavigateFor(GroupItemModel item)
    {
        var isPending = item.IsPendingAttendance;
        await Navigation.TPushAsync(new GroupPage(device, item));
        if (isPending)
        {
            // The check keeps the count from going below zero.
            if (PendingAlarmsCount is > 0)
            {
                PendingAlarmsCount--;
                WeakReferenceMessenger.Default.Send(new PendingAlarmsDeltaCountMessage(-1));
            }
        }
    }

    /// <summary>
    /// After confirmation, activates all alarms and reloads the list from the response; LoadAlarms
    /// turns the activity indicator off again.
    /// </summary>
    async void Alarm_Activate(object sender, EventArgs e)
    {
        if (await DisplayAlert(AppResources.ActivateAllAlarms, AppResources.GenericConfirmPrompt ?? "", Common.Yes, Common.No))
        {
            container.IsActivityRunning = true;
            await ETask.Run(async () =>
            {
                StatusModel<IEnumerable<DeviceAlarm>> alarms;
                var service = new AlarmService(TokenServiceHelper.SessionToken, device.ID);
                using (service)
                {
                    alarms = await service.ActivateAll();
                }
                MainThread.BeginInvokeOnMainThread(() => LoadAlarms(alarms));
            });
        }
    }

    /// <summary>
    /// After confirmation, deactivates all alarms and reloads the list from the returned state
    /// without another fetch.
    /// </summary>
    async void Alarm_Deactivate(object sender, EventArgs e)
    {
        if (await DisplayAlert(AppResources.DeactivateAllAlarms, AppResources.GenericConfirmPrompt ?? "", Common.Yes, Common.No))
        {
            container.IsActivityRunning = true;
            await ETask.Run(async () =>
            {
                StatusModel<IEnumerable<DeviceAlarm>> alarms;
                var service = new AlarmService(TokenServiceHelper.SessionToken, device.ID);
                using (service)
                {
                    alarms = await service.DeactivateAll();
                }
                MainThread.BeginInvokeOnMainThread(() => LoadAlarms(alarms));
            });
        }
    }

    /// <summary>
    /// Reset shows an extra warning line before the general prompt, then reloads the list from the
    /// response like the other bulk actions.
    /// </summary>
    async void Alarm_Reset(object sender, EventArgs e)
    {
        if (await DisplayAlert(AppResources.ResetAllAlarms, AppResources.AlarmResetAllPrompt + Environment.NewLine + AppResources.GenericConfirmPrompt, Common.Yes, Common.No))
        {
            container.IsActivityRunning = true;
            await ETask.Run(async () =>
            {
                StatusModel<IEnumerable<DeviceAlarm>> alarms;
                var service = new AlarmService(TokenServiceHelper.SessionToken, device.ID);
                using (service)
                {
                    alarms = await service.ResetAll();
                }
                MainThread.BeginInvokeOnMainThread(() => LoadAlarms(alarms));
            });
        }
    }

    async void btnRemote_Clicked(object sender, EventArgs e)
    {
        await Navigation.TPushAsync(new ContainerPage(device));
    }

    async void btnConfiguration_Clicked(object sender, EventArgs e)
    {
        await Navigation.TPushAsync(new ConfigurationPage(device.ID));
    }

    /// <summary>
    /// Shows the label as a press-and-hold hint: a press sets the flag and waits 500 ms, and the
    /// label fades in only if the flag is still set. A 200 ms tap is released before the delay
    /// ends, so the label never appears.
    /// </summary>
    void AssignTagHint(CommandButton button, TagLabel label)
    {
        tagHintState[button.Id.ToString()] = false;

        button.Pressed += async (s, e) =>
        {
            if (!tagHintState[button.Id.ToString()])
            {
                tagHintState[button.Id.ToString()] = true;
                await ETask.Run(async () =>
                {
                    await Task.Delay(500);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        if (tagHintState[button.Id.ToString()])
                        {
                            label.FadeIn();
                        }
                    });
                });
            }
        };
        // Release and a tap on the label both clear the flag and hide the label.
        EventHandler revert = (s, e) =>
        {
            tagHintState[button.Id.ToString()] = false;
            label.FadeOut();
        };
        button.Released += revert;
        label.Tapped += revert;
    }

    /// <summary>
    /// Keeps the previous timestamp when the result has no data.
    /// </summary>
    void RefreshHeader(StatusModel<DashboardModel> x)
    {
        if (x.Data != null)
        {
            lblDateTime.Text = GetTimestampText(x.Data);
        }
    }

    /// <summary>
    /// Uses the clock time stored in the offset value without converting it. For example, a reading
    /// 30 hours old gives the short date and time, and one 3 hours old gives the time only; no Time
    /// gives null.
    /// </summary>
    string GetTimestampText(DashboardModel x)
    {
        if (x.Time != null)
        {
            DateTimeOffset time = x.Time.Value;
            // If the reconds are within 12 hours from utc time, the day will not be shown because today is usually assumed
            string timestamp = string.Empty;
            if (time.UtcDateTime.AddHours(12) < DateTimeOffset.UtcNow)
            {
                timestamp = DateConverter.Convert(time.DateTime, "d") + " ";
            }
            timestamp += DateConverter.Convert(time.DateTime, "t");
            return timestamp;
        }

        return null;
    }

    /// <summary>
    /// A list that is not grouped is wrapped as the only element of a new collection, so the list
    /// view always gets a source of groups.
    /// </summary>
    void SetListViewCollectionPresentation(IEnumerable items, bool isGrouped)
    {
        IEnumerable itemsSource = items;
        if (!isGrouped)
        {
            isGrouped = true;
            itemsSource = new CustomObservableCollection<IEnumerable> { items };
        }
        dataList.ItemsSource = itemsSource;
    }

    /// <summary>
    /// Runs on the main thread: sets the source, resets the footer, stops the activity indicator
    /// and shows context help. If attendanceKey is unattended, the help hint is shown and the key
    /// attended; otherwise the first unattended extra key is revealed.
    /// </summary>
    void FinishListLoad(int rowHeight, IEnumerable items, bool isGrouped,
        string attendanceKey = null, string[] otherAttendanceKeys = null)
    {
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            SetListViewCollectionPresentation(items, isGrouped);
            dataList.Footer = new ContentView();

            container.IsActivityRunning = false;
            var presentHelpHint = !await service.IsAttended(attendanceKey);
            await dataList.AssignContextHelp(listItemTapCommand, listItemHelpCommand, presentHelpHint);
            if (presentHelpHint)
            {
                Attend(attendanceKey);
            }
            else if (otherAttendanceKeys?.Any() == true)
            {
                var unattendedReveal = await service.FilterUnattended(otherAttendanceKeys);
                if (unattendedReveal.Any())
                {
                    await dataList.AnimateRevealHint(unattendedReveal.First(), unattendedReveal);
                    Attend(unattendedReveal);
                }
            }

            // Only the sensor data and agronomy loads refresh the agronomy badge.
            if (attendanceKey == agronomyAttendanceKey || attendanceKey == dataAttendanceKey)
            {
                await RefreshBadgeAgronomy();
            }
        });
    }

    async Task RefreshBadgeAgronomy()
    {
        // For example, an unattended "Walter" key gives "1", and no unattended keys give an empty
        // badge.
        var unattendedActions = await service.FilterUnattended(ItemsWithAction);
        BadgeAgronomy = unattendedActions.Any() ? $"{unattendedActions.Length}" : string.Empty;
    }

    /// <summary>
    /// The collection is filled in the background, then FinishListLoad and the refresh commands are
    /// queued to the main thread in that order.
    /// </summary>
    void LoadSensorData()
    {
        MainThread.BeginInvokeOnMainThread(() => container.IsActivityRunning = true);
        ETask.Run(async () =>
        {
            var collection = new CustomObservableCollection<IMeasureModel>();
            lastResult = await GetMeasurements(collection);
            FinishListLoad(67, collection, false, dataAttendanceKey);
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                foreach (var command in sensorDataRefreshCommands)
                {
                    command.Execute(lastResult);
                }
                this.HandleError(lastResult);
            });
            // The saved forecast provider is read once, after the first successful-or-not load,
            // and kept for later forecast and agronomy queries.
            if (device != null && lastForecastProviderID == null)
            {
                lastForecastProviderID = await stationPreferenceService.GetForecastProvider(device.ID);
            }
        });
    }

    /// <summary>
    /// Fills a group collection and returns it with the cached flag of the underlying call; the
    /// statistics themselves are not returned.
    /// </summary>
    private async Task<StatusModel<ICollection>> GetAgronomyItemsInGroup()
    {
        var result = new CustomObservableCollection<AgroStatisticsGroupModel>();
        var status = await GetAgronomyItems(result, device, agronomyDateRage, lastForecastProviderID);
        return new StatusModel<ICollection>(result, status.IsCached);
    }

    private readonly StationPreferencesService stationPreferenceService = new();

    /// <summary>
    /// Queries statistics for the range and provider, converts them to the user's units and turns
    /// them into groups. A null device or a response without data gives an empty StatusModel.
    /// </summary>
    async private Task<StatusModel> GetAgronomyItems(CustomObservableCollection<AgroStatisticsGroupModel> target,
        DeviceModel device, DateTimeRange range = null, string forecastProvider = null)
    {
        if (device != null)
        {
            using var service = new MeteoStationService(TokenServiceHelper.SessionToken);
            var result = await service.GetAgroStatisticsSince(device, range?.Since, range?.Until, forecastProvider);
            if (result != null)
            {
                if (result.Data != null)
                {
                    var converter = new ConvertDataService(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings);
                    converter.ConvertFieldStatistics(result.Data);

                    var groups = AgroStatisticsItemModel.CreateGroup(result.Data, range).ToArray();
                    foreach (var ranged in groups.Where(x => x.DateRange != null))
                    {
                        // Each group that carries a date range gets an accept command that stores
                        // the new range and reloads the tab.
                        ranged.AcceptCommand = new Command(async () => { await UseNewAgronomyRange(ranged.DateRange); });
                    }
                    target.AddRange(groups);
                    return new StatusModel<AgroStatistics>
                    {
                        Data = result.Data,
                        Success = true,
                    };
                }
                else
                {
                    this.HandleError(result);
                }
            }
        }

        return new StatusModel<AgroStatistics>();
    }

    /// <summary>
    /// Marks the chosen range as accepted, keeps it in memory and reloads the agronomy tab even
    /// when saving the preference fails.
    /// </summary>
    private async Task UseNewAgronomyRange(DateRangeModel range)
    {
        range.AcceptState();
        agronomyDateRage = range?.ToDateTimeRange();

        if (device != null && agronomyDateRage != null)
        {
            var r = range?.ToDateTimeRange();
            var today = DateTime.SpecifyKind(DateTime.Now.Date, DateTimeKind.Unspecified);
            var until = r.Until?.Date;
            // An end date of today or later is cleared before saving, so the stored range stays
            // open-ended; for example, an end of today is saved as null.
            if (until >= today)
            {
                r.Until = null;
            }

            try
            {
                await stationPreferenceService.SetAgronomyRange(device.ID, r);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("Cannot store agronomy preference:");
                System.Diagnostics.Trace.WriteLine(e);
            }
        }

        LoadAgroStatistics();
    }

    /// <summary>
    /// Probe pages use the cached recommendation when there is no internet and the live probe
    /// summary otherwise; station pages request the latest measures, and a null device gives a
    /// failed status with no request.
    /// </summary>
    private async Task<StatusModel<DashboardModel>> GetMeasurements(CustomObservableCollection<IMeasureModel> target)
    {
        if (probeModel != null)
        {
            var probeDashboard = Connectivity.NetworkAccess != NetworkAccess.Internet
                ? await GetForProbeOffline() : await GetForProbe(target);
            target.AddRange(probeDashboard.Measures ?? []);
            return new StatusModel<DashboardModel> { Data = probeDashboard };
        }
        using var service = new MeteoStationService(TokenServiceHelper.SessionToken);
        var result = device != null ? await service.GetLatestMeasures(device.ID)
            : new StatusModel<DashboardModel>() { Success = false };
        var model = result.Data;
        if (model != null)
        {
            // The server's device replaces the local one, keeping the local one only when none is
            // returned.
            device = model.Device ?? device;
            ProcessModel(model);

            // Measures must be non-null here because ProcessMeasurements reads them.
            model.Measures ??= [];
            ProcessMeasurements(model);
            target.AddRange(model.Measures);
        }

        return result;
    }

    /// <summary>
    /// Needs both the field and the recommendation IDs; otherwise the model stays empty and no
    /// request is made.
    /// </summary>
    private async Task<DashboardModel> GetForProbeOffline()
    {
        using var service = new NitroCacheService(TokenServiceHelper.SessionToken);
        DashboardModel dashboardModel = new();
        if (probeModel.Field.ID.HasValue && probeModel.Recommendation.ID.HasValue)
        {
            var model = await service.GetRecommendation(probeModel.Field.ID.Value, probeModel.Recommendation.ID.Value);
            if (model.Data != null)
            {
                dashboardModel.Measures = [ ProbeMeasureModel.FromRecommendation(model.Data) ];
            }
        }
        return dashboardModel;
    }

    /// <summary>
    /// Probe messages hidden by the user or attended earlier; the info command puts them back into
    /// the list.
    /// </summary>
    List<InfoMeasureModel> attendedMessages = [];

    /// <summary>
    /// Builds probe rows, unattended messages and conditions, then appends the latest measures of
    /// the probe's station when it has one.
    /// </summary>
    private async Task<DashboardModel> GetForProbe(CustomObservableCollection<IMeasureModel> target)
    {
        DashboardModel dashboardModel = new();
        using var probeService = new NitroProbeService(TokenServiceHelper.SessionToken);
        var lastSummary = await probeService.Get(probeModel.ID);
        if (lastSummary.Data != null)
        {
            // Only a page with no device takes the probe's device.
            device ??= lastSummary.Data.Device;
            if (lastSummary.Data.Device != null)
            {
                using var ms = new MeteoStationService(TokenServiceHelper.SessionToken);
                dashboardModel = (await ms.GetLatestMeasures(lastSummary.Data.Device.ID)).Data ?? dashboardModel;
            }

            var allRows = new List<IMeasureModel>();
            allRows.AddRange(ProbeMeasureModel.FromHistory(lastSummary.Data, probeModel.AsOf, device != null, false));
            if (lastSummary.Data.Messages != null)
            {
                // Cleared on each load so the hidden list matches the messages of the latest
                // summary.
                attendedMessages.Clear();
                foreach (var message in lastSummary.Data.Messages)
                {
                    // Attendance is stored per message type, summary and device.
                    var item = new InfoMeasureModel(message.Level, message.Timestamp?.DateTime, message.Message)
                    {
                        Key = $"{message.Type}-{lastSummary.Data.ID}-{lastSummary.Data.Device?.ID}",
                        IsEnabled = true,
                    };
                    // Tapping a message fades it out, then it is moved to the attended list.
                    item.Command = new Command(() =>
                    {
                        // Fades the row out over 500 ms, then moves it to the hidden list, stores
                        // it as attended and updates the info command.
                        new Animation(x => item.Opacity = x, 1, 0, easing: Easing.CubicOut)
                            .Commit(this, item.Text, length: 500, finished: async (x, cancelled) =>
                            {
                                attendedMessages.Add(item);
                                target.Remove(item);
                                await service.Set(item.Key, true);
                                UpdateInfoCommand(target);
                            });
                    });
                    // Messages already attended go straight to the hidden list and never appear as
                    // rows.
                    if (await service.IsAttended(item.Key))
                    {
                        attendedMessages.Add(item);
                    }
                    else
                    {
                        allRows.Add(item);
                    }
                }
                // Called before the rows reach target, so InfoCommand already reflects the hidden
                // messages.
                UpdateInfoCommand(target);
            }
            allRows.AddRange(ConditionMeasureModel.FromHistory(lastSummary.Data, Text.Nitro.NitrogenUptakeConditions));
            // Probe rows, messages and conditions come first, followed by the station's measures.
            dashboardModel.Measures = allRows.Concat(dashboardModel.Measures ?? []).ToArray();
        }
        return dashboardModel;
    }

    /// <summary>
    /// Builds InfoCommand from the hidden messages, or sets it to null when there are none.
    /// </summary>
    private void UpdateInfoCommand(CustomObservableCollection<IMeasureModel> target)
    {
        // The info button is visible only while attended messages exist; it brings them back.
        InfoCommand = !attendedMessages.Any() ? null : new Command(async () =>
        {
            // Restoring into the list only makes sense while the sensor data tab is shown.
            var tabSelected = (tabBar.SelectedButton as FormattedTabButton)?.CommandParameter?.ToString() == "SensorData";
            foreach (var item in attendedMessages)
            {
                item.Opacity = 1;
                if (tabSelected)
                {
                    // Each message goes back in at index 1 and is stored as unattended; on other
                    // tabs each one is shown as an alert instead and stays hidden.
                    target.Insert(1, item);
                    await service.Set(item.Key, false);
                }
                else
                {
                    await DisplayAlert(string.Empty, item.Text, AppResources.OK);
                }
            }
            // After restoring, the hidden list is cleared and rebuilt, which sets InfoCommand to
            // null.
            if (tabSelected)
            {
                attendedMessages.Clear();
                UpdateInfoCommand(target);
            }
        });
    }

    /// <summary>
    /// Replaces all rainfall rate rows with two rows at the position of the first one: the plain
    /// rate and one combined with soil precipitation. Every measure must be a MeasureModel,
    /// otherwise the cast throws.
    /// </summary>
    private void ProcessMeasurements(DashboardModel dashboardModel)
    {
        var items = dashboardModel.Measures.Cast<MeasureModel>().ToList();
        // Reorder result
        var rainfallRates = items.Where(x => x.MeasureType == Web.Models.Enum.MeasureType.RainfallRate).ToArray();
        if (rainfallRates.Any())
        {
            // The volumetric content unit preference chooses which aggregation of rainfall rate is
            // used.
            bool calculateWithPrecipitation = UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.VolumetricContentUnit
                == VolumetricContentUnit.RatioWithPrecipitation;
            var aggregationMethod = calculateWithPrecipitation ? AggregationMethod.ChangeMaximumMedian : AggregationMethod.ChangeMaximum;

            // Without a row for that aggregation, the list is left unchanged.
            var combinedRainfallRate = rainfallRates.FirstOrDefault(x => x.AggregationMethod == aggregationMethod)?.Value;
            if (combinedRainfallRate != null)
            {
                // For example, [Temp, Rain, Rain, Hum] gives insertAt 1; after removal [Temp, Hum]
                // becomes [Temp, Rain, Rain combined, Hum].
                var insertAt = items.IndexOf(rainfallRates.First());

                items.RemoveAll(x => x.MeasureType == Web.Models.Enum.MeasureType.RainfallRate);
                List<MeasureModel> movings = new(2);

                var measureUnit = MeasureUnits.GetMeasureUnit(Web.Models.Enum.MeasureType.RainfallRate, UserPreferencesService.Instance.UserPreferences);
                var m = new MeasureModel(combinedRainfallRate.Value,
                    Web.Models.Enum.MeasureType.RainfallRate,
                    measureUnit,
                    aggregationMethod: aggregationMethod,
                    calibration: device.LastCalibration);
                movings.Add(m);
                var combinedPercipitation = Common.SoilWaterContent + " + " + Common.Precipitation;
                m = new MeasureModel(combinedRainfallRate.Value,
                    Web.Models.Enum.MeasureType.RainfallRate,
                    measureUnit,
                    null,
                    aggregationMethod,
                    null,
                    null,
                    device.LastCalibration,
                    combinedPercipitation);
                m.CombineWithSensors = [ new SensorIdentifier(Web.Models.Enum.MeasureType.SoilPercipitation) ];
                movings.Add(m);
                // When the rainfall rows were last, insertAt equals the shorter count, so the two
                // rows are appended; [Temp, Rain] gives insertAt 1 and count 1.
                if (insertAt < 0 || insertAt >= items.Count)
                {
                    items.AddRange(movings);
                }
                else
                {
                    items.InsertRange(insertAt, movings);
                }
                dashboardModel.Measures = items.ToArray();
            }
        }
    }

    void LoadForecast()
    {
        LoadForecast(lastForecastProviderID);
    }

    /// <summary>
    /// Loads the daily forecast for the provider, shows the selector only for more than one option
    /// and saves a non-blank provider as the station's preference.
    /// </summary>
    void LoadForecast(string provider)
    {
        container.IsActivityRunning = true;
        lastForecastProviderID = provider;
        ETask.Run(async () =>
        {
            using var service = new ForecastService(TokenServiceHelper.SessionToken);
            var response = device != null ? await service.GetDaily(device.SerialHex, provider)
                    : new StatusModel<ForecastResult>();
            var forecast = new ObservableCollection<MeasureInfoModel>(response?.Data?.Items ?? []);
            // The offset of the first item is taken as the server's offset and "today" is computed
            // in it. With offset +2 hours at 23:30 UTC, today is the next day, so items dated
            // earlier are dropped.
            var lastForecastServerTime = forecast.Any() ? forecast.FirstOrDefault().Time.Offset : TimeSpan.Zero;

            var today = DateTimeOffset.UtcNow.ToOffset(lastForecastServerTime).Date;
            var result = forecast?
                .Where(x => x.Time.Date >= today)
                .Select(x => new DailyForecastModel()
                {
                    Time = x.Time,
                    Measures = MeasureModel.FromMeasureInfoModel(x).ToArray()
                })
                .ToList();

            // The selector and attribution updates are queued after the list update so the
            // attribution footer replaces the empty footer that FinishListLoad sets.
            FinishListLoad(91, result, false);

            MainThread.BeginInvokeOnMainThread(() =>
            {
                foreach (var command in forecastRefreshCommands)
                {
                    command.Execute(result);
                }
                if (device?.ForecastCatalog?.Options?.Length > 1)
                {
                    ShowForecastSelector(device?.ForecastCatalog, provider);
                }
                else
                {
                    HideForecastSelector();
                }
                ShowForecastAttributions(response?.Data?.Timestamp, device?.ForecastCatalog, provider);
            });

            // Set forecast provider to StationPreference by MeteostationID;
            if (device != null && !string.IsNullOrWhiteSpace(provider))
            {
                await stationPreferenceService.SetForecastProvider(device.ID, provider);
            }

            this.HandleError(response);
        });
    }

    private void ForecastBar_Command(object sender, CommandEventArgs e)
    {
        LoadForecast(e.CommandParameter);
    }

    /// <summary>
    /// Creates the selector on first use and rebuilds its buttons only when the bar is empty or the
    /// option count changed; the start button uses the provider, then the default, then the first
    /// option.
    /// </summary>
    private void ShowForecastSelector(ForecastCatalog catalog, string provider)
    {
        var hasMoreThan2Selectors = catalog.Options.Length > 2;

        var isForecastSelectorNew = forecastContainer == null;
        if (isForecastSelectorNew)
        {
            forecastBar = new TabBar() { HorizontalOptions = LayoutOptions.Fill, };
            forecastBar.Command += ForecastBar_Command;
        }

        if (!forecastBar.Any() || forecastBar.Count != catalog.Options.Length)
        {
            forecastBar.Clear();

            forecastBar.StartButtonCommandParameter = provider ?? catalog.Default ?? catalog.Options?.FirstOrDefault()?.ID;

            foreach (var option in catalog.Options)
            {
                var item = new FormattedTabButton()
                {
                    LabelText = option.Title,
                    CommandParameter = option.ID,
                };
                forecastBar.Add(item);
            }
        }

        // With the defaults: 160 + 43 + 1 = 204.
        HeaderHeight = (double)HeaderHeightProperty.DefaultValue + ForecastSelectorHeight + forecastSelectorPaddingTop;

        if (isForecastSelectorNew)
        {
            // The container sits just below the default header height plus padding, with
            // proportional width: Rect(0, 161, 1, 43).
            forecastContainer = TabBarHolder.CreateContainer(forecastBar, hasMoreThan2Selectors, this);
            forecastContainer.SetBinding(HeightRequestProperty,
                new Binding(ForecastSelectorHeightProperty.PropertyName, source: this));
            AbsoluteLayout.SetLayoutBounds(forecastContainer,
                new Rect(0, (double)HeaderHeightProperty.DefaultValue + forecastSelectorPaddingTop, 1, ForecastSelectorHeight));
            AbsoluteLayout.SetLayoutFlags(forecastContainer, AbsoluteLayoutFlags.WidthProportional);
            header.Add(forecastContainer);
        }
    }

    private double forecastSelectorPaddingTop = 1;

    /// <summary>
    /// Removes the selector, unhooks its handlers and restores the default header height; it also
    /// replaces the list footer, which drops any attribution footer.
    /// </summary>
    private void HideForecastSelector()
    {
        if (forecastContainer != null)
        {
            header.Remove(forecastContainer);
            forecastContainer = null;
            
            SizeChanged -= forecastBar.OnParentSizeChanged;
            forecastBar.Command -= ForecastBar_Command;
            forecastBar.Clear();
            forecastBar = null;
        }
        HeaderHeight = (double)HeaderHeightProperty.DefaultValue;
        dataList.Footer = new ContentView();
    }

    /// <summary>
    /// Picks the provider, else the catalog default, else the first option, and binds the
    /// attribution footer to it; without catalog options the footer is cleared.
    /// </summary>
    private void ShowForecastAttributions(DateTimeOffset? lastUpdate, ForecastCatalog catalog, string provider)
    {
        provider ??= catalog?.Default
            ?? catalog?.Options?.FirstOrDefault()?.ID;

        var show = catalog?.Options != null;
        var footer = dataList.Footer as AttributionFooter;
        if (show)
        {
            footer ??= new AttributionFooter();
            var source = catalog?.Options?.FirstOrDefault(x => x.ID == provider);
            // Overwrites the remembered provider with the matched option, or with null when no
            // option matches.
            lastForecastProviderID = source?.ID;
            lastForecastProviderName = source?.Title;

            footer.BindingContext = new AttributionFooter.ViewModel()
            {
                LastUpdate = lastUpdate,
                Provider = source,
            };
            if (dataList.Footer != footer)
            {
                dataList.Footer = footer;
            }
        }
        else
        {
            if (footer != null)
            {
                footer.BindingContext = null;
            }
            dataList.Footer = new ContentView();
        }
    }

    /// <summary>
    /// Resolves the range in order: memory, station preference, then the user's seeding date;
    /// preference errors are only traced.
    /// </summary>
    void LoadAgroStatistics()
    {
        container.IsActivityRunning = true;
        ETask.Run(async () =>
        {
            // Init agroStatisticsDateRange if it is null
            if (agronomyDateRage == null && device != null)
            {
                try
                {
                    agronomyDateRage = await stationPreferenceService.GetAgronomyRange(device.ID);
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine("Cannot load agronomy preference:");
                    System.Diagnostics.Trace.WriteLine(e);
                }
            }

            if (agronomyDateRage == null)
            {
                var commonSettings = UserPreferencesService.Instance.UserPreferences.CommonSettings;
                agronomyDateRage = new DateTimeRange
                {
                    Since = commonSettings?.SeedingDate.Date,
                };
                var now = DateTime.Now;

                // Support a legacy seed date older than a year: move it into the current year
                if (agronomyDateRage?.Since < now.Date.AddYears(-1))
                {
                    agronomyDateRage.Since = agronomyDateRage.Since.Value.AddYears(now.Year - agronomyDateRage.Since.Value.Year);
                    if (agronomyDateRage.Since > now.Date)
                    {
                        agronomyDateRage.Since = agronomyDateRage.Since.Value.AddYears(-1); // if it is in the future, it belongs to the last year
                    }
                }
            }

            var result = await GetAgronomyItems();
            var collection = result.Data;
            // Agronomy data is already grouped, so it is passed as such with the extra reveal
            // keys.
            FinishListLoad(67, collection, CanGroupAgronomy, agronomyAttendanceKey, ItemsToReveal);

            MainThread.BeginInvokeOnMainThread(() =>
            {
                foreach (var command in agroStatisticsRefreshCommands)
                {
                    command.Execute(collection);
                }
            });
        });
    }

    /// <summary>
    /// Unknown tab parameters are ignored; every tab except sensor data is blocked for a suspended
    /// device, and leaving the forecast tab hides its selector.
    /// </summary>
    async private void tabBar_Command(object sender, CommandEventArgs e)
    {
        if (tabBarCommands.TryGetValue(e.CommandParameter, out var command))
        {
            if (command != tabBarCommands["SensorData"])
            {
                if (await IsFeatureSuspended())
                    return;
            }
            if (command != tabBarCommands["Forecast"])
            {
                HideForecastSelector();
            }
            command.Execute(null);
        }
    }

    async private void dataList_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        await InvokeItemTapped(dataList.SelectedItem, false);
    }

    /// <summary>
    /// Finds the handler for the item's type, stops for a suspended device and can select the row
    /// before running the handler.
    /// </summary>
    private async Task InvokeItemTapped(object listItem, bool triggerSelect = false)
    {
        if (dataListItemTappedCommands.TryGetValue(listItem?.GetType(), out var command))
        {
            if (await IsFeatureSuspended())
                return;

            if (triggerSelect)
            {
                dataList.SelectedItem = listItem;
            }
            command.Execute(listItem);
        }
    }

    /// <summary>
    /// For a suspended device, switches back to the first tab one second later and shows a message
    /// chosen by ownership and grant type. It offers the contact sheet and returns true so callers
    /// stop.
    /// </summary>
    private async Task<bool> IsFeatureSuspended()
    {
        if (device != null && device.IsSuspended)
        {
            // switch back to sensor data
            ETask.Run(async () =>
            {
                await Task.Delay(1000);
                MainThread.BeginInvokeOnMainThread(() => tabBar.SwitchTo(tabBar.First() as View));
            });

            var phone = device?.SupportPhone ?? Common.ContactOfficePhoneNumber;
            var email = device?.SupportEmail ?? Common.ContactOfficeEmail;
            string message;
            if (device.IsOwned)
            {
                message = AppResources.DeviceSubscriptionExpiredOwnerMessage;
            }
            else if (device.GrantType == GrantType.Shared)
            {
                message = AppResources.DeviceSubscriptionExpiredRecipientMessage;
            }
            else
            {
                message = string.Format(AppResources.DeviceSubscriptionRequiredMessage, phone, email);
            }

            if (await this.Alert(null, message, AppResources.ContactUsPrompt, AppResources.OK))
            {
                await this.DisplayContactSheet(phone, email, device.LastPosition?.Name, message);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The measure's own navigation command takes precedence over opening the chart page.
    /// </summary>
    async private void NavigateFor(MeasureModel item)
    {
        if (item.NavigationCommand != null)
        {
            item.NavigationCommand.Execute(item.NavigationCommandParameter);
            return;
        }

        await Navigation.TPushAsync(new SensorDataChartPage(device, item)
        {
            ForecastProvider = lastForecastProviderID
        });
    }

    /// <summary>
    /// Opens the hourly forecast for the day, using the last selected provider and its name.
    /// </summary>
    async private void NavigateFor(DailyForecastModel item)
    {
        var detailPage = new HourlyForecastPage(device, item.Time.Date)
        {
            ProviderID = lastForecastProviderID,
            ProviderName = lastForecastProviderName,
        };
        await Navigation.TPushAsync(detailPage);
    }

    async private void NavigateFor(AgroStatisticsItemModel item)
    {
        SensorDataChartPage chart;
        // The Walter profile opens a profile chart and attends the seasonal reveal in the
        // background; other profiles open a chart built from the item's measure type, unit and
        // interval.
        if (item.ChartProfile == "Walter")
        {
            chart = ProfileChartPage.CreateWalter(device, item);
            ETask.Run(async () => await AttendDroughtnessSeasonal());
        }
        else
        {
            var measureModel = new MeasureModel(decimal.Zero, item.MeasureType, item.MeasureUnit);

            chart = new SensorDataChartPage(device, measureModel, item.AggregationInterval, profile: item.ChartProfile);
        }

        chart.ForecastProvider = lastForecastProviderID;
        await Navigation.TPushAsync(chart);
    }

    /// <summary>
    /// Attends the reveal key and stores the next 1 October under the Walter key: a day from
    /// January to September gives this year's 1 October, and a day from October to December gives
    /// next year's.
    /// </summary>
    async Task AttendDroughtnessSeasonal()
    {
        await AttendAsync(ItemsToReveal[0]);
        var seeding = DateTime.Now.Date;
        if (seeding.Month >= 10)
        {
            seeding = seeding.AddYears(1);
        }
        seeding = DateTime.SpecifyKind(new DateTime(seeding.Year, 10, 1), DateTimeKind.Local);
        await service.Set(ItemsWithAction[0], seeding);
        MainThread.BeginInvokeOnMainThread(async () => await RefreshBadgeAgronomy());
    }

    /// <summary>
    /// Runs in the background; the seasonal reveal key goes through AttendDroughtnessSeasonal so
    /// the Walter badge is updated too.
    /// </summary>
    void Attend(params string[] keys)
    {
        ETask.Run(async () =>
        {
            foreach (var key in keys)
            {
                if (key == ItemsToReveal[0])
                {
                    await AttendDroughtnessSeasonal();
                }
                else
                {
                    await AttendAsync(key);
                }
            }
        });
    }

    async Task AttendAsync(string key)
    {
        // Stores the key with a 30-day span without returning to the calling context.
        await service.Set(key, TimeSpan.FromDays(30)).ConfigureAwait(false);
    }
}
