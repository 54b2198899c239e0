/*
 * Hosts a chart drawn by JavaScript inside a web view and drives it from C#. RebuildChart throws
 * away any previous web view and fills the HTML layout template with the culture, a platform proxy
 * name, a map of measure types and a JSON block of setup values built from Options. It then
 * listens to the page's proxy for loading, loaded and custom events. After the page loads, the
 * public Change and Update methods send JavaScript calls through Eval to adjust the chart in
 * place. The size saved in OnSizeAllocated sets the chart's first dimensions, so a rebuild after
 * layout gets real sizes.
 */
using Newtonsoft.Json;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.Utility;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Chart;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using System.Globalization;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.UI.Charts
{
    /// <summary>
    /// A content view that holds one CustomWebView at a time. The view is created again on every
    /// rebuild, and calls made when no view exists are ignored.
    /// </summary>
    public class ChartView : BaseContentView
    {
        /// <summary>
        /// Folder under the asset base that holds the chart page and its scripts. It is used both
        /// for the base URL and for the template path.
        /// </summary>
        private const string ChartsBaseDirectory = "Charts/";

        protected DataCollection data = null;

        /// <summary>
        /// One-way bindable busy flag, false by default. It is set to true while the page reports
        /// loading and back to false when it reports loaded.
        /// </summary>
        public static readonly BindableProperty IsBusyProperty =
            BindableProperty.Create(nameof(IsBusy),
                               typeof(bool),
                               typeof(ChartView),
                               false,
                               BindingMode.OneWay, null, null, null, null, null);

        private CustomWebView webView;
        /// <summary>
        /// Last size given by layout, kept so that RebuildChart can pass it to the page as the
        /// starting width and height.
        /// </summary>
        private double width;
        private double height;
        /// <summary>
        /// Set by RequestLayoutUpdate and cleared once the next web view size change has sent the
        /// new size to the page.
        /// </summary>
        private bool isLayoutUpdateRequested;

        protected string BaseUrl
        {
            // Makes sure the platform asset base ends in a slash before the folder is added, so a
            // base of "assets" becomes "assets/Charts/".
            get
            {
                var url = DependencyService.Get<IAssets>().GetBaseUrl();

                if (!url.EndsWith("/"))
                {
                    url += "/";
                }

                return url + ChartsBaseDirectory;
            }
        }

        public Options ChartOptions { get; private set; }

        public string ChartLayoutTemplate => DependencyService
            .Get<IAssets>()
            .GetTextContent(ChartsBaseDirectory + "Layout.html");

        public string Html
        {
            get
            {
                // Reads the page source through Content, so it works only once RebuildChart has
                // put a web view with an HTML source there.
                return ((Content as WebView).Source as HtmlWebViewSource).Html;
            }
            set
            {
                ((Content as WebView).Source as HtmlWebViewSource).Html = value;
            }
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public event JavaScriptEventHandler JavaScriptEvent;

        public ChartView()
        {
            this.OverlayOpacity = 1.0;
        }

        /// <summary>
        /// Stores the new options first, because RebuildChart reads ChartOptions for scrolling,
        /// height and setup values.
        /// </summary>
        public virtual void Rebuild(Options options)
        {
            ChartOptions = options;
            RebuildChart();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            if (this.width != width || this.height != height)
            {
                this.width = width;
                this.height = height;
            }
            base.OnSizeAllocated(width, height);
        }

        /// <summary>
        /// Sends a size to the page only when a caller asked for it, so ordinary resizes leave the
        /// chart as it is.
        /// </summary>
        private void WebView_SizeChanged(object sender, EventArgs e)
        {
            if (isLayoutUpdateRequested)
            {
                UpdateLayout(webView.Width, webView.Height);

                isLayoutUpdateRequested = false;
            }
        }

        public void RequestLayoutUpdate()
        {
            isLayoutUpdateRequested = true;
        }

        /// <summary>
        /// Picks the tick count from the web view's current shape and scales the height by
        /// HeightFraction. For example, 800 by 400 with a fraction of 0.5 is landscape and sends
        /// updateForPoints(14, 800, 200).
        /// </summary>
        private void UpdateLayout(double width, double height)
        {
            if (webView != null)
            {
                var isLanscape = webView.Width > webView.Height;
                var ticks = isLanscape ? 14 : 7;

                var contentHeight = webView.Height;
                if (ChartOptions.HeightFraction != null)
                    contentHeight *= ChartOptions.HeightFraction.Value;

                var updateForPoints = $"updateForPoints({ticks}, {(int)webView.Width}, {(int)contentHeight})";
                webView.Eval(updateForPoints);
            }
        }

        /// <summary>
        /// Puts key and value inside single quotes as JavaScript string literals in a
        /// changeArgument call.
        /// </summary>
        public virtual void ChangeArgument(string key, string value)
        {
            if (webView != null)
            {
                var changeArgument = $"changeArgument('{key}', '{value}')";
                webView.Eval(changeArgument);
            }
        }

        /// <summary>
        /// The enum is sent by its name as a string, for example changeAggregation('Day').
        /// </summary>
        public virtual void ChangeAggregation(AggregationInterval interval)
        {
            if (webView != null)
            {
                var changeAggregation = $"changeAggregation('{interval}')";
                webView.Eval(changeAggregation);
            }
        }

        public virtual void ChangeSensors(IEnumerable<SensorIdentifier> sensors, bool separate)
        {
            if (webView != null)
            {
                // Sends the sensors as one string separated by semicolons. The bool is lowercased
                // because C# prints True and False, while JavaScript needs true and false.
                var all = ChartView.SetupOptions.GetSensorList(sensors);
                var changeSensors = $"changeSensors('{all}', {separate.ToString().ToLowerInvariant()})";
                webView.Eval(changeSensors);
            }
        }

        /// <summary>
        /// Schedules two page functions: a scroll to the bottom after 700 ms and a scroll back to
        /// the top after 2500 ms, which shows that the chart can be scrolled.
        /// </summary>
        public virtual void PresentScroll()
        {
            if (webView != null)
            {
                var eval = string.Join(Environment.NewLine,
                    $"setTimeout(scrollToBottom, 700);",
                    $"setTimeout(scrollToTop, 2500);"
                );

                webView.Eval(eval);
            }
        }

        /// <summary>
        /// Starts an activity that WebView_Navigated ends once the new page has navigated.
        /// </summary>
        protected virtual void RebuildChart()
        {
            BeginActivity();

            if (webView != null)
            {
                // Removes the handlers from the old view before it is dropped, so its late events
                // cannot change IsBusy or be passed on as chart events.
                if (webView.JavaScriptProxy != null)
                {
                    webView.JavaScriptProxy.Loading -= JavaScriptProxy_Loading;
                    webView.JavaScriptProxy.Loaded -= JavaScriptProxy_Loaded;
                    webView.JavaScriptProxy.Event -= JavaScriptProxy_Event;
                }
                webView.IsVisible = false;
                webView.Navigated -= WebView_Navigated;
                webView.SizeChanged -= WebView_SizeChanged;
                webView.Source = null;
                webView = null;
            }

            // Builds a JavaScript object literal keyed by measure type name. Each entry gives the
            // translated name, a suffix, the unit text and the unit id, which is written as null
            // when no unit value exists.
            var measureMap = new StringBuilder();
            measureMap.AppendLine("{");
            foreach (MeasureType measureType in Enum.GetValues(typeof(MeasureType)))
            {
                // Air quality gets one entry for the CO2 subtype. Every other type gets one entry
                // with no subtype, so each type still appears exactly once.
                var toInclude = measureType == MeasureType.AirQuality ? new[] { "CO2" } : new string[] { null };

                foreach (string subType in toInclude)
                {
                    var metaSuffix = measureType == MeasureType.Air && measureType == MeasureType.Humidity
                                        ? " " + Common.DepthMeasureUnit
                                        : String.Empty;
                    // Single quotes in the translated name are escaped with a backslash so they
                    // don't end the quoted JavaScript string.
                    measureMap.AppendLine($"{measureType}: {{ type: '{measureType}', name: '{MeasureModel.TranslateMeasureTypeName(measureType, subType).Replace("'", "\\'")}', metaSuffix: '{metaSuffix}', unit: '{UserPreferencesService.Instance.GetMeasureUnit(measureType)}', unitId: {MeasureUnits.GetMeasureUnitValue(measureType, UserPreferencesService.Instance.UserPreferences)?.ToString() ?? "null"}  }},");
                }
            }

            measureMap.Append("};");

            webView = new CustomWebView();
            // Kept hidden until navigation finishes and the short delay has passed.
            webView.IsVisible = false;
            webView.VerticalOptions = LayoutOptions.FillAndExpand;
            webView.Navigated += WebView_Navigated;
            webView.SizeChanged += WebView_SizeChanged;
            webView.AllowScroll = ChartOptions.AllowScroll;

            Content = webView;

            // Starting size comes from the last OnSizeAllocated, so it is zero if layout has not
            // run yet. A height of 600 with a fraction of 0.5 becomes 300.
            var setupOptions = new SetupOptions(ChartOptions);
            setupOptions.width = (int)width;
            setupOptions.height = (int)height;

            if (ChartOptions.HeightFraction != null)
                setupOptions.height = (int)(setupOptions.height * ChartOptions.HeightFraction);

            setupOptions.measureUnitSettings = UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings;

            // Fills the {{proxy}} placeholder with a name for each platform. On any other platform
            // it is left empty.
            var proxy = string.Empty;
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    proxy = "proxy-iOS";
                    break;

                case Device.Android:
                    proxy = "proxy-Droid";
                    break;

                default:
                    break;
            }

            webView.Source = new HtmlWebViewSource
            {
                BaseUrl = BaseUrl,
                Html = ChartLayoutTemplate
                        .Replace("{{locale}}", GetCurrentCulture())
                        .Replace("{{proxy}}", proxy)
                        .Replace("{{measureMap}}", measureMap.ToString())
                        .Replace("{{setupOptions}}", setupOptions.ToString())
            };

            // Handlers are attached to the proxy of the new view only, after its source is set.
            webView.JavaScriptProxy.Loading += JavaScriptProxy_Loading;
            webView.JavaScriptProxy.Loaded += JavaScriptProxy_Loaded;
            webView.JavaScriptProxy.Event += JavaScriptProxy_Event;
        }

        private void JavaScriptProxy_Loading(object sender, EventArgs e)
        {
            IsBusy = true;
        }

        private void JavaScriptProxy_Loaded(object sender, EventArgs e)
        {
            IsBusy = false;
        }

        private void JavaScriptProxy_Event(object sender, JavaScriptEventArgs e)
        {
            this.JavaScriptEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Waits 100 ms after navigation before showing the view. It ends the activity even if the
        /// sender is not a WebView.
        /// </summary>
        private async void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            if (sender is WebView view)
            {
                await Task.Delay(100);

                view.IsVisible = true;
            }

            EndActivity();
        }

        /// <summary>
        /// Uses the default thread culture name, or falls back to the English culture from
        /// LanguageUtils when none is set.
        /// </summary>
        private static string GetCurrentCulture()
        {
            return CultureInfo.DefaultThreadCurrentCulture?.Name ?? LanguageUtils.LANG_EN.Culture;
        }

        public class Options
        {
            public string SerialHex { get; set; }
            public string FieldID { get; set; }
            public string FieldStateID { get; set; }
            public string Profile { get; set; }
            public AggregationInterval Interval { get; set; }
            public SensorIdentifier PrimarySensor { get; set; }
            public SensorIdentifier[] SecondarySensors { get; set; }
            /// <summary>
            /// Puts the primary sensor ahead of the secondary ones and drops nulls, so a missing
            /// primary leaves only the secondary sensors.
            /// </summary>
            public IEnumerable<SensorIdentifier> AllSensors => Enumerable.Repeat(PrimarySensor, count: 1).Concat(SecondarySensors).Where(x => x != null);
            public bool AllowScroll { get; set; }
            public bool ShouldSeparate
            {
                get
                {
                    // True only with no primary sensor, more than one secondary sensor, and at
                    // least one wind or wind gust among them. For example, no primary with
                    // Temperature and Wind gives true, while a single Wind gives false.
                    if (PrimarySensor == null && SecondarySensors != null && SecondarySensors.Length > 1)
                    {
                        return SecondarySensors.Any(x => x.MeasureType == MeasureType.Wind || x.MeasureType == MeasureType.WindGust);
                    }

                    return false;
                }
            }
            public SensorIdentifier[] CombinationSensors { get; set; }
            public string MeasureName { get; set; }
            public string MeasureUnit { get; set; }
            public DateTime Now { get; set; }
            public DateTime Center { get; set; }
            public int PointsOnScreen { get; set; }
            public bool IsDateRangeFixed { get; set; }
            /// <summary>
            /// Optional share of the available height that the chart uses, applied both at setup
            /// and in UpdateLayout.
            /// </summary>
            public double? HeightFraction { get; set; }
            public MeasureUnitSettingsModel MeasureUnitSettings { get; set; }
        }

        /// <summary>
        /// Values serialized to JSON as they are to fill the {{setupOptions}} placeholder, so the
        /// property names are the keys the page reads.
        /// </summary>
        private class SetupOptions
        {
            const string sensorDelimiter = ";";

            public string useBearerToken { get; set; }
            public string baseUrl { get; private set; }
            public string serialHex { get; private set; }
            public string fieldID { get; private set; }
            public string fieldStateID { get; private set; }
            public string profile { get; set; }
            public string aggregationInterval { get; private set; }
            public string sensors { get; set; }
            public string culture { get; set; }
            public string token { get; private set; }
            public string now { get; private set; }
            public string center { get; private set; }
            public int width { get; set; }
            public int height { get; set; }

            public int pointsOnScreen { get; set; }

            public bool isDateRangeFixed { get; set; }
            public bool separate { get; set; }
            public MeasureUnitSettingsModel measureUnitSettings { get; set; }
            /// <summary>
            /// Joins the sensor ToString values with semicolons, so sensors B and C become "B;C".
            /// </summary>
            public static string GetSensorList(IEnumerable<SensorIdentifier> sensors) => string.Join(sensorDelimiter, sensors.Select(x => x.ToString()));

            public SetupOptions(Options o)
            {
                this.useBearerToken = "true";
                this.baseUrl = Urls.Measure_GetForPeriodChart;
                this.serialHex = o.SerialHex;
                this.fieldID = o.FieldID;
                this.fieldStateID = o.FieldStateID;
                this.profile = o.Profile;
                this.aggregationInterval = o.Interval.ToString();
                // Starts with the primary sensor and then adds the secondary list after a
                // delimiter. Primary A with B and C gives "A;B;C", and no primary with B gives
                // ";B".
                this.sensors = o.PrimarySensor?.ToString();

                if (o.SecondarySensors.Any())
                {
                    this.sensors += $"{sensorDelimiter}{GetSensorList(o.SecondarySensors)}";
                }

                this.isDateRangeFixed = o.IsDateRangeFixed;
                this.separate = o.ShouldSeparate;
                this.culture = GetCurrentCulture();
                // Copies the current session token into the JSON, next to the flag that asks for
                // bearer token use.
                this.token = TokenServiceHelper.SessionToken;
                // Both times are written as 14-digit strings: year, month, day, hour, minute and
                // second with no separators.
                this.now = o.Now.ToString("yyyyMMddHHmmss").Replace(":", "");
                this.center = o.Center.ToString("yyyyMMddHHmmss").Replace(":", "");
                this.pointsOnScreen = o.PointsOnScreen;
            }

            public override string ToString() => JsonConvert.SerializeObject(this);
        }
    }
}
