/*
 * Shows a chart of one device's sensor history in a page with a tab bar of aggregation intervals
 * and an optional popup for switching sensor sets. The public constructor fills the tab bar and
 * selects the starting interval. On the first appearance, OnAppearing sets the data-mode button
 * and calls LoadChartData. LoadChartData builds ChartView options from the device, the preferences
 * and the measure's type and asks the chart to rebuild. After that, tab commands and popup
 * commands change the live chart's aggregation or sensors in place. Subclasses can override the
 * tab handling and the model-to-options mapping.
 */
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.Charts;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Commands;
using DalveTra.MeteoStation.Web.Models.Enum;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SensorDataChartPage : SensorDataPage
    {
        public static readonly BindableProperty PopupTextProperty = BindableProperty.Create(
            nameof(PopupText), typeof(string), typeof(SensorDataChartPage));

        public static readonly BindableProperty PopupOptionsProperty = BindableProperty.Create(
            nameof(PopupOptions), typeof(IEnumerable), typeof(SensorDataChartPage));

        public static readonly BindableProperty ShowTabBarProperty = BindableProperty.Create(
            nameof(ShowTabBar), typeof(bool), typeof(SensorDataChartPage), defaultValue: true);

        public static readonly BindableProperty TabBarHeightProperty = BindableProperty.Create(
            nameof(TabBarHeight), typeof(GridLength), typeof(SensorDataChartPage), defaultValue: new GridLength(48));

        /// <summary>
        /// Set only after the first chart rebuild has been queued and run, so later appearances of
        /// the page do not load the data again.
        /// </summary>
        private bool isInitialized;

        /// <summary>
        /// Interval of the last load; it picks the starting tab and is overwritten by each
        /// LoadChartData call.
        /// </summary>
        private AggregationInterval lastAggregation;

        private string profile;

        /// <summary>
        /// Passed to the chart options as the number of points visible at once.
        /// </summary>
        protected int pointsOnScreen = 7;

        protected double? heightFraction;

        protected bool isDateRangeFixed;

        /// <summary>
        /// Last accepted page size; OnSizeAllocated compares against it so a repeated size does not
        /// trigger a relayout.
        /// </summary>
        private double width;

        private double height;

        public string PopupText
        {
            get { return (string)GetValue(PopupTextProperty); }
            set { SetValue(PopupTextProperty, value); }
        }

        public IEnumerable PopupOptions
        {
            get { return (IEnumerable)GetValue(PopupOptionsProperty); }
            set { SetValue(PopupOptionsProperty, value); }
        }

        public bool ShowTabBar
        {
            get { return (bool)GetValue(ShowTabBarProperty); }
            set { SetValue(ShowTabBarProperty, value); }
        }

        public GridLength TabBarHeight
        {
            get { return (GridLength)GetValue(TabBarHeightProperty); }
            set { SetValue(TabBarHeightProperty, value); }
        }

        protected ChartView Chart => chart;

        public string FieldID { get; set; }

        public string FieldStateID { get; set; }

        /// <summary>
        /// Uses the sensor header template, then fills the default four interval tabs. It selects
        /// the tab keyed by the starting interval. With aggregationInterval null the key is "Hour",
        /// which is the tab labelled with the day text.
        /// </summary>
        public SensorDataChartPage(DeviceModel device, IMeasureModel measure,
            AggregationInterval? aggregationInterval = null, string profile = null) :
            this(device, measure, new ControlTemplate(typeof(SensorHeaderTemplate)), aggregationInterval, profile)
        {
            PopulateTabBar();
            SwitchTo(lastAggregation.ToString());
        }

        /// <summary>
        /// Does not build the tab bar, so callers of this constructor fill it through
        /// PopulateTabBar(items) and SwitchTo themselves. The starting interval falls back to Hour
        /// when none is given.
        /// </summary>
        protected SensorDataChartPage(DeviceModel device, IMeasureModel measure, ControlTemplate headerTemplate,
            AggregationInterval? aggregationInterval = null, string profile = null) : base(device, measure, headerTemplate)
        {
            ShowTabBar = (bool)ShowTabBarProperty.DefaultValue;
            TabBarHeight = (GridLength)TabBarHeightProperty.DefaultValue;
            InitializeComponent();
            lastAggregation = aggregationInterval ?? AggregationInterval.Hour;
            this.profile = profile;
        }

        protected void SwitchTo(string tabBarKey)
        {
            tabBar.SwitchTo(tabBarKey);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (chart == null)
            {
                return;
            }

            // Skips zero or negative sizes and skips calls made before the chart exists.
            if (width <= 0 || height <= 0)
            {
                return;
            }

            if (this.width != width || this.height != height)
            {
                this.width = width;
                this.height = height;

                // Landscape hides the header to give the chart room. For example, 800×400 hides it
                // and 400×800 shows it.
                if (width > height)
                {
                    ShowHeader = false;
                }
                else
                {
                    ShowHeader = true;
                }

                chart.RequestLayoutUpdate();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!isInitialized)
            {
                // Raw, non-aggregated measures get the table data mode. Otherwise the export mode
                // is offered when the device allows export; if not, the button settings are left
                // as they are.
                if (MeasureModel.AggregationMethod == Web.Models.Enum.AggregationMethod.NoAggregation)
                {
                    DataModeButtonText = "\uF0CE";
                    DataModeButtonCommand = DataMode.Table;
                }
                else if (DeviceModel.IsExportAllowed)
                {
                    DataModeButtonText = "\uF1C3";
                    DataModeButtonCommand = DataMode.Export;
                }

                LoadChartData(lastAggregation);
            }
        }

        /// <summary>
        /// Turns the activity indicator on and records the interval. Inside the ETask.Run callback
        /// it posts two actions to the main thread: the options build and chart rebuild first, then
        /// clearing the indicator and marking the page initialized.
        /// </summary>
        private void LoadChartData(AggregationInterval aggregationInterval)
        {
            lastAggregation = aggregationInterval;

            container.IsActivityRunning = true;

            ETask.Run(() =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var options = GetChartOptions(aggregationInterval);
                    chart.Rebuild(options);
                });

                Device.BeginInvokeOnMainThread(() =>
                {
                    container.IsActivityRunning = false;
                    isInitialized = true;
                });
            });
        }

        /// <summary>
        /// Builds "now" in the device's local time. The offset comes in minutes from the last
        /// position and is 0 (UTC) when there is none. With an offset of 120 and UTC 10:00, Now and
        /// Center become 12:00. DateTime keeps that wall-clock value and drops the offset.
        /// </summary>
        private ChartView.Options GetChartOptions(AggregationInterval aggregationInterval)
        {
            var tzOffset = TimeSpan.FromMinutes(DeviceModel.LastPosition?.LocalTimeZoneOffset ?? 0);
            var localNow = DateTimeOffset.UtcNow.ToOffset(tzOffset).DateTime;

            var options = new ChartView.Options
            {
                SerialHex = DeviceModel.SerialHex,
                FieldID = FieldID,
                FieldStateID = FieldStateID,
                Profile = profile,
                HeightFraction = heightFraction,
                IsDateRangeFixed = isDateRangeFixed,
                Interval = aggregationInterval,
                Now = localNow,
                Center = localNow,
                PointsOnScreen = pointsOnScreen
            };

            AssingChartOptionFromModel(options);

            return options;
        }

        /// <summary>
        /// The base version maps sensors only for MeasureModel instances. For any other
        /// IMeasureModel the primary and secondary sensors stay as the new options object has them.
        /// </summary>
        protected virtual void AssingChartOptionFromModel(ChartView.Options options)
        {
            if (MeasureModel is MeasureModel)
            {
                AssignChartOptions(options, MeasureModel as MeasureModel);
            }
        }

        /// <summary>
        /// Picks the primary sensor and any secondary sensors from the measure type. Secondary
        /// stays an empty array unless a case sets it.
        /// </summary>
        private void AssignChartOptions(ChartView.Options options, MeasureModel model)
        {
            SensorIdentifier primary;
            var secondary = Array.Empty<SensorIdentifier>();

            // The temperature types share a chart. Air temperature alone is the primary only when
            // wind is set to the full unit. Every other temperature case charts soil temperature
            // with air temperature added as secondary.
            if (model.MeasureType == MeasureType.SoilTemperature || model.MeasureType == MeasureType.AirTemperature)
            {
                var windDirectionUnit = UserPreferencesService.Instance
                    .UserPreferences.MeasureUnitSettings.WindDirectionUnit;

                if (model.MeasureType == MeasureType.AirTemperature && windDirectionUnit == WindDirectionUnit.WindFull)
                {
                    // Temperatures and wind gusts mixed case
                    primary = new SensorIdentifier(MeasureType.AirTemperature);
                }
                else
                {
                    // Temperature case
                    primary = new SensorIdentifier(MeasureType.SoilTemperature);

                    // To put temperature field to description
                    secondary = new[] { new SensorIdentifier(MeasureType.AirTemperature) };
                }
            }
            else if (model.MeasureType == MeasureType.WaterLevel)
            {
                // Rain case
                primary = new SensorIdentifier(MeasureType.RainCumulative);

                // Without aggregation only the model's own water-level port is shown. With
                // aggregation, water-level ports 0, 1 and 2 are all added.
                if (MeasureModel.AggregationMethod == AggregationMethod.NoAggregation)
                {
                    secondary = new[] { new SensorIdentifier(MeasureType.WaterLevel, model.SensorPort) };
                }
                else
                {
                    secondary = Enumerable.Range(0, 3).Select(i => new SensorIdentifier(MeasureType.WaterLevel, i)).ToArray();
                }
            }
            else if (model.MeasureType == MeasureType.SoilParameters || (model.MeasureType == MeasureType.SoilWater
                || model.MeasureType == MeasureType.SoilWater2))
            {
                if (MeasureModel.AggregationMethod == AggregationMethod.NoAggregation)
                {
                    primary = new SensorIdentifier(model.MeasureType, model.SensorPort);
                }
                else
                {
                    // May be null when the model has no combined sensors; for SoilWater2 that null
                    // is what chooses between the two display modes below.
                    primary = model.CombineWithSensors?.FirstOrDefault();

                    if (model.MeasureType == MeasureType.SoilWater2)
                    {
                        // It means what Soil water content - Sum, average etc
                        if (primary != null)
                        {
                            // With a combined primary the chart starts with the sum-or-average
                            // series, and the popup offers the separate view.
                            secondary = GetSoilWaterContentSumOrAverage();
                            OfferSoilWaterContentSeparate();
                        }
                        else
                        {
                            secondary = GetSoilWaterContentSeparate();
                            OfferSoilWaterContentSumOrAverage();
                        }
                    }
                    else
                    {
                        // Aggregated soil parameters or soil water show all ports 0 through 11 of
                        // this type as secondary series.
                        secondary = Enumerable.Range(0, 12)
                            .Select(i => new SensorIdentifier(model.MeasureType, i)).ToArray();
                    }
                }
            }
            else
            {
                // Every other type charts only its own port; the model's Trait goes into Meta.
                primary = new SensorIdentifier(model.MeasureType, model.SensorPort)
                {
                    Meta = model.Trait
                };
            }

            options.PrimarySensor = primary;
            options.SecondarySensors = secondary;
        }

        /// <summary>
        /// Sets the description to the type text, the unit sign and the current value, then puts
        /// one popup option in place. Choosing it swaps the live chart to the 12 separate
        /// SoilWater2 ports and re-sends the full sensor set. It then calls
        /// OfferSoilWaterContentSumOrAverage, so the popup always offers the view not shown.
        /// </summary>
        private void OfferSoilWaterContentSeparate()
        {
            var model = MeasureModel as MeasureModel;

            var displayTypeSignage = GetSignageForUnit(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.VolumetricContentUnit);

            Description = model.MeasureTypeTextWithoutUnit + " " + displayTypeSignage + ": " + model.DisplayValue;
            PopupText = "\uF0D7";
            PopupOptions = new[]
            {
                new KeyValuePair<string, Command>(
                model.MeasureTypeText + " " + model?.CalibrationSetting,
                new Command(() =>
                {
                    chart.ChartOptions.SecondarySensors = GetSoilWaterContentSeparate();

                    chart.ChangeSensors(
                        chart.ChartOptions.AllSensors,
                        chart.ChartOptions.ShouldSeparate);

                    OfferSoilWaterContentSumOrAverage();
                }))
            };
        }

        /// <summary>
        /// Average gets a localized label. Total, and any other unit value, falls through to the
        /// glyph string.
        /// </summary>
        private static string GetSignageForUnit(VolumetricContentUnit unit)
        {
            switch (unit)
            {
                case VolumetricContentUnit.SoilWaterContentAverage:
                    return Common.SoilWaterContentAverage;
                case VolumetricContentUnit.SoilWaterContentTotal:
                default:
                    return "\u2211";
            }
        }

        /// <summary>
        /// The mirror of OfferSoilWaterContentSeparate. Its popup option switches the chart to the
        /// single sum-or-average series and then offers the separate view again.
        /// </summary>
        private void OfferSoilWaterContentSumOrAverage()
        {
            var model = MeasureModel as MeasureModel;

            var displayTypeSignage = GetSignageForUnit(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.VolumetricContentUnit);

            Description = (model.MeasureTypeTextWithUnit ?? "");
            PopupText = "\uF0D7";
            PopupOptions = new[]
            {
                new KeyValuePair<string, Command>(
                model?.MeasureTypeText + " " + displayTypeSignage,
                new Command(() =>
                {
                    chart.ChartOptions.SecondarySensors = GetSoilWaterContentSumOrAverage();

                    chart.ChangeSensors(
                        chart.ChartOptions.AllSensors,
                        chart.ChartOptions.ShouldSeparate);

                    OfferSoilWaterContentSeparate();
                }))
            };
        }

        /// <summary>
        /// Reads the volumetric unit preference on every call, so a changed preference takes effect
        /// the next time the popup is used.
        /// </summary>
        private static SensorIdentifier[] GetSoilWaterContentSumOrAverage()
        {
            if (UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.VolumetricContentUnit == VolumetricContentUnit.SoilWaterContentAverage)
            {
                return GetSoilWaterContentAverage();
            }
            else
            {
                return GetSoilWaterContentSum();
            }            
        }

        private static SensorIdentifier[] GetSoilWaterContentSeparate() =>
            Enumerable.Range(0, 12).Select(i => new SensorIdentifier(MeasureType.SoilWater2, i)).ToArray();

        /// <summary>
        /// A one-element array whose Meta is the aggregation method's name, here "Summary". The
        /// average variant below uses "Average".
        /// </summary>
        private static SensorIdentifier[] GetSoilWaterContentSum() =>
            Enumerable.Repeat(new SensorIdentifier(MeasureType.SoilWater2)
            {
                Meta = AggregationMethod.Summary.ToString()
            }, 1).ToArray();

        private static SensorIdentifier[] GetSoilWaterContentAverage() =>
            Enumerable.Repeat(new SensorIdentifier(MeasureType.SoilWater2)
            {
                Meta = AggregationMethod.Average.ToString()
            }, 1).ToArray();

        /// <summary>
        /// Forwards to the virtual OnTabBarCommand so subclasses can replace the tab behaviour
        /// without rewiring this handler.
        /// </summary>
        protected virtual void tabBar_Command(object sender, CommandEventArgs e)
        {
            OnTabBarCommand(e);
        }

        protected virtual void OnTabBarCommand(CommandEventArgs e)
        {
            // The tab key is the interval's enum name. Unparseable keys and intervals outside Hour
            // through Month in enum order are ignored, and the chart keeps its current
            // aggregation.
            if (Enum.TryParse(e.CommandParameter, out AggregationInterval interval))
            {
                if (interval >= AggregationInterval.Hour && interval <= AggregationInterval.Month)
                    chart.ChangeAggregation(interval);
            }
        }

        protected void ChangeArgument(string key, string value)
        {
            chart.ChangeArgument(key, value);
        }

        protected void ChangeAggregation(AggregationInterval interval)
        {
            chart.ChangeAggregation(interval);
        }

        protected void PopulateTabBar(Dictionary<string, string> items)
        {
            // Clears the bar first, so each call replaces the tabs rather than adding to them.
            tabBar.Children.Clear();

            foreach (var item in items)
            {
                // Each key goes into CommandParameter, and OnTabBarCommand parses it back into an
                // AggregationInterval.
                var button = new TabButton
                {
                    CommandParameter = item.Key,
                    Text = item.Value,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                tabBar.Add(button);
            }
        }

        private void PopulateTabBar()
        {
            // Each interval is labelled with the span it shows, one step larger: Hour→day,
            // Day→week, Week→month, Month→year.
            var items = new Dictionary<string, string>
            {
                // Are needed for time selector - get aggregation interval by text
                { Web.Models.Enum.AggregationInterval.Hour.ToString(), Common.TabButtonDay },
                { Web.Models.Enum.AggregationInterval.Day.ToString(), Common.TabButtonWeek },
                { Web.Models.Enum.AggregationInterval.Week.ToString(), Common.TabButtonMonth },
                { Web.Models.Enum.AggregationInterval.Month.ToString(), Common.TabButtonYear }
            };

            PopulateTabBar(items);
        }
    }
}
