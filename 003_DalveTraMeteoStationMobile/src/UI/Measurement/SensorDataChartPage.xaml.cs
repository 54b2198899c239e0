/*
 * Shows a device measurement as a chart, with a tab bar that picks the aggregation interval. The
 * public constructor fills the tab bar with four keys and selects the starting one. On first
 * appearance the page chooses a table or export button and loads the chart, building ChartView
 * options on the main thread from the device's time zone, the page's settings and a sensor layout
 * chosen by measure type. Tab taps send a key back through OnTabBarCommand, which changes the
 * chart's aggregation and remembers it in lastAggregation. For soil water content, a popup option
 * toggles the chart between one summed or averaged series and twelve per-port series.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.Charts;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement;
using Common = DalveTra.MeteoStation.Localization.Text.Common;

public partial class SensorDataChartPage : SensorDataPage
{
    /// <summary>
    /// Glyph shown on the popup button; the soil water content helpers set it whenever they offer a
    /// toggle.
    /// </summary>
    public static readonly BindableProperty PopupTextProperty = BindableProperty.Create("PopupText", typeof(string), typeof(SensorDataChartPage));

    /// <summary>
    /// Popup entries; the soil helpers assign a one-element array of label and Command pairs whose
    /// command swaps the chart's secondary sensors.
    /// </summary>
    public static readonly BindableProperty PopupOptionsProperty = BindableProperty.Create("PopupOptions", typeof(System.Collections.IEnumerable), typeof(SensorDataChartPage));

    /// <summary>
    /// Bound to the tab bar's IsVisible in PopulateTabBar; defaults to true.
    /// </summary>
    public static readonly BindableProperty ShowTabBarProperty = BindableProperty.Create("ShowTabBar", typeof(bool), typeof(SensorDataChartPage), true);

    public static readonly BindableProperty TabBarHeightProperty = BindableProperty.Create("TabBarHeight", typeof(GridLength), typeof(SensorDataChartPage), new GridLength(48.0));

    /// <summary>
    /// Set only after the first chart rebuild finishes on the main thread, so until then
    /// OnAppearing repeats its setup on each appearance.
    /// </summary>
    private bool isInitialized;

    /// <summary>
    /// The interval the chart currently shows, Hour unless the constructor gets one; LoadChartData
    /// and OnTabBarCommand update it and Reload reuses it.
    /// </summary>
    private AggregationInterval lastAggregation;

    /// <summary>
    /// Passed through to the chart options as Profile.
    /// </summary>
    private string profile;

    /// <summary>
    /// Derived pages set these two, and GetChartOptions copies them into the options each time it
    /// builds them.
    /// </summary>
    protected double? heightFraction;

    protected bool isDateRangeFixed;

    /// <summary>
    /// Null until PopulateTabBar first runs, and replaced rather than reused when the scroll mode
    /// changes.
    /// </summary>
    private TabBar tabBar;

    /// <summary>
    /// Last positive size seen by OnSizeAllocated, so the header toggle runs only when the size
    /// actually changes.
    /// </summary>
    private double width;

    private double height;

    public string PopupText
    {
        get
        {
            return (string)GetValue(PopupTextProperty);
        }
        set
        {
            SetValue(PopupTextProperty, value);
        }
    }

    public System.Collections.IEnumerable PopupOptions
    {
        get
        {
            return (System.Collections.IEnumerable)GetValue(PopupOptionsProperty);
        }
        set
        {
            SetValue(PopupOptionsProperty, value);
        }
    }

    public bool ShowTabBar
    {
        get
        {
            return (bool)GetValue(ShowTabBarProperty);
        }
        set
        {
            SetValue(ShowTabBarProperty, value);
        }
    }

    public GridLength TabBarHeight
    {
        get
        {
            return (GridLength)GetValue(TabBarHeightProperty);
        }
        set
        {
            SetValue(TabBarHeightProperty, value);
        }
    }

    protected ChartView Chart => chart;

    /// <summary>
    /// These three are read only in GetChartOptions, so values set after the chart is built take
    /// effect at the next LoadChartData.
    /// </summary>
    public string ForecastProvider { get; set; }

    public string FieldID { get; set; }

    public string FieldStateID { get; set; }

    /// <summary>
    /// Runs the protected constructor first, then builds the default four-tab bar and selects the
    /// tab whose key is the starting interval's name, for example "Hour" when none is given.
    /// </summary>
    public SensorDataChartPage(DeviceModel device, IMeasureModel measure, AggregationInterval? aggregationInterval = null, string profile = null)
        : this(device, measure, new ControlTemplate(typeof(SensorHeaderTemplate)), aggregationInterval, profile)
    {
        PopulateTabBar();
        SwitchTo((lastAggregation).ToString());
    }

    /// <summary>
    /// Passed to the chart as PointsOnScreen.
    /// </summary>
    protected int pointsOnScreen = 7;

    /// <summary>
    /// Does not create the tab bar; a derived page must call PopulateTabBar with its own items
    /// before calling SwitchTo.
    /// </summary>
    protected SensorDataChartPage(DeviceModel device, IMeasureModel measure, ControlTemplate headerTemplate, AggregationInterval? aggregationInterval = null, string profile = null)
        : base(device, measure, headerTemplate)
    {
        // Writes the registered defaults explicitly, so both properties hold local values before
        // the XAML is loaded.
        ShowTabBar = (bool)ShowTabBarProperty.DefaultValue;
        TabBarHeight = (GridLength)TabBarHeightProperty.DefaultValue;
        InitializeComponent();
        base.Unloaded += SensorDataChartPage_Unloaded;
        lastAggregation = aggregationInterval ?? AggregationInterval.Hour;
        this.profile = profile;
    }

    /// <summary>
    /// Releases the chart's resources when the page is unloaded and unsubscribes itself, so the
    /// cleanup runs once per subscription.
    /// </summary>
    private void SensorDataChartPage_Unloaded(object sender, EventArgs e)
    {
        chart?.CleanUp();
        base.Unloaded -= SensorDataChartPage_Unloaded;
    }

    /// <summary>
    /// Dereferences tabBar without a check, so PopulateTabBar must have run first.
    /// </summary>
    protected void SwitchTo(string tabBarKey)
    {
        tabBar.SwitchTo(tabBarKey);
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        // Until the chart exists, and for zero or negative sizes, the method returns without
        // calling the base method.
        if (chart == null)
        {
            return;
        }
        if (width <= 0.0 || height <= 0.0)
        {
            return;
        }
        // The header is hidden in landscape and shown otherwise; for example, 800 by 400 hides it
        // and 400 by 800 shows it.
        if (this.width != width || this.height != height)
        {
            this.width = width;
            this.height = height;
            if (width > height)
            {
                ShowHeader = false;
            }
            else
            {
                ShowHeader = true;
            }
        }
        base.OnSizeAllocated(width, height);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        if (!isInitialized)
        {
            // The combined test is true only when the measure explicitly has
            // AggregationMethod.None; a null method falls through to the export branch.
            Web.Models.Enum.AggregationMethod? aggregationMethod = MeasureModel.AggregationMethod;
            if ((aggregationMethod.GetValueOrDefault() == Web.Models.Enum.AggregationMethod.None) & (aggregationMethod != null))
            {
                DataModeButtonText = "\uF0CE";
                DataModeButtonCommand = SensorDataPage.DataMode.Table;
            }
            else if (DeviceModel?.IsExportAllowed ?? false)
            {
                DataModeButtonText = "\uF1C3";
                DataModeButtonCommand = SensorDataPage.DataMode.Export;
            }
            // The load is deferred to the first navigation to the page and uses whatever interval
            // is in lastAggregation at that time.
            RunOnFirstNavigationTo(delegate
            {
                LoadChartData(lastAggregation);
            });
        }
    }

    /// <summary>
    /// Turns the activity indicator on, then goes through a background task back to the main
    /// thread, where the options are built, the chart rebuilt, the indicator cleared and
    /// isInitialized set.
    /// </summary>
    private void LoadChartData(AggregationInterval aggregationInterval)
    {
        lastAggregation = aggregationInterval;
        container.IsActivityRunning = true;
        ETask.Run(delegate
        {
            MainThread.BeginInvokeOnMainThread(async delegate
            {
                ChartView.Options chartOptions = GetChartOptions(aggregationInterval);
                chart.Rebuild(chartOptions);
                container.IsActivityRunning = false;
                isInitialized = true;
                // Only a scrollable tab bar, one with more than four tabs, is scrolled to bring
                // the selected tab into view.
                if (tabBar != null && tabBar.IsScrollAllowed)
                {
                    await tabBar.ScrollTo(tabBar.SelectedButton as View);
                }
            });
        });
    }

    private ChartView.Options GetChartOptions(AggregationInterval aggregationInterval)
    {
        // The device's last position gives its offset from UTC in minutes; with no device or
        // position the offset is 0 and the chart uses UTC. For an offset of 120, Now is UTC plus
        // two hours, with the offset dropped from the resulting DateTime.
        TimeSpan timeSpan = TimeSpan.FromMinutes((double)(DeviceModel?.LastPosition?.LocalTimeZoneOffset ?? 0));
        DateTime now = DateTimeOffset.UtcNow.ToOffset(timeSpan).DateTime;
        // Now and Center start at the same moment, so the chart opens centered on the current
        // local time.
        ChartView.Options options = new ChartView.Options
        {
            SerialHex = DeviceModel?.SerialHex,
            ForecastProvider = ForecastProvider,
            FieldID = FieldID,
            FieldStateID = FieldStateID,
            Profile = profile,
            HeightFraction = heightFraction,
            IsDateRangeFixed = isDateRangeFixed,
            Interval = aggregationInterval,
            Now = now,
            Center = now,
            PointsOnScreen = pointsOnScreen
        };
        // Sensors are filled in last, by an overridable hook.
        AssingChartOptionFromModel(options);
        return options;
    }

    /// <summary>
    /// The default hook sets sensors only when the measure is a MeasureModel; otherwise
    /// PrimarySensor and SecondarySensors keep whatever the options already held.
    /// </summary>
    protected virtual void AssingChartOptionFromModel(ChartView.Options options)
    {
        if (MeasureModel is MeasureModel model)
        {
            AssignChartOptions(options, model);
        }
    }

    /// <summary>
    /// Chooses the primary series and any secondary series from the measure type. Each branch
    /// assigns primarySensor, and secondarySensors stays empty unless a branch sets it.
    /// </summary>
    private void AssignChartOptions(ChartView.Options options, MeasureModel model)
    {
        SensorIdentifier primarySensor;
        SensorIdentifier[] secondarySensors = Array.Empty<SensorIdentifier>();
        if (model.MeasureType == MeasureType.WindSpeed || model.MeasureType == MeasureType.Wind)
        {
            WindDirectionUnit windDirectionUnit = UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.WindDirectionUnit;
            // With the Vectorq direction unit, the wind measure is drawn as one Wind series; any
            // other wind case charts speed, with direction as a secondary series.
            if (model.MeasureType == MeasureType.Wind && windDirectionUnit == WindDirectionUnit.Vectorq)
            {
                primarySensor = new SensorIdentifier(MeasureType.Wind);
            }
            else
            {
                primarySensor = new SensorIdentifier(MeasureType.WindSpeed);
                secondarySensors = new SensorIdentifier[1]
                {
                    new SensorIdentifier(MeasureType.Wind)
                };
            }
        }
        else if (model.MeasureType == MeasureType.Precipitation || model.MeasureType == MeasureType.PrecipitationProbability)
        {
            primarySensor = new SensorIdentifier(MeasureType.PrecipitationIntensity);
            secondarySensors = new SensorIdentifier[1]
            {
                new SensorIdentifier(MeasureType.Precipitation)
            };
        }
        else
        {
            Web.Models.Enum.AggregationMethod? aggregationMethod;
            if (model.MeasureType == MeasureType.EarthHumidity)
            {
                // Earth humidity charts precipitation intensity as primary, with earth temperature
                // as secondary: the measure's own port when its aggregation is None, otherwise
                // ports 0, 1 and 2.
                primarySensor = new SensorIdentifier(MeasureType.PrecipitationIntensity);
                aggregationMethod = MeasureModel.AggregationMethod;
                if ((aggregationMethod.GetValueOrDefault() == Web.Models.Enum.AggregationMethod.None) & (aggregationMethod != null))
                {
                    secondarySensors = new SensorIdentifier[1]
                    {
                        new SensorIdentifier(MeasureType.EarthTemperature, model.SensorPort)
                    };
                }
                else
                {
                    secondarySensors = Enumerable.Range(0, 3).Select((int i) => new SensorIdentifier(MeasureType.EarthTemperature, i)).ToArray();
                }
            }
            else if (model.MeasureType == MeasureType.SoilSalinity || model.MeasureType == MeasureType.SoilWaterContent || model.MeasureType == MeasureType.WaterTemperature || model.MeasureType == MeasureType.EarthTemperature)
            {
                aggregationMethod = MeasureModel.AggregationMethod;
                if ((aggregationMethod.GetValueOrDefault() == Web.Models.Enum.AggregationMethod.None) & (aggregationMethod != null))
                {
                    // A measure whose aggregation is explicitly None charts its own port alone.
                    primarySensor = new SensorIdentifier(model.MeasureType, model.SensorPort);
                }
                else
                {
                    // Otherwise the first combined sensor becomes primary; it is null when
                    // CombineWithSensors is null or empty.
                    primarySensor = model.CombineWithSensors?.FirstOrDefault();
                    if (model.MeasureType == MeasureType.SoilWaterContent)
                    {
                        // With a combined primary, the chart starts with the summed or averaged
                        // series and offers the per-port view; without one, it starts with twelve
                        // per-port series and offers the sum or average.
                        if (primarySensor != null)
                        {
                            secondarySensors = GetSoilWaterContentSumOrAverage();
                            OfferSoilWaterContentSeparate();
                        }
                        else
                        {
                            secondarySensors = GetSoilWaterContentSeparate();
                            OfferSoilWaterContentSumOrAverage();
                        }
                    }
                    else
                    {
                        // Twelve series of the same type, ports 0 through 11.
                        secondarySensors = Enumerable.Range(0, 12).Select((int i) => new SensorIdentifier(model.MeasureType, i)).ToArray();
                    }
                }
            }
            else if (model.MeasureType == MeasureType.WetBulb)
            {
                primarySensor = new SensorIdentifier(MeasureType.OED);
                secondarySensors = new SensorIdentifier[1]
                {
                    new SensorIdentifier(MeasureType.DropSpectrumPlot)
                };
            }
            else
            {
                // The model's Trait is passed to the chart in Meta.
                primarySensor = new SensorIdentifier(model.MeasureType, model.SensorPort)
                {
                    Meta = model.Trait
                };
            }
        }
        options.PrimarySensor = primarySensor;
        options.SecondarySensors = secondarySensors;
    }

    /// <summary>
    /// Sets the header text and the single popup option that switches to per-port series. The
    /// option's command swaps the chart's secondary sensors, redraws with ChangeSensors, then calls
    /// OfferSoilWaterContentSumOrAverage, so the two methods keep handing the popup back and forth.
    /// </summary>
    private void OfferSoilWaterContentSeparate()
    {
        string signageForUnit = GetSignageForUnit(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.VolumetricContentUnit);
        MeasureModel measureModel = MeasureModel as MeasureModel;
        base.Description = measureModel.MeasureTypeTextWithoutUnit + " " + signageForUnit + ": " + measureModel.DisplayValue;
        PopupText = "\uF0D7";
        PopupOptions = new KeyValuePair<string, Command>[1]
        {
            new KeyValuePair<string, Command>(measureModel.MeasureTypeText + " " + measureModel?.CalibrationSetting, new Command(delegate ()
            {
                chart.ChartOptions.SecondarySensors = GetSoilWaterContentSeparate();
                chart.ChangeSensors(chart.ChartOptions.AllSensors, chart.ChartOptions.ShouldSeparate);
                OfferSoilWaterContentSumOrAverage();
            }))
        };
    }

    private static string GetSignageForUnit(VolumetricContentUnit unit)
    {
        // Any unit other than Percent, which is averaged, shows the sum sign.
        if (unit != VolumetricContentUnit.Percent)
        {
            return "∑";
        }
        return Common.SoilWaterContentAverage;
    }

    /// <summary>
    /// Mirror of OfferSoilWaterContentSeparate: it offers the combined series and, once that is
    /// chosen, offers the per-port view again.
    /// </summary>
    private void OfferSoilWaterContentSumOrAverage()
    {
        string signageForUnit = GetSignageForUnit(UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.VolumetricContentUnit);
        MeasureModel measureModel = MeasureModel as MeasureModel;
        base.Description = measureModel.MeasureTypeTextWithUnit ?? "";
        PopupText = "\uF0D7";
        PopupOptions = new KeyValuePair<string, Command>[1]
        {
            new KeyValuePair<string, Command>(measureModel?.MeasureTypeText + " " + signageForUnit, new Command(delegate ()
            {
                chart.ChartOptions.SecondarySensors = GetSoilWaterContentSumOrAverage();
                chart.ChangeSensors(chart.ChartOptions.AllSensors, chart.ChartOptions.ShouldSeparate);
                OfferSoilWaterContentSeparate();
            }))
        };
    }

    /// <summary>
    /// Percent is averaged and every other unit is summed, matching the sign chosen by
    /// GetSignageForUnit.
    /// </summary>
    private static SensorIdentifier[] GetSoilWaterContentSumOrAverage()
    {
        if (UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.VolumetricContentUnit == VolumetricContentUnit.Percent)
        {
            return GetSoilWaterContentAverage();
        }
        return GetSoilWaterContentSum();
    }

    private static SensorIdentifier[] GetSoilWaterContentSeparate()
    {
        return Enumerable.Range(0, 12).Select((int i) => new SensorIdentifier(MeasureType.SoilWaterContent, i)).ToArray();
    }

    /// <summary>
    /// One series without a port, with Meta carrying the aggregation method's enum name.
    /// </summary>
    private static SensorIdentifier[] GetSoilWaterContentSum()
    {
        return Enumerable.Repeat(new SensorIdentifier(MeasureType.SoilWaterContent)
        {
            Meta = Web.Models.Enum.AggregationMethod.Sum.ToString()
        }, 1).ToArray();
    }

    private static SensorIdentifier[] GetSoilWaterContentAverage()
    {
        return Enumerable.Repeat(new SensorIdentifier(MeasureType.SoilWaterContent)
        {
            Meta = Web.Models.Enum.AggregationMethod.Average.ToString()
        }, 1).ToArray();
    }

    protected virtual void tabBar_Command(object sender, CommandEventArgs e)
    {
        OnTabBarCommand(e);
    }

    /// <summary>
    /// An unparsable key leaves result at the enum's zero value. Only the four listed intervals
    /// reach the chart, and lastAggregation is updated first so Reload repeats the choice.
    /// </summary>
    protected virtual void OnTabBarCommand(CommandEventArgs e)
    {
        Enum.TryParse<AggregationInterval>(e.CommandParameter, out AggregationInterval result);
        switch (result)
        {
            case AggregationInterval.Hour:
            case AggregationInterval.Day:
            case AggregationInterval.Week:
            case AggregationInterval.Month:
                lastAggregation = result;
                chart.ChangeAggregation(result);
                break;
        }
    }

    /// <summary>
    /// Reapplies the remembered interval through ChangeAggregation without rebuilding the options,
    /// so changes to FieldID and similar properties are not picked up here.
    /// </summary>
    protected void Reload()
    {
        ChangeAggregation(lastAggregation);
    }

    protected void ChangeArgument(string key, string value)
    {
        chart.ChangeArgument(key, value);
    }

    protected void ChangeAggregation(AggregationInterval interval)
    {
        chart.ChangeAggregation(interval);
    }

    /// <summary>
    /// More than four items makes the bar scrollable. The existing bar is cleared, and it is
    /// replaced only when it is missing or its scroll mode differs from the one needed.
    /// </summary>
    protected void PopulateTabBar(IEnumerable<KeyValuePair<string, string>> items)
    {
        bool isScrollable = items.Count() > 4;
        tabBar?.Children.Clear();
        if (tabBar == null || isScrollable != tabBar.IsScrollAllowed)
        {
            if (tabBar == null)
            {
                tabBar = new TabBar
                {
                    Margin = Thickness.Zero,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill
                };
            }
            else
            {
                // The old bar's Command and SizeChanged handlers are detached so it stops
                // receiving events, and its layout settings carry over to the new bar.
                TabBar tabBar = this.tabBar;
                tabBar.Command -= tabBar_Command;
                base.SizeChanged -= tabBar.OnParentSizeChanged;
                this.tabBar = new TabBar
                {
                    Margin = tabBar.Margin,
                    HorizontalOptions = tabBar.HorizontalOptions,
                    VerticalOptions = tabBar.VerticalOptions
                };
            }
            this.tabBar.Command += tabBar_Command;
            // Binds visibility to this page's ShowTabBar, using the page itself as the binding
            // source.
            this.tabBar.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowTabBar", BindingMode.Default, null, null, null, this));
            barContainer.Content = TabBarHolder.CreateContainer(this.tabBar, isScrollable, this);
        }
        // Scrollable bars get 20 extra horizontal padding and iOS takes 20 off. That gives 20 for
        // a scrollable bar on other platforms, 0 for a scrollable bar on iOS or a fixed bar
        // elsewhere, and -20 for a fixed bar on iOS.
        int horizontalPadding = 0;
        if (isScrollable)
        {
            horizontalPadding += 20;
        }
        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            horizontalPadding -= 20;
        }
        Thickness thickness = new Thickness(horizontalPadding, 0.0);
        // Takes the font size from the defaultFormattedTabButton style's setter, or from the
        // property's default when the style has no such setter.
        double fontSize = (double)((from x in ((Style)Application.Current.Resources["defaultFormattedTabButton"]).Setters
                                where x.Property.PropertyName == FormattedTabButton.FormattedFontSizeProperty.PropertyName
                                select x.Value).FirstOrDefault() ?? FormattedTabButton.FormattedFontSizeProperty.DefaultValue);
        foreach (KeyValuePair<string, string> item in items)
        {
            new FormattedString().Spans.Add(new Microsoft.Maui.Controls.Span
            {
                FontSize = fontSize,
                Text = item.Value
            });
            // The key travels back as CommandParameter, and OnTabBarCommand parses it as an
            // AggregationInterval.
            FormattedTabButton formattedTabButton = new FormattedTabButton
            {
                LabelText = item.Value,
                ContentPadding = thickness,
                CommandParameter = item.Key
            };
            tabBar.Add(formattedTabButton);
        }
    }

    private void PopulateTabBar()
    {
        // Keys are interval names and values are the shown labels; each key is paired with the
        // next larger span's label, so key "Hour" is labeled with TabButtonDay. With four items,
        // the bar is not scrollable.
        Dictionary<string, string> items = new Dictionary<string, string>
        {
            {
                "Hour",
                Common.TabButtonDay
            },
            {
                "Day",
                Common.TabButtonWeek
            },
            {
                "Week",
                Common.TabButtonMonth
            },
            {
                "Month",
                Common.TabButtonYear
            }
        };
        PopulateTabBar(items);
    }
}
