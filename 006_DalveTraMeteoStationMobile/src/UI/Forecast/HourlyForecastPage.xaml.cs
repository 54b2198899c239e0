/*
 * Shows one day's hourly forecast for a device. When the page gets a parent, it fills the day,
 * date and location labels, then fetches the hourly forecast in the background. It keeps only the
 * entries whose time in the device's local zone falls on the chosen date, and binds them to the
 * list on the main thread. OnParentSet reads the device field, so the page is built with the
 * device and date constructor.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Linq;
using DalveTra.MeteoStation.Mobile.Models.Forecast;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Forecast
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HourlyForecastPage : CommonContentPage
    {
        DeviceModel device;
        DateTime date;

        public HourlyForecastPage()
        {
            InitializeComponent();
            Title = "HourlyForecastPage";
            forecastList.ItemTemplate = new DataTemplate(typeof(HourlyForecastTemplate));
        }

        /// <summary>
        /// Chains to the parameterless constructor so the XAML and list template are set up before
        /// the fields are stored.
        /// </summary>
        public HourlyForecastPage(DeviceModel deviceModel, DateTime date) : this()
        {
            this.device = deviceModel;
            this.date = date;
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // The event also fires with a null Parent when the page is removed; returning then
            // skips loading.
            if (Parent == null)
                return;
            var model = new DailyForecastModel() { Time = date };
            lblDay.Text = model.Day;
            lblDate.Text = model.Date;
            lblTitle.Text = device.LastPosition?.Name;

            LoadForecast();
        }

        void LoadForecast()
        {
            container.IsActivityRunning = true;
            ETask.Run(async () =>
            {
                using var service = new ForecastService(TokenServiceHelper.SessionToken);
                var receivedForecast = await service.GetHourly(device.SerialHex);
                // The offset is held in minutes, and a missing position falls back to UTC. For
                // example, 120 gives +02:00, so 23:00 UTC becomes 01:00 the next day and counts
                // toward that local date.
                var deviceLocalOffset = TimeSpan.FromMinutes(device.LastPosition?.LocalTimeZoneOffset ?? 0);
                // A null response leaves result null, and it is handed to the list as is.
                var result = receivedForecast?
                    .Select(x => new
                    {
                        Time = x.Time.ToOffset(deviceLocalOffset),
                        Forecast = x,
                    })?
                    .Where(x => x.Time.Date == date)?
                    .Select(x => new HourlyForecastModel()
                    {
                        Time = x.Time,
                        Measures = MeasureModel.FromMeasureInfoModel(x.Forecast).ToArray()
                    })?
                    .ToList();
                // Controls are updated on the UI thread, so the list and the busy indicator are
                // set here rather than in the background task.
                Device.BeginInvokeOnMainThread(() =>
                {
                    forecastList.SetItemsSource(result);
                    container.IsActivityRunning = false;
                });
            });
        }
    }
}
