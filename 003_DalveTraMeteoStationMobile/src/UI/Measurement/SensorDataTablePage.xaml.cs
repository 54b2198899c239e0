/*
 * Shows one day's measurements for one sensor of a device in a list, with a date picker and
 * previous and next arrows for moving between days. Date choices go through the picker, and its
 * DateSelected handler starts a background load. The load fetches that day's measures from the
 * station service, then updates the list, the date labels and the arrow states on the main thread.
 * A counter shared between loads makes sure only the newest request reaches the UI.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using System;
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;

using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.Services;

using static DalveTra.MeteoStation.Mobile.Services.TokenServiceHelper;

using DalveTra.MeteoStation.Web.Models;


namespace DalveTra.MeteoStation.Mobile.UI.Measurement;

public partial class SensorDataTablePage : SensorDataPage
{

    /// <summary>
    /// Date of the most recently started load. Repeat selections of it are ignored, and the arrows
    /// step from it, so they need a load to have begun.
    /// </summary>
    private DateTime? lastSelectedDate;
    /// <summary>
    /// Raised by each load. A finishing load touches the UI only if no newer load has started
    /// since.
    /// </summary>
    private int loadVersion;

    public SensorDataTablePage(DeviceModel? device, IMeasureModel measure) : base(device, measure, new ControlTemplate(typeof(SensorHeaderTemplate)))
    {
        ShowHeader = true;

        this.InitializeComponent();

        var today = DateTime.Now.Date;
        var deviceInstallDate = device?.FirstPosition?.Registered.ToLocalTime();

        // The picker range starts at the device's first registration day in local time, or one
        // year before today when that is unknown.
        var pickerStartDate = deviceInstallDate?.Date ?? today.AddYears(-1);

        // picker start date cant be greater than today
        if (pickerStartDate > today)
        {
            pickerStartDate = today;
        }

        this.txtDate.IsVisible = false;

        this.txtDate.MaximumDate = today;
        this.txtDate.MinimumDate = pickerStartDate;



    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
		DataModeButtonText = "\uf080";
		DataModeButtonCommand = DataMode.Chart;
        // Resets the view to today each time the page appears.
        this.SelectDate(DateTime.Now.Date);
    }

    private void BeginLoadData(DateTime date)
    {

        if (date == lastSelectedDate)
        {
            return;
        }

        lastSelectedDate = date;
        var version = ++loadVersion;

        container.IsActivityRunning = true;

        ETask.Run(async () =>
        {
            // Setting the kind to Unspecified lets the DateTimeOffset constructor accept any
            // offset. With a Local or Utc kind, the offset would have to match or the constructor
            // would throw.
            date = DateTime.SpecifyKind(date, DateTimeKind.Unspecified);

            // The device's offset in minutes, or 0 when unknown. For example, 120 gives +02:00.
            TimeSpan localTimeZoneOffset = TimeSpan.FromMinutes(this.DeviceModel.LastPosition?.LocalTimeZoneOffset ?? 0);
            DateTimeOffset today = new DateTimeOffset(date.Date, localTimeZoneOffset);

            var measure = this.MeasureModel as MeasureModel;

            StatusModel<IList<KeyValuePair<DateTimeOffset, MeasureModel>>> result = null;
            using (var service = new MeteoStationService(SessionToken)) //Instancia Servicio
            {
                // The range covers the whole day, from midnight to one tick before the next
                // midnight (00:00:00 to 23:59:59.9999999), and is passed with the device offset.
                result = await service.GetMeasuresForTable( //Métodu a invocar del servicio
                    DeviceModel.SerialHex, 
                    DeviceModel.LastCalibration, 
                    today.Date, 
                    today.Date.AddDays(1).AddTicks(-1), 
                    localTimeZoneOffset, 
                    measure.MeasureType, 
                    measure.SensorPort, 
                    measure.Trait);
            }

            this.HandleError(result);

            MainThread.BeginInvokeOnMainThread(() =>
            {
                // A newer load has started in the meantime, so this result is dropped.
                if (version != loadVersion)
                    return;

                // Each arrow is disabled at the picker's bound, so stepping cannot leave the
                // allowed range.
                this.btnArrowLeft.IsEnabled = this.txtDate.MinimumDate < date;
                this.btnArrowRight.IsEnabled = this.txtDate.MaximumDate > date;

                if (result.Success)
                {
                    this.dataList.SetItemsSource(result?.Data);
                }
                else
                {
                    // On failure the list is emptied, so the previous day's rows don't appear
                    // under the new date.
                    this.dataList.SetItemsSource(new List<KeyValuePair<DateTimeOffset, MeasureModel>>());
                }

                // Short date pattern of the current culture.
                var text = today.Date.ToString("d");

                this.lblDate.Text = text;
                this.txtDate.Text = text;

                container.IsActivityRunning = false;
            });
        });
    }

    private void btnCalendar_Clicked(object sender, EventArgs e) {
        this.txtDate.ShowPicker();
    }

    private void SelectDate(DateTime date)
    {
        this.txtDate.Date = date;
    }

    private void btnArrowLeft_Clicked(object sender, EventArgs e)
    {
        this.SelectDate(this.lastSelectedDate.Value.AddDays(-1));
    }

    private void btnArrowRight_Clicked(object sender, EventArgs e)
    {
        this.SelectDate(this.lastSelectedDate.Value.AddDays(1));
    }

    private void txtDate_DateSelected(object sender, DateTime? e)
    {
        if (e.HasValue)
        {
            this.BeginLoadData(e.Value);
        }
    }


}
