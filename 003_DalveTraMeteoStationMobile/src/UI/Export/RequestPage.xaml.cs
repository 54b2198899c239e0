using Text = DalveTra.MeteoStation.Localization.Text;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.ClientUserRequest;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Settings;

namespace DalveTra.MeteoStation.Mobile.UI.Export
{
    /// <summary>
    /// Page for requesting device data export.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestPage : CommonContentPage
    {
        #region Fields
        /// <summary>
        /// Defines the maximum month difference between start and end dates.
        /// </summary>
        private const int maxMonthDifference = 36;
        /// <summary>
        /// The defined export aggregations.
        /// </summary>
        private DropDownListItem[] items = new DropDownListItem[] { new DropDownListItem() { Name = Text.Common.ExportAggregationDaily, Value = ((int)AggregationInterval.Day).ToString() }, new DropDownListItem() { Name = Text.Common.ExportAggregationHourly, Value = ((int)AggregationInterval.Hour).ToString() }, new DropDownListItem() { Name = Text.Common.ExportAggregationNone, Value = ((int)AggregationInterval.None).ToString() } };
        /// <summary>
        /// Indicates whether the page controls have been initialized.
        /// </summary>
        private bool isInitialized = false;
        /// <summary>
        /// The device model.
        /// </summary>
        private DeviceMeasurementExportModel deviceModel;
        /// <summary>
        /// The export range model for page binding.
        /// </summary>
        private ExportRangeModel viewModel;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestPage"/> class.
        /// </summary>
        /// <param name="model">The device model to export data to.</param>
        public RequestPage(DeviceMeasurementExportModel model)
        {
            this.InitializeComponent();

            this.deviceModel = model;
            this.viewModel = new ExportRangeModel()
            {
                AggregationInterval = this.items.First().Value,
                StartDate = DateTime.Now.Date.AddMonths(-1),
                EndDate = DateTime.Now.Date,
            };

            var items = new ObservableCollection<DropDownListItem>(this.items);
            this.ddlAggregation.ItemsSource = items;

            // The binding context is set before the selection, so the selected item's value flows
            // into viewModel.AggregationInterval through the two-way SelectedValue binding. This
            // replaces the first item's value assigned above.
            this.ddlAggregation.BindingContext = this.viewModel;
            this.ddlAggregation.SelectedItem = items[1];

            this.header.Text = this.deviceModel.ListItemTitle;

            this.InitializeDateControls();
        }

        /// <summary>
        /// Initializes the pickers with the minimum date.
        /// </summary>
        /// <param name="minimumDate">The date to be set as the minimum date for date controls.</param>
        private void InitializeDateControls(DateTime? minimumDate = null)
        {
            // Without a server-supplied minimum, the pickers allow dates up to two years back.
            if (minimumDate == null)
            {
                minimumDate = DateTime.Now.AddYears(-2);
            }

            var today = DateTime.Now;

            this.txtStartDate.MinimumDate = minimumDate.Value;
            this.txtStartDate.MaximumDate = today;

            this.txtEndDate.MinimumDate = minimumDate.Value;
            this.txtEndDate.MaximumDate = today;

            var startDate = this.viewModel.StartDate;

            // A start date earlier than the allowed minimum is raised to the minimum. The end date
            // is only capped at today and is never checked against the minimum.
            if (startDate.HasValue && minimumDate.HasValue && startDate.Value < minimumDate.Value)
            {
                this.viewModel.StartDate = minimumDate;
            }

            var endDate = this.viewModel.EndDate;

            if ((endDate.HasValue) && (endDate.Value > today))
            {
                this.viewModel.EndDate = today;
            }

            // The binding contexts are reassigned on every call, so the pickers pick up the
            // clamped view model values.
            this.txtStartDate.BindingContext = this.viewModel;
            this.txtEndDate.BindingContext = this.viewModel;
        }
        #endregion

        #region Methods
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The status is queried only once per page instance. Later appearances keep whatever
            // state the first query produced.
            if (!this.isInitialized)
            {
                // The activity indicator stays on until RefreshPage turns it off on the main
                // thread.
                this.container.IsActivityRunning = true;

                ETask.Run(async () =>
                {
                    await this.InitializePage();
                });
            }
        }

