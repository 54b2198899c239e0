/*
 * Runs the configuration wizard that the widget host opens when a current-conditions widget is
 * added or reconfigured. It takes the widget id from the launching intent, loads that widget's
 * saved setting (a new widget takes its style from the last saved setting) and builds a grouped,
 * selectable list of stations. A pager then walks through device selection, sensor selection and
 * style; the fragments for these steps share one ConfigurationModel, which holds the selections
 * and raises the events they react to. The sensors offered depend on the chosen devices, and
 * finishing the sensor step builds a preview item from the first device's latest measurement or
 * from a placeholder. The style step saves the setting, triggers a widget update and returns the
 * widget id with an OK result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Web.Models.Enum;

using Android;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Mobile.Services;
using static DalveTra.MeteoStation.Mobile.Services.UserPreferencesService;
using AndroidX.AppCompat.App;
using AndroidX.Core.View;
using static Android.Views.View;
using Activity = Android.App.Activity;
using Fragment = AndroidX.Fragment.App.Fragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using DeviceModel = DalveTra.MeteoStation.Web.Models.Widget.DeviceModel;
using DalveTra.MeteoStation.Mobile.UI;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models.Widget;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using AndroidX.ViewPager.Widget;

namespace DalveTra.MeteoStation.Mobile.Droid
{
    /// <summary>
    /// Orientation and screen-size changes are handled in place, so the activity is not recreated
    /// on rotation and the wizard state kept in its fields survives; the intent filter makes it the
    /// configure step for a widget.
    /// </summary>
    [Activity(Label = "Meteobot", Name = "biz.dalvetra.meteobot.CurrentConfigurator", Theme = WidgetTheme, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, Exported = false)]
    [IntentFilter(new[] { AppWidgetManager.ActionAppwidgetConfigure })]
    public class CurrentConfigurator : AppCompatActivity
    {
        internal const string WidgetTheme = "@style/WidgetTheme";

        // Page indexes whose call-to-action has already fired, so each page gets it at most once
        // per activity instance.
        private List<int> callToActions = new List<int>();
        // Passed to the device list as its selection cap, and used again when saving to truncate
        // the device IDs.
        private const int selectedDeviceCountMax = 7;
        // Passed to the sensor list as its cap, and used by MeasurementTypes to keep only the
        // first three selected sensors.
        private const int selectedSensorCountMax = 3;

        // Read from the launching intent's extras; when true, the app's launch activity is started
        // after the widget is saved.
        private bool launchAppOnExit;
        // Keeps its default of 0 when the intent has no extras; 0 is
        // AppWidgetManager.InvalidAppwidgetId, so OnCreate then finishes at once.
        private int appWidgetId;
        private CurrentStepViewPager pager;
        private CurrentStepPagerAdapter pagerAdapter;
        private ProgressBar progressBar;
        private LocalStorage localStorage;
        private LocalizeService localizeService;
        private ConfigurationModel Model;

        // Shared state for the wizard steps; each fragment gets this instance and listens to its
        // events, while the activity changes the selections and calls the Notify methods.
        public class ConfigurationModel
        {
            public event EventHandler<int> CallToAction;
            public event EventHandler<int> PageSelected;
            public event EventHandler<int> SelectionChanged;
            public event EventHandler Preview;

            public void NotifyPageSelected(int index) => PageSelected?.Invoke(this, index);
            public void NotifyCallToAction(int index) => CallToAction?.Invoke(this, index);
            public void NotifySelectionChanged(int index) => SelectionChanged?.Invoke(this, index);
            /// <summary>
            /// Stores the item and, when it is not null, fills in preview forecasts if it has none.
            /// It then rebuilds its sensors in the order of the setting's measure types. Preview is
            /// raised even when the item is null.
            /// </summary>
            public void NotifyPreview(CurrentItemModel item)
            {
                PreviewItem = item;

                if (item != null)
                {
                    if (item.Forecasts == null || !item.Forecasts.Any())
                        item.Forecasts = WidgetService.GetForecastPreviewModel();

                    var measureTypeSet = WidgetService.GetMeasureTypeListOrDefault(Setting?.MeasurementTypes);

                    item.Sensors = measureTypeSet.Select(t => item.Sensors?.FirstOrDefault(x => x != null && MeasureModel.MatchesImageKey(t, x.Image)) ?? new SensorModel()
                    {
                        Image = MeasureModel.GetImageKey(t, null),
                        Symbol = "…"
                    }).ToArray();
                }

                Preview?.Invoke(this, EventArgs.Empty);
            }

            public bool IsNew { get; }

            public CurrentSetting Setting { get; }

            public CurrentItemModel PreviewItem { get; set; }
            /// <summary>
            /// One preview page per selected device, counted again on every access.
            /// </summary>
            public int PreviewPageCount => SelectedDevices.Count();
            public IEnumerable<IGrouping<string, SelectableListItem<DeviceModel>>> DevicesByGroup { get; set; }
            /// <summary>
            /// Computed anew on each access, in group order then list order; no cap is applied
            /// here, only when saving.
            /// </summary>
            public IEnumerable<DeviceModel> SelectedDevices => DevicesByGroup
                    .SelectMany(g => g.Where(x => x.IsSelected))
                    .Select(x => x.Data);

            // must be an IList<T> in order to work with SelectableListFragment
            public IList<SelectableListItem<MeasureModel>> Sensors { get; set; }
            public IEnumerable<MeasureModel> SelectedSensors => Sensors
                    .Where(x => x.IsSelected)
                    .Select(x => x.Data);

            /// <summary>
            /// Only the first selectedSensorCountMax selected sensors, in list order, are combined
            /// into the flag value; with four selected, the fourth is ignored.
            /// </summary>
            public uint? MeasurementTypes => MeasureModel.Aggregate(this.SelectedSensors
                .Take(selectedSensorCountMax)
                .Select(x => x.MeasureType)
                .ToArray());

            public ConfigurationModel(CurrentSetting setting, bool isNew)
            {
                Setting = setting;
                IsNew = isNew;
            }

            /// <summary>
            /// Rebuilds the sensor choices from the measure types of the selected devices, combined
            /// with MeasureModel.Aggregate. Each choice starts selected when the stored setting's
            /// flags contain its type, so earlier sensor picks survive a change of devices.
            /// </summary>
            public void RefreshSensorList()
            {
                var lastSensorSelectionSetting = (MeasureType)Setting?.MeasurementTypes;

                var measureTypeList = WidgetService.GetMeasureTypeListOrDefault(MeasureModel.Aggregate(SelectedDevices
                    .Where(x => x.MeasurementTypes != null)
                    .Select(x => (MeasureType)x.MeasurementTypes)
                    .ToArray()));

                // Only the measure type and its default trait are filled in; the other constructor
                // arguments are placeholders for a list entry.
                Sensors = measureTypeList.Select(x => new MeasureModel(0, x, null, null, null, null, MeasureModel.GetDefaultTrait(x)))
                    .Select(x => new SelectableListItem<MeasureModel>
                    {
                        Data = x,
                        IsSelected = lastSensorSelectionSetting.HasFlag(x.MeasureType)
                    }).ToList();
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SupportRequestWindowFeature((int)WindowFeatures.NoTitle);

            localStorage = new LocalStorage();
            localizeService = new LocalizeService();

            // Set first so that any exit before Style_Completed, including the early Finish below,
            // reports cancellation to the widget host.
            SetResult(Result.Canceled);

            if (Intent.Extras != null)
            {
                appWidgetId = Intent.Extras.GetInt(AppWidgetManager.ExtraAppwidgetId, AppWidgetManager.InvalidAppwidgetId);
                launchAppOnExit = Intent.Extras.GetBoolean("biz.dalvetra.meteobot.launchapp", false);
            }

            if (appWidgetId == AppWidgetManager.InvalidAppwidgetId)
            {
                Finish();
                return;
            }

            // Not awaited; the rest of OnCreate continues while preferences initialise.
            UserPreferencesService.InitAsync();

            var setting = CurrentPreferenceManager.LoadPreference(this, appWidgetId);
            // A widget counts as new when its saved setting has no devices.
            bool isNew = !setting.Devices.Any();
            var lastSetting = CurrentPreferenceManager.LoadLastPreference(this);

            if (isNew)
            {
                // A new widget inherits the last saved style; if that style had a wallpaper, a
                // fresh one is picked rather than reusing the same image.
                setting.Style = lastSetting.Style;

                if (setting.Style.Wallpaper.HasValue)
                    setting.Style.Wallpaper = BackgroundImage.RollTheDiceSecond();
            }

            // Keeps this widget's own measure types and falls back to the last saved ones only
            // when they are null.
            setting.MeasurementTypes = setting?.MeasurementTypes ?? lastSetting.MeasurementTypes;

            Setup.InitializeLanguagePreferecensesForProcessStart(localStorage, localizeService);
            var culture = localizeService.GetCurrentCultureInfo();

            SetContentView(Resource.Layout.widget_current_configure_wizard);

            // On Android 15 and later the root view gets an insets listener, because content would
            // otherwise draw edge to edge under the system bars.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.VanillaIceCream)
            {
                ViewCompat.SetOnApplyWindowInsetsListener(
                    FindViewById<CurrentStepViewPager>(Resource.Id.appwidget_viewpager).RootView,
                    new InsetsListener(InsetsListener.ShrinkFromEdgeToEdge));
            }

            Model = new ConfigurationModel(setting, isNew);

            // A null station list is treated as empty, so the wizard still opens with no devices.
            var devices = (GetStationList(this) ?? Enumerable.Empty<DeviceModel>().ToArray())
                .Select(WidgetService.GetMainDeviceModel)
                .ToList();

            // Each culture-dependent group is regrouped under its own key into selectable items
            // holding widget device models; all items start unselected.
            Model.DevicesByGroup = DeviceListGroup.GetGroups(devices, culture)
                .SelectMany(g => g.GroupBy(x => g.Key, e => new SelectableListItem<DeviceModel> { Data = WidgetService.GetWidgetDeviceModel(e) }))
                .ToList();

            // Devices saved for this widget are preselected by matching IDs against the flattened
            // groups.
            if (setting?.Devices?.Any() ?? false)
            {
                foreach (var item in Model.DevicesByGroup
                    .SelectMany(x => x)
                    .Where(x => setting.Devices.Contains(x.Data.ID)))
                {
                    item.IsSelected = true;
                }
            }

            // The adapter builds each step's fragment through these factories, which also wire the
            // fragment's events to the handlers below.
            pagerAdapter = new CurrentStepPagerAdapter(SupportFragmentManager);
            pagerAdapter.DeviceSelectionFactory = GetDevicesFragment;
            pagerAdapter.SensorSelectionFactory = GetSensorsFragment;
            pagerAdapter.StyleFactory = GetStyleFragment;

            pager = FindViewById<CurrentStepViewPager>(Resource.Id.appwidget_viewpager);
            pager.Adapter = pagerAdapter;
            pager.PageSelected += Pager_PageSelected;

            progressBar = FindViewById<ProgressBar>(Resource.Id.appwidget_progress);
        }

        private Fragment GetDevicesFragment()
        {
            var fragment = new SelectableListFragment<DeviceModel>(CurrentStepPagerAdapter.DeviceSelectionIndex)
            {
                Model = Model,
                AllowFilter = true,
                SelectedCountMax = selectedDeviceCountMax,
                Prompt = AppResources.WidgetDeviceSelectPrompt,
            };
            fragment.Completed += DeviceSelection_Completed;
            // Kept in a field so the adapter outlives the factory call.
            deviceAdapter = GetDevicesAdapter(fragment);
            fragment.Populate(deviceAdapter);
            return fragment;
        }
        FilterableListAdapter<DeviceModel> deviceAdapter = null;
        // Uses separate layouts for group headers and items, labels items by LocationName and
        // passes no image selector.
        private FilterableListAdapter<DeviceModel> GetDevicesAdapter(SelectableListFragment<DeviceModel> fragment) =>
            new(
                this,
                fragment,
                Resource.Layout.widget_current_configure_groupitem,
                Resource.Layout.widget_current_configure_devices_listitem,
                Model.DevicesByGroup.ToList(),
                x => x.LocationName,
                null
            );

        // Sensor choices depend on the chosen devices, so they are rebuilt and pushed into the
        // existing sensor adapter before the pager advances. This relies on GetSensorsFragment
        // having already run, because it is the only place sensorAdapter is set.
        private void DeviceSelection_Completed(object sender, EventArgs e)
        {
            Model.RefreshSensorList();
            var list = Model.Sensors.ToArray();
            sensorAdapter.Populate(list);
            sensorAdapter.NotifyDataSetChanged();
            Model.NotifySelectionChanged(CurrentStepPagerAdapter.SensorSelectionIndex);
            pager.MoveNext();
        }

        FilterableListAdapter<MeasureModel> sensorAdapter = null;
        private Fragment GetSensorsFragment()
        {
            var fragment = new SelectableListFragment<MeasureModel>(CurrentStepPagerAdapter.SensorSelectionIndex)
            {
                Model = Model,
                AllowBack = true,
                SelectedCountMax = selectedSensorCountMax,
                Prompt = AppResources.WidgetSensorSelectPrompt,
            };
            fragment.BackStepped += SensorSelection_BackStepped;
            fragment.Completed += SensorSelection_Completed;
            sensorAdapter = GetSensorsAdapter(fragment);
            fragment.Populate(sensorAdapter);
            return fragment;
        }

        // Refreshes the sensor list first so the adapter starts with choices that match the
        // current device selection.
        private FilterableListAdapter<MeasureModel> GetSensorsAdapter(SelectableListFragment<MeasureModel> fragment)
        {
            Model.RefreshSensorList();
            var list = Model.Sensors.ToArray();

            return new FilterableListAdapter<MeasureModel>(this, fragment,
                Resource.Layout.widget_current_configure_sensors_listitem,
                list,
                x => x.MeasureTypeText,
                x => x.Image);
        }

        // After moving back, PageSelected is raised with the pager's new current index so the
        // fragments can react to the page they return to.
        private void SensorSelection_BackStepped(object sender, EventArgs e)
        {
            pager.MoveBack();
            Model.NotifyPageSelected(pager.CurrentItem);
        }

        // Stores the capped sensor flags in the setting first, because NotifyPreview reads them to
        // order and fill the preview sensors. The preview uses the first selected device's latest
        // measurement, converted to the user's units, or a placeholder when none is found. The
        // pager moves forward before the preview is raised.
        private void SensorSelection_Completed(object sender, EventArgs e)
        {
            Model.Setting.MeasurementTypes = Model.MeasurementTypes;

            var service = new WidgetService(localStorage);
            var deviceID = Model.SelectedDevices?.FirstOrDefault()?.ID;
            var item = service.GetMeasurement(deviceID);

            if (item != null)
                WidgetService.Convert(new ConvertDataService(UserPreferencesService.Instance?.UserPreferences?.MeasureUnitSettings), item);
            else
                item = CreatePlaceholder();

            pager.MoveNext();
            Model.NotifyPreview(item);
        }

        // Builds a preview item with no data: a dashed time padded with non-breaking spaces, a
        // single forecast flagged as a placeholder, and one sensor for each default measure type
        // with only its image set.
        internal static DalveTra.MeteoStation.Web.Models.Widget.CurrentItemModel CreatePlaceholder() => new DalveTra.MeteoStation.Web.Models.Widget.CurrentItemModel()
        {
            Time = "\u00A0\u00A0--:--",
            Title = "Meteobot",
            Forecasts = new DalveTra.MeteoStation.Web.Models.Widget.ForecastModel[]
            {
                new DalveTra.MeteoStation.Web.Models.Widget.ForecastTextModel
                {
                    IsPlaceholder = true,
                    Image = "w01",
                    AirTemperatureMax = " ↑ ",
                    AirTemperatureMin = " ↓ ",
                    Precipitation = "-",
                    WindSpeed = "-",
                },
            },
            Sensors = WidgetService.GetMeasureTypeListOrDefault(default)
                .Select(x => new DalveTra.MeteoStation.Web.Models.Widget.SensorModel
                {
                    Image = MeasureModel.GetImageKey(x, null),
                })
                .ToArray(),
        };

        private Fragment GetStyleFragment()
        {
            var fragment = new StyleFragment(index: CurrentStepPagerAdapter.StyleIndex)
            {
                Model = Model,
            };
            fragment.BackStepped += Style_BackStepped;
            fragment.Completed += Style_Completed;
            return fragment;
        }

        private void Style_BackStepped(object sender, EventArgs e)
        {
            pager.MoveBack();
            Model.NotifyPageSelected(pager.CurrentItem);
        }

        // Shows progress, then saves a new setting for this widget. It holds at most seven device
        // IDs in selection order, the capped sensor flags and the chosen style. After awaiting the
        // widget update it may launch the app, then returns OK and finishes.
        private async void Style_Completed(object sender, EventArgs e)
        {
            progressBar.Visibility = ViewStates.Visible;

            CurrentSetting setting = new CurrentSetting
            {
                WidgetID = appWidgetId,
                Devices = Model.SelectedDevices
                        .Take(selectedDeviceCountMax)
                        .Select(x => x.ID)
                        .ToArray(),
                MeasurementTypes = Model.MeasurementTypes,
                Style = Model.Setting.Style,
            };

            CurrentPreferenceManager.SavePreference(this, appWidgetId, setting, true);

            var manager = AppWidgetManager.GetInstance(this);

            // Awaited so the activity finishes only after the update task completes.
            await CurrentWidget.TriggerUpdate("user", this, new int[] { appWidgetId });

            if (launchAppOnExit)
            {
                // NewTask is set because the launch intent starts the app's main activity from
                // this configure activity.
                Intent notificationIntent = PackageManager.GetLaunchIntentForPackage(PackageName);
                notificationIntent.SetFlags(ActivityFlags.NewTask);

                var pendingNotificationIntent = PendingIntent.GetActivity(this, 0,
                                                  notificationIntent, PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent);

                StartActivity(notificationIntent);
            }

            // The widget host expects the widget id in the result intent for an OK result; without
            // it the configuration is not accepted.
            var resultValue = new Intent();
            resultValue.PutExtra(AppWidgetManager.ExtraAppwidgetId, appWidgetId);
            SetResult(Result.Ok, resultValue);
            Finish();
        }

        #region Dependencies

        // Puts a "Meteobot" entry with the default measure types at the top of the first group,
        // keeping that group's key; the other groups stay as they are, and nothing changes when
        // there are no groups.
        private void AddPlaceholderStation()
        {
            var firstGroup = Model.DevicesByGroup.FirstOrDefault();

            if (firstGroup != null)
            {
                var firstGroupList = firstGroup.Select(x => x).ToList();
                firstGroupList.Insert(0, new SelectableListItem<DeviceModel>
                {
                    Data = WidgetService.GetWidgetDeviceModel(new DalveTra.MeteoStation.Web.Models.DeviceModel
                    {
                        LastPosition = new DevicePosition
                        {
                            Name = "Meteobot",
                        },
                        MeasureTypes = WidgetService.GetDefaultMeasureTypeSet(),
                    }),
                });

                // The first group is swapped for the extended list regrouped under the same key;
                // for example, groups [X(a,b), Y(c)] become [X(Meteobot,a,b), Y(c)].
                Model.DevicesByGroup = Model.DevicesByGroup.Select((g, i) => i > 0 ? g : firstGroupList.GroupBy(x => firstGroup.Key).First()).ToArray();
            }
        }

        // Covers the starting device page, which is shown without a page change and so never
        // reaches Pager_PageSelected.
        public override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            CallToActionIfFirstTime(CurrentStepPagerAdapter.DeviceSelectionIndex);
        }

        private void Pager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            CallToActionIfFirstTime(e.Position);
        }

        // Records the index before firing, so repeated visits to the same page do not fire the
        // call-to-action again.
        private void CallToActionIfFirstTime(int pageIndex)
        {
            if (!callToActions.Contains(pageIndex))
            {
                callToActions.Add(pageIndex);
                CallToAction(pageIndex);
            }
        }

        private void CallToAction(int pageIndex)
        {
            // Waits 500 ms off the UI thread, then raises the event back on the UI thread, because
            // the handlers in the fragments work with views.
            Task.Run(async () =>
            {
                await Task.Delay(500);
                RunOnUiThread(() =>
                {
                    Model.NotifyCallToAction(pageIndex);
                });
            });
        }

        #endregion

        #region Platform Implementations

        // Reads the station list through a WidgetService backed by local storage.
        public DeviceModel[] GetStationList(Context context)
        {
            return new WidgetService(localStorage).GetDevices();
        }

        #endregion
    }
}
