/*
 * A chart page for the nitrogen uptake conditions sensor, built on SensorDataChartPage with day
 * aggregation, a fixed date range and an optional tab bar. On first appearance it asks the
 * attendance service whether the scroll hint has been seen, then after one second animates the
 * Value gauge from 0 to 0.5. When the chart's JavaScript reports a scroll and the hint is still
 * due, it shows the hint and records it as attended. Tab commands pass their parameter to the
 * chart as the fieldStateID argument.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;

using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Localization;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.Measurement;
using DalveTra.MeteoStation.Mobile.UI.Charts;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Probe
{
    public class NitrogenUptakeConditionChartPage : SensorDataChartPage
    {
        #region properties

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create("Value", typeof(double),
                typeof(NitrogenUptakeConditionChartPage));
        #endregion

        #region data

        const string Profile = "NitrogenUptakeConditions";

        /// <summary>
        /// This is built from the const declared below, which can be used here despite its later
        /// position because consts are compile-time values. The resulting key is "Chart-scroll".
        /// </summary>
        static readonly string scrollAttendanceKey = string.Join("-", "Chart", scrollEventKey);
        const string scrollEventKey = "scroll";

        /// <summary>
        /// Written inside the ETask.Run delegate in OnAppearing and read by the JavaScript event
        /// handler. It stays false until the attendance lookup finishes.
        /// </summary>
        bool presentScroll;
        bool isInitialized;
        #endregion

        #region ctor

        public NitrogenUptakeConditionChartPage(DeviceModel device,
            IMeasureModel measure, Dictionary<string, string> tabBarItems,
            string selectedTab = null) :
            base(device, measure, new ControlTemplate(typeof(SensorHeaderTemplate)),
            AggregationInterval.Day, Profile)
        {
            heightFraction = 0.4;
            isDateRangeFixed = true;

            HeaderHeight = 72;

            Description = Text.Nitro.NitrogenUptakeConditions;

            // The tab bar is shown only with two or more items; a null dictionary also hides it.
            ShowTabBar = tabBarItems?.Count > 1;

            TabBarHeight = ShowTabBar ?
                (GridLength)TabBarHeightProperty.DefaultValue : new GridLength(0);

            PopulateTabBar(tabBarItems);

            // If no tab is given explicitly, the last entry's key is selected.
            SwitchTo(selectedTab ?? tabBarItems.Last().Key);

            Chart.JavaScriptEvent += Chart_JavaScriptEvent;
        }

        void Chart_JavaScriptEvent(object sender, Events.JavaScriptEventArgs e)
        {
            if (e.Data == scrollEventKey && presentScroll) {
                Chart.PresentScroll();

                ETask.Run(async () => {
                    using(var service = new MessageAttendanceService(TokenServiceHelper.SessionToken))
                        await service.Set(scrollAttendanceKey, true);
                });
            }
        }
        #endregion

        #region protected overrides
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // isInitialized is set right after ETask.Run is called, not when its work ends, so a
            // second appearance never starts another lookup or animation.
            if(isInitialized == false) {

                ETask.Run(async () => {
                    // assess attandance
                    using(var service =
                        new MessageAttendanceService(TokenServiceHelper.SessionToken)) {
                        var attendedScroll = await service.IsAttended(scrollAttendanceKey);

                        presentScroll = !attendedScroll;
                    }

                    await Task.Delay(1000);

                    // Device.BeginInvokeOnMainThread keeps the animation on the UI thread,
                    // wherever the ETask.Run delegate happens to execute.
                    Device.BeginInvokeOnMainThread(() => {
                        var gauge = new Animation(x => Value = x, 0, 0.5, Easing.CubicOut);

                        gauge.Commit(this, "Value", length: 1000);
                    });
                });
                isInitialized = true;
            }
        }

        protected override void AssingChartOptionFromModel(Charts.ChartView.Options options)
        {
            options.AllowScroll = true;
            options.PrimarySensor = new SensorIdentifier (MeasureType.NitrogenUptakeConditions);
            options.SecondarySensors = new SensorIdentifier[] {
            };
        }

        protected override void OnTabBarCommand(CommandEventArgs e)
        {
            ChangeArgument("fieldStateID", e.CommandParameter);
        }
        #endregion
    }
}