        /// <summary>
        /// Queries the export status and refreshes the page on the main thread.
        /// </summary>
        private async Task InitializePage()
        {
            var status = await this.QueryStatus();
            // The status arrives on a background task, but control properties must be changed on
            // the main thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                this.RefreshPage(status);
                // The flag is set only after RefreshPage has run, so the minimum-date clamping it
                // does goes through the bindings without firing the adjustment logic in the
                // handlers.
                this.isInitialized = true;
            });
        }

        /// <summary>
        /// Refreshes the page depending on the status of the user request.
        /// </summary>
        /// <param name="status">The status.</param>
        private void RefreshPage(ClientUserRequestStatus status)
        {
            // A null status leaves both the form grid and the message hidden, as they are declared
            // in XAML, but still stops the activity indicator.
            if (status != null)
            {
                if (status.IsAllowed)
                {
                    this.InitializeDateControls(status.MinimumDate);
                }

                // Exactly one of the form and the message is shown. When the request is refused,
                // the server's message explains why.
                this.grid.IsVisible = status.IsAllowed;
                this.messageContainer.IsVisible = !this.grid.IsVisible;

                if (status.IsAllowed)
                {
                    this.lblMessage.Text = string.Empty;
                }
                else
                {
                    this.lblMessage.Text = status.Message;
                }
            }

            this.container.IsActivityRunning = false;
        }

        /// <summary>
        /// Sends the device export status web request.
        /// </summary>
        /// <returns>The status of the user request.</returns>
        /// <exception cref="NoInternetException">Handles the exception case which occurs when user is not
        /// connected to the internet.</exception>
        private async Task<ClientUserRequestStatus> QueryStatus()
        {
            // A new service is created with the current session token for each call and disposed
            // once the response has been awaited.
            using (var service = new ExportService(TokenServiceHelper.SessionToken))
            {
                return await service.StatusDevice(this.deviceModel.ID);
            }
        }

        /// <summary>
        /// Sends the device export data web request.
        /// </summary>
        /// <returns>The status of the user request.</returns>
        /// <exception cref="NoInternetException">Handles the exception case which occurs when user is not
        /// connected to the internet.</exception>
        private async Task<ClientUserRequestStatus> RequestExport()
        {
            // The export uses the user's current culture and measure unit preferences, read at the
            // moment of submission.
            var model = new DeviceMeasurementExportRequest
            {
                DeviceID = this.deviceModel.ID,
                CultureCode = LanguageUtils.GetLanguageSettings().Culture,
                MeasureUnitSettings = new MeasureUnitSettingsModel()
                {
                    PrecipitationUnit = UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.PrecipitationUnit,
                    TemperatureUnit = UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.TemperatureUnit,
                    WindDirectionUnit = UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.WindDirectionUnit,
                    WindSpeedUnit = UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.WindSpeedUnit,
                    VolumetricContentUnit = UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.VolumetricContentUnit,
                    HydrostaticLevelUnit = UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.HydrostaticLevelUnit
                },
                AggregationInterval = (AggregationInterval)int.Parse(this.viewModel.AggregationInterval),
                StartDate = DateTime.SpecifyKind(viewModel.StartDate.Value, DateTimeKind.Unspecified),
                EndDate = DateTime.SpecifyKind(viewModel.EndDate.Value, DateTimeKind.Unspecified)
            };

            using (var service = new ExportService(TokenServiceHelper.SessionToken))
            {
                return await service.RequestDevice(model);
            }
        }

        /// <summary>
        /// Event fired when the start date is selected.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments containing the selected date.</param>
        protected void txtStartDate_DateSelected(object sender, DateTime? e)
        {
            // These handlers do nothing until the status query has finished. Date changes made
            // during construction and by InitializeDateControls therefore never trigger the range
            // adjustments.
            if (this.isInitialized)
            {
                if (e > this.txtEndDate.Date)
                {
                    // A start date after the end date drags the end date along to the same day.
                    // The two dates may be equal.
                    this.txtEndDate.Date = e;
                }
                else
                {
                    // The end date is pulled back so that the range never spans more than
                    // maxMonthDifference months.
                    var adjusted = this.AdjustDifference(e.Value, this.txtEndDate.Date.Value);

                    if (adjusted != this.txtEndDate.Date)
                    {
                        this.txtEndDate.Date = adjusted;
                    }
                }

                // The view model is updated after the other picker has been adjusted.
                this.viewModel.StartDate = e;
            }
        }

        /// <summary>
        /// Event fired when the end date is selected.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments containing the selected date.</param>
        protected void txtEndDate_DateSelected(object sender, DateTime? e)
        {
            if (this.isInitialized)
            {
                if (e < this.txtStartDate.Date)
                {
                    // An end date before the start date drags the start date along to the same
                    // day.
                    this.txtStartDate.Date = e;
                }
                else
                {
                    // The start date is pulled forward so that the range never spans more than
                    // maxMonthDifference months.
                    var adjusted = this.AdjustDifference(e.Value, this.txtStartDate.Date.Value);

                    if (adjusted != this.txtStartDate.Date)
                    {
                        this.txtStartDate.Date = adjusted;
                    }
                }

                this.viewModel.EndDate = e;
            }
        }

        /// <summary>
        /// Adjusts the difference between two dates to max month difference defined.
        /// </summary>
        /// <param name="master">The first date.</param>
        /// <param name="slave">The second date.</param>
        /// <returns>The adjusted slave date, or the originally selected one, if that does not exceed the max month difference.</returns>
        protected DateTime AdjustDifference(DateTime master, DateTime slave)
        {
            var comparison = slave.CompareTo(master);

            if (comparison != 0)
            {
                // DateTime.CompareTo gives -1, 0 or 1, so this moves the master 36 months toward
                // the slave's side. For example, master 2024-03-15 with an earlier slave gives
                // 2021-03-15. AddMonths clamps to the month's end, so 2024-02-29 plus 36 months
                // gives 2027-02-28.
                var adjustedDate = master.AddMonths(RequestPage.maxMonthDifference * comparison);

                // The slave is replaced only when it lies beyond the limit on its own side. A
                // slave within 36 months, or equal to the master, is returned unchanged.
                if (slave.CompareTo(adjustedDate) == comparison)
                {
                    return adjustedDate;
                }
            }

            return slave;
        }

        /// <summary>
        /// Event fired when the export button is pressed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        protected void btnExport_Clicked(object sender, EventArgs e)
        {
            // The indicator is switched off by RefreshPage once the export response has been
            // handled.
            this.container.IsActivityRunning = true;

            ETask.Run(async () =>
            {
                var status = await this.RequestExport();

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // The export response reuses the status handling. A refusal hides the form and
                    // shows the server's message.
                    this.RefreshPage(status);
                });
            });
        }
        #endregion
    }
}
