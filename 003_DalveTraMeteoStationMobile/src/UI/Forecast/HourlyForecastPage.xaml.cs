/*
 * Shows one device's hourly forecast for a single day. The device and date come through the second
 * constructor. When the page gets a parent, OnParentSet fills the header labels and starts
 * LoadForecast. LoadForecast fetches hourly items on a background task, shifts each time to the
 * device's stored offset, keeps those on the chosen date and hands the list to the view on the
 * main thread. ProviderName and ProviderID are read at that point, so they must be set before the
 * page is attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Forecast;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Forecast;
using Common = DalveTra.MeteoStation.Localization.Text.Common;

public partial class HourlyForecastPage : CommonContentPage
{
    private DeviceModel device;

    private DateTime date;

    public string ProviderName { get; set; }

    public string ProviderID { get; set; }

    public HourlyForecastPage()
    {
        InitializeComponent();

        Title = nameof(HourlyForecastPage);

        forecastList.ItemTemplate = new DataTemplate(typeof(HourlyForecastTemplate));
    }

    public HourlyForecastPage(DeviceModel deviceModel, DateTime date) : this()
    {
        device = deviceModel;

        this.date = date;
    }

    protected override void OnParentSet()
    {
        base.OnParentSet();

        // Removing the page also raises this callback, and the early return keeps that from
        // triggering a reload.
        if (Parent == null)
            return;

        // Builds a throwaway daily model only to reuse its Day and Date text for the header.
        DailyForecastModel forecast = new()
        {
            Time = date
        };

        (lblDay.Text, lblDate.Text) = (forecast.Day, forecast.Date);

        if (!string.IsNullOrWhiteSpace(ProviderName))
            lblProvider.Text = string.Join(" | ", Common.Forecast, ProviderName).ToUpper();

        lblTitle.Text = device.LastPosition?.Name;

        LoadForecast();
    }

    private void LoadForecast()
    {
        container.IsActivityRunning = true;

        ETask.Run(async () =>
        {
            using ForecastService service = new(Services.TokenServiceHelper.SessionToken);

            StatusModel<ForecastResult> response = await service.GetHourly(device.SerialHex, ProviderID);

            // The offset is stored in minutes, and a missing position falls back to zero (UTC).
            // For example, 120 gives +02:00, so an item at 23:30 UTC moves to 01:30 on the next
            // day.
            TimeSpan deviceLocalOffset = TimeSpan.FromMinutes(device.LastPosition?.LocalTimeZoneOffset ?? 0);

            // The filter compares against the whole DateTime, so it matches only when date has a
            // midnight time. If the response, its data or its items are null, result is null.
            List<HourlyForecastModel> result = response?.Data?.Items

               ?.Select(x => new { Time = x.Time.ToOffset(deviceLocalOffset), Forecast = x })

               .Where(x => x.Time.Date == date)

               .Select(x => new HourlyForecastModel
               {
                   Time = x.Time,

                   Measures = MeasureModel.FromMeasureInfoModel(x.Forecast).ToArray()

               }).ToList();

            MainThread.BeginInvokeOnMainThread(() =>
            {
                forecastList.SetItemsSource(result);

                container.IsActivityRunning = false;
            });
        });
    }
}
