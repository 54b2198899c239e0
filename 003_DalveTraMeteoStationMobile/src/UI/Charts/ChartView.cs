/*
 * Shows a chart inside a custom web view by filling an HTML template from the app assets with
 * locale, platform proxy name, a JavaScript map of measure types and a JSON setup object. Rebuild
 * stores the options and RebuildChart replaces any previous web view with a new one. The
 * JavaScript proxy's Loading and Loaded events toggle IsBusy, its Event is re-raised as
 * JavaScriptEvent, and navigation ends the activity begun at rebuild. Size changes only set a
 * flag, which the web view's next SizeChanged turns into a script call. The Change and
 * PresentScroll methods run script through Eval and do nothing until a rebuild has created the web
 * view.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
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
using System.Globalization;
using System.Linq;
using System.Text;

namespace DalveTra.MeteoStation.Mobile.UI.Charts
{
    using Common = DalveTra.MeteoStation.Localization.Text.Common;
    /// <summary>
    /// Holds at most one web view at a time in the webView field and makes it the Content on each
    /// rebuild.
    /// </summary>
    public class ChartView : BaseContentView
    {
        // cartella dei grafici sulla quale puntare per la ricerca dei file html
        private const string ChartsBaseDirectory = "Charts/";

        // busy (bindable) property
        public static BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(ChartView), false, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);


        #region PROPERTIES

        // chart data in memory
        protected DataCollection data;

        // web view che ospita il grafico
        private CustomWebView webView;

        // accesso alla cartella dei grafici
        protected string BaseUrl
        {
            get
            {
                // The asset base is normalised to end with a slash before the charts folder is
                // appended, so a base of "assets" becomes "assets/Charts/" rather than
                // "assetsCharts/".
                string baseUrl = DependencyService.Get<IAssets>().GetBaseUrl();
                if (!baseUrl.EndsWith(@"/"))
                {
                    baseUrl += @"/";
                }
                return baseUrl + ChartsBaseDirectory;
            }
        }

        // opzioni di inizializzazione del grafico
        public Options ChartOptions { get; private set; }

        // html di base per il grafico
        public string ChartLayoutTemplate
        {
            get
            {
                // The template is read again through IAssets on every access; it is not cached.
                IAssets assets = DependencyService.Get<IAssets>();
                return assets.GetTextContent(@"Charts/Layout.html");
            }
        }

        // html di output per il webview
        public string Html
        {
            // Reads and writes the HTML of the HtmlWebViewSource that RebuildChart assigned, so it
            // depends on Content being that web view.
            get { return (((Content as WebView).Source as HtmlWebViewSource).Html); }
            set { (((Content as WebView).Source as HtmlWebViewSource).Html) = value; }
        }

        // activity ongoing
        public bool IsBusy
        {
            // Stored in a bindable property so bindings on IsBusy are told when the JavaScript
            // proxy starts or finishes loading.
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        // javascript event
        public event JavaScriptEventHandler JavaScriptEvent;
        #endregion
        #region OVERRIDE
        public ChartView()
            : base()
        {
            this.OverlayOpacity = 1;
        }
        /// <summary>
        /// Passes true so the platform handler is also disconnected; RebuildChart releases without
        /// it because it creates a new view right away.
        /// </summary>
        public void CleanUp()
        {
            // rilascio risorse
            ReleaseWebView(true);
        }
        /// <summary>
        /// ChartOptions has to be set before RebuildChart, which reads it throughout; a null
        /// options object makes the rebuild fail.
        /// </summary>
        public virtual void Rebuild(ChartView.Options options)
        {
            ChartOptions = options;
            RebuildChart();
        }
        #endregion

        #region PRIVATE & PROTECTED METHODS
        /// <summary>
        /// Detaches every handler first so a discarded view can no longer change IsBusy or raise
        /// JavaScriptEvent on this instance. The field is cleared even when no view existed.
        /// </summary>
        protected void ReleaseWebView(bool disconnectHandler = false)
        {
            if (webView != null)
            {
                if (webView.JavaScriptProxy != null)
                {
                    webView.JavaScriptProxy.Loading -= JavaScriptProxy_Loading;
                    webView.JavaScriptProxy.Loaded -= JavaScriptProxy_Loaded;
                    webView.JavaScriptProxy.Event -= JavaScriptProxy_Event;
                }
                webView.Navigated -= WebView_Navigated;
                webView.SizeChanged -= WebView_SizeChanged;
                webView.Source = null;
                if (disconnectHandler)
                    webView?.Handler?.DisconnectHandler();
            }
            webView = null;
        }
        /// <summary>
        /// Each call discards the current chart and reloads the whole page, so anything changed
        /// through Eval is lost and comes from the options again.
        /// </summary>
        protected virtual void RebuildChart()
        {
            // Paired with EndActivity in WebView_Navigated, which runs once the new page has
            // loaded.
            BeginActivity();
            // Release web view resources.
            ReleaseWebView();
            // build measure list
            StringBuilder measureBuilder = new StringBuilder();
            measureBuilder.AppendLine("{");
            // Emits one entry per MeasureType, keyed by its enum name. Rilevo_CO2 is named after
            // the primary sensor's Meta, or "CO2" when there is none; every other type is named
            // with a null meta.
            foreach (MeasureType measureType in Enum.GetValues(typeof(MeasureType)))
                foreach (var soilMeta in (measureType == MeasureType.Rilevo_CO2 ? new string[] { ChartOptions.PrimarySensor?.Meta ?? "CO2" } : new string[] { null }))
                {
                    // Only the two depth measure types get the depth unit as a suffix; all others
                    // get an empty string.
                    string metaSuffix = (measureType == MeasureType.Rilevo_Temperatura_Profondita_Aria || measureType == MeasureType.Rilevo_Umidita_Profondita_Aria) ? $" {Common.DepthMeasureUnit}" : string.Empty;
                    // Single quotes in the translated name are escaped because the value sits in a
                    // single-quoted JavaScript literal; a missing unit value is written as the
                    // literal null. Each entry looks like X: { type: 'X', name: '...', metaSuffix:
                    // '', unit: '...', unitId: null },.
                    measureBuilder.AppendLine($"{measureType}: {{ type: '{measureType}', name: '{MeasureModel.TranslateMeasureTypeName(measureType, soilMeta).Replace("'", "\\'")}', metaSuffix: '{metaSuffix}', unit: '{UserPreferencesService.Instance.GetMeasureUnit(measureType)}', unitId: {MeasureUnits.GetMeasureUnitValue(measureType, UserPreferencesService.Instance.UserPreferences)?.ToString() ?? "null"}  }},");
                }
            measureBuilder.Append("};");
            // Build new web view
            webView = new CustomWebView
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            webView.Navigated += WebView_Navigated;
            webView.SizeChanged += WebView_SizeChanged;
            // Scrolling is fixed when the view is created; changing AllowScroll later needs
            // another Rebuild.
            webView.AllowScroll = ChartOptions.AllowScroll;
            // build setup object
            SetupOptions setup = new SetupOptions(ChartOptions)
            {
                width = (int)width,
                height = (int)height
            };
            // Width and height come from the last OnSizeAllocated and are 0 before any allocation.
            // With a height of 600 and a HeightFraction of 0.5, the script receives 300; the int
            // cast truncates.
            if (ChartOptions.HeightFraction.HasValue)
            {
                setup.height = (int)(setup.height * ChartOptions.HeightFraction.Value);
            }
            // Unit settings always come from the current user preferences;
            // Options.MeasureUnitSettings is not used here.
            setup.measureUnitSettings = UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings;
            // Choose proxy
            string proxy = String.Empty;
            // Platforms other than iOS and Android get an empty proxy name.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
                proxy = "proxy-iOS";
            else if (DeviceInfo.Platform == DevicePlatform.Android)
                proxy = "proxy-Droid";
            // Build complete html
            webView.Source = new HtmlWebViewSource
            {
                BaseUrl = BaseUrl,
                Html = ChartLayoutTemplate
                .Replace("{{locale}}", GetCurrentCulture())
                .Replace("{{proxy}}", proxy)
                .Replace("{{measureMap}}", measureBuilder.ToString())
                .Replace("{{setupOptions}}", setup.ToString())
            };
            // Configure web view.
            webView.JavaScriptProxy.Loading += JavaScriptProxy_Loading;
            // Handlers are attached only after the source is set, and ReleaseWebView detaches
            // exactly these three.
            webView.JavaScriptProxy.Loaded += JavaScriptProxy_Loaded;
            webView.JavaScriptProxy.Event += JavaScriptProxy_Event;
            // Assigning Content swaps the new web view into the visual tree in place of the old
            // one.
            Content = webView;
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
            // Re-raised with this view as sender, so subscribers do not see the inner web view.
            JavaScriptEvent?.Invoke(this, e);
        }
        private async void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // Closes the activity opened by BeginActivity in RebuildChart.
            EndActivity();
        }
        private static string GetCurrentCulture()
        {
            // DefaultThreadCurrentCulture is null unless the app set it, in which case the English
            // culture name from LanguageUtils is used.
            return CultureInfo.DefaultThreadCurrentCulture?.Name ?? LanguageUtils.LANG_EN.Culture;
        }
        #endregion

        /// <summary>
        /// Last allocated size, used as the initial chart size on the next rebuild.
        /// </summary>
        private double width;
        private double height;
        /// <summary>
        /// Set by RequestLayoutUpdate and cleared after one UpdateLayout, so a resize is pushed to
        /// the script once.
        /// </summary>
        private bool isLayoutUpdateRequested;
        protected override void OnSizeAllocated(double width, double height)
        {
            // Both values are stored together when at least one non-negative dimension differs.
            // This only flags an update; the chart itself is not rebuilt.
            if ((width >= 0 && this.width != width) || (height >= 0 && this.height != height))
            {
                this.width = width;
                this.height = height;
                RequestLayoutUpdate();
            }

            base.OnSizeAllocated(width, height);
        }
        void WebView_SizeChanged(object sender, EventArgs e)
        {
            // Runs for every web view size change but sends the new size to the script only when
            // an update was requested.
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
        /// Uses the web view's own size. An 800 by 400 view is landscape, so 14 points are shown;
        /// with a HeightFraction of 0.5 the call is updateForPoints(14, 800, 200). A square or
        /// portrait view gets 7 points.
        /// </summary>
        private void UpdateLayout(double width, double height)
        {
            if (webView != null)
            {
                //pass to the script how many points can be displayed within a single graph width
                Int32 pointsPerGraph = webView.Width > webView.Height ? 14 : 7;

                //pass to the script how many height can be displayed
                Double AvHeight = webView.Height;

                if (ChartOptions.HeightFraction != null)
                {
                    AvHeight = AvHeight * ChartOptions.HeightFraction.Value;
                }
                webView.Eval($"updateForPoints({pointsPerGraph}, {(Int32)webView.Width}, {(Int32)AvHeight})");
            }
        }

        public virtual void ChangeArgument(string key, string value)
        {
            if (webView != null)
            {
                // Key and value are inserted into single-quoted JavaScript string literals.
                webView.Eval($"changeArgument('{key}', '{value}')");
            }
        }
        public virtual void ChangeAggregation(AggregationInterval interval)
        {
            if (webView != null)
            {
                // The interval is sent as its enum member name, the same form SetupOptions uses at
                // load time.
                webView.Eval($"changeAggregation('{interval}')");
            }
        }
        public virtual void ChangeSensors(IEnumerable<SensorIdentifier> sensors, bool separate)
        {
            if (webView != null)
            {
                string sensorString = SetupOptions.GetSensorList(sensors);
                // Sensors are joined with ";" as in the setup object, and the flag is written as
                // lowercase true or false so it is a JavaScript boolean.
                webView.Eval($"changeSensors('{sensorString}', {separate.ToString().ToLowerInvariant()})");
            }
        }
        public virtual void PresentScroll()
        {
            if (webView != null)
            {
                // Schedules the page's scrollToBottom after 700 ms and scrollToTop after 2500 ms,
                // so the chart scrolls down and then returns to the top.
                webView.Eval(string.Join(Environment.NewLine,
                "setTimeout(scrollToBottom, 700);",
                "setTimeout(scrollToTop, 2500);"));
            }
        }
        /// <summary>
        /// Settings read by RebuildChart and copied into SetupOptions.
        /// </summary>
        public class Options
        {
            public string SerialHex { get; set; }
            public string FieldID { get; set; }
            public string FieldStateID { get; set; }
            public string ForecastProvider { get; set; }
            public string Profile { get; set; }
            public AggregationInterval Interval { get; set; }
            public SensorIdentifier PrimarySensor { get; set; }
            public SensorIdentifier[] SecondarySensors { get; set; }
            /// <summary>
            /// The primary sensor comes first and null entries are dropped; SecondarySensors must
            /// not be null here, because Concat needs a sequence.
            /// </summary>
            public IEnumerable<SensorIdentifier> AllSensors => (new[] { PrimarySensor }.Concat(SecondarySensors)).Where(x => x != null);
            public bool AllowScroll { get; set; }
            /// <summary>
            /// With no primary sensor and secondaries [ForecastTemperatura_2m, any other], this is
            /// true. With one secondary, or with any primary sensor, it is false.
            /// </summary>
            public bool ShouldSeparate
            {
                get
                {
                    // separate when there is no primary sensor and several secondary sensors include a forecast temperature or dew point
                    if (PrimarySensor == null && SecondarySensors != null && SecondarySensors.Length > 1)
                    {
                        return SecondarySensors.Any(x => x.MeasureType == MeasureType.ForecastTemperatura_2m || x.MeasureType == MeasureType.ForecastRugiada_2m);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            public SensorIdentifier[] CombinationSensors { get; set; }
            public string MeasureName { get; set; }
            public string MeasureUnit { get; set; }
            public DateTime Now { get; set; }
            public DateTime Center { get; set; }
            public int PointsOnScreen { get; set; }
            public bool IsDateRangeFixed { get; set; }
            public double? HeightFraction { get; set; }
            public MeasureUnitSettingsModel MeasureUnitSettings { get; set; }
        }
        /// <summary>
        /// Serialized to JSON with its lower-case property names as keys and written into the
        /// template in place of {{setupOptions}}.
        /// </summary>
        private class SetupOptions
        {
            private const string sensorDelimiter = ";";
            // UseBearerToken
            public string useBearerToken { get; set; }
            // BaseUrl
            public string baseUrl { get; private set; }
            // Station.SerialHex
            public string serialHex { get; private set; }
            // Group.ID
            public string fieldID { get; private set; }
            // Monitored.ID
            public string fieldStateID { get; private set; }
            // Profile
            public string profile { get; set; }
            // AggregationInterval
            public string aggregationInterval { get; private set; }
            // Station.Sensors
            public string sensors { get; set; }
            // Seasonal Forecast Provider
            public string forecastProvider { get; set; }
            // GetApplicationVersionCode - number
            public string clientVersion { get; private set; }
            // GetCurrentCulture
            public string culture { get; set; }
            // TokenServiceHelper.SessionToken
            public string token { get; private set; }
            // Options.Now
            public string now { get; private set; }
            // Options.Center
            public string center { get; private set; }
            // width
            public int width { get; set; }
            // height
            public int height { get; set; }
            // number of point per view
            public int pointsOnScreen { get; set; }
            // fixed size range
            public bool isDateRangeFixed { get; set; }
            // should show chart separated
            public bool separate { get; set; }
            // measure unit setting to display
            public MeasureUnitSettingsModel measureUnitSettings { get; set; }

            public static string GetSensorList(IEnumerable<SensorIdentifier> sensors)
            {
                // Uses each identifier's ToString and returns an empty string for an empty
                // sequence.
                return string.Join(sensorDelimiter, sensors.Select(x => x.ToString()));
            }
            public SetupOptions(Options options)
            {
                useBearerToken = "true";
                baseUrl = Urls.Measure_GetForPeriodChart;
                serialHex = options.SerialHex;
                fieldID = options.FieldID;
                fieldStateID = options.FieldStateID;
                profile = options.Profile;
                aggregationInterval = options.Interval.ToString();
                // The primary sensor comes first, then the secondaries after a delimiter: primary
                // P with secondaries A and B gives "P;A;B".
                sensors = options.PrimarySensor?.ToString();
                if (options.SecondarySensors.Any())
                {
                    sensors += sensorDelimiter;
                    sensors += GetSensorList(options.SecondarySensors);
                }
                forecastProvider = options.ForecastProvider;
                isDateRangeFixed = options.IsDateRangeFixed;
                separate = options.ShouldSeparate;
                // The version code is converted to text like every other scalar here, except the
                // numeric and boolean layout fields.
                clientVersion = DependencyService.Get<IDeviceInfoService>().ApplicationVersionCode.ToString();
                culture = GetCurrentCulture();
                token = TokenServiceHelper.SessionToken;
                // A fixed yyyyMMddHHmmss pattern with the invariant culture gives a 14-digit
                // string whatever the device locale.
                now = options.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture).Replace(":", "");
                center = options.Center.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture).Replace(":", "");
                pointsOnScreen = options.PointsOnScreen;
            }
            public override string ToString()
            {
                // Every public property is included, the session token among them, so the page
                // receives it inside setupOptions.
                return JsonConvert.SerializeObject(this);
            }
        }
    }
}
