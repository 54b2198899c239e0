/*
 * Shows one day of readings for a single sensor measure in a list, with a date picker and
 * previous/next-day arrows. OnAppearing, the arrows and the picker all go through SelectDate, and
 * txtDate_DateSelected passes each non-null date to BeginLoadData. BeginLoadData skips a date it
 * already requested, fetches that day off the UI thread, and posts the result back to the main
 * thread. A version counter makes sure only the newest request updates the page.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SensorDataTablePage : SensorDataPage
    {
        /// <summary>
        /// Last date passed to BeginLoadData. It blocks repeat loads and is the starting point for
        /// the arrow buttons.
        /// </summary>
        DateTime? lastSelectedDate;
        /// <summary>
        /// Goes up by one for each load started. A callback whose captured version no longer
        /// matches is stale and is dropped.
        /// </summary>
        int loadVersion;

        public SensorDataTablePage(DeviceModel device, IMeasureModel measure) : base(device, measure)
        {
            HeaderControlTemplate = new ControlTemplate(typeof(SensorHeaderTemplate));
            
            InitializeComponent();

            var today = DateTime.Now.Date;
            var earliest = today.AddYears(-1);

            // The picker stays hidden and is opened only through btnCalendar_Clicked. Its range is
            // limited to the past year, up to today.
            txtDate.IsVisible = false;
            txtDate.MaximumDate = today;
            txtDate.MinimumDate = earliest;

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            DataModeButtonText = "\uf080";
            DataModeButtonCommand = DataMode.Chart;

            SelectDate(DateTime.Now.Date);
        }

        private void BeginLoadData(DateTime date)
        {
            // Returning to the page with the same date leaves the data that is already loaded.
            if (date == lastSelectedDate)
                return;

            lastSelectedDate = date;
            var version = ++loadVersion;

            container.IsActivityRunning = true;

            ETask.Run(async () =>
            {
                // DateTimeOffset throws when a Local-kind DateTime gets an offset other than the
                // system's local one. Unspecified kind lets any device offset be used.
                date = DateTime.SpecifyKind(date, DateTimeKind.Unspecified);

                // The offset is in minutes from the device's last position, and is zero when there
                // is no position.
                var deviceLocalOffset = TimeSpan.FromMinutes(DeviceModel.LastPosition?.LocalTimeZoneOffset ?? 0);

                DateTimeOffset today = new DateTimeOffset(date.Date, deviceLocalOffset);

                var model = MeasureModel as MeasureModel;

                IList<KeyValuePair<DateTimeOffset, MeasureModel>> result;

                using (var service = new MeteoStationService(TokenServiceHelper.SessionToken))
                {
                    // The range runs from midnight to the day's last tick, so the next midnight is
                    // left out.
                    result = await service.GetMeasuresForTable(
                        DeviceModel.SerialHex,
                        DeviceModel.LastCalibration,
                        today.Date,
                        today.Date.AddDays(1).AddTicks(-1),
                        deviceLocalOffset,
                        model.MeasureType,
                        model.SensorPort,
                        model.Trait);

                    // These amounts come as running totals. The first entry of the previous day is
                    // added so that the last entry of today also has a value to subtract.
                    if (model.MeasureType == MeasureTypes.PluviometerAmount)
                    {
                        var prevDayResult = await service.GetMeasuresForTable(
                            DeviceModel.SerialHex,
                            DeviceModel.LastCalibration,
                            today.Date.AddDays(-1),
                            today.Date.AddTicks(-1),
                            deviceLocalOffset,
                            model.MeasureType,
                            model.SensorPort,
                            model.Trait);

                        result.Add(new KeyValuePair<DateTimeOffset, MeasureModel>(prevDayResult.FirstOrDefault().Key, prevDayResult.FirstOrDefault().Value));

                        List<KeyValuePair<DateTimeOffset, MeasureModel>> fixed_result = new List<KeyValuePair<DateTimeOffset, MeasureModel>>();

                        MeasureModel next_model = null;

                        // Each value becomes itself minus the entry after it in list order. For
                        // example, [10, 7, 5] plus a previous-day 3 gives [3, 2, 2]. The extra
                        // entry produces no row.
                        foreach (var r in result.Reverse())
                        {
                            if (next_model != null)
                            {
                                decimal? amount = r.Value.Value - next_model.Value;

                                fixed_result.Add(new KeyValuePair<DateTimeOffset, MeasureModel>(r.Key,
                                            new MeasureModel(amount.Value, r.Value.MeasureType, r.Value.MeasureUnit, r.Value.Aggregation, r.Value.AggregationMethod, r.Value.SensorPort, r.Value.Trait)));

                            }

                            next_model = r.Value;
                        }

                        fixed_result.Reverse();

                        result = fixed_result;

                    }

                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    // A newer date was requested while this one was loading, so the result is
                    // discarded.
                    if (version != loadVersion)
                        return;

                    // The arrows turn off at the picker's limits, one year back and today.
                    btnArrowLeft.IsEnabled = txtDate.MinimumDate < date;
                    btnArrowRight.IsEnabled = txtDate.MaximumDate > date;

                    dataList.SetItemsSource(result);

                    var dateText = today.Date.ToString("d");

                    lblDate.Text = dateText;

                    txtDate.Text = dateText;

                    container.IsActivityRunning = false;
                });
            });
        }

        private void btnCalendar_Clicked(object sender, EventArgs e)
        {
            txtDate.ShowPicker();
        }

        void SelectDate(DateTime date)
        {
            txtDate.Date = date;
        }

        private void btnArrowLeft_Clicked(object sender, EventArgs e)
        {
            // Steps from the last requested date, which can be ahead of the date shown while a
            // load is still running.
            SelectDate(lastSelectedDate.Value.AddDays(-1));
        }

        private void btnArrowRight_Clicked(object sender, EventArgs e)
        {
            SelectDate(lastSelectedDate.Value.AddDays(1));
        }

        private void txtDate_DateSelected(object sender, DateTime? e)
        {
            if (e != null) BeginLoadData(e.Value);
        }
    }
}
