/*
 * Loads a device's configuration summary and shows it as a list of review rows, each of which
 * opens the matching setup wizard when tapped. Refresh fetches the summary on a background task,
 * caches it in model, builds rows with PrepareModel and assigns them to the list on the main
 * thread. OnAppearing starts Refresh and OnDisappearing clears isUpToDate, so the summary is
 * fetched again each time the page returns to view. Each row carries its own handler, which
 * List_ItemTapped invokes, and every handler does nothing while model is still null.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.MeteoStation;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.MeteoStation.Calibration;
using DalveTra.MeteoStation.Mobile.UI.MeteoStation.Edit;
using DalveTra.MeteoStation.Mobile.UI.MeteoStation.Network;
using DalveTra.MeteoStation.Mobile.UI.MeteoStation.Position;
using DalveTra.MeteoStation.Mobile.UI.MeteoStation.Status;
using DalveTra.MeteoStation.Mobile.UI.MeteoStation.Track;
using DalveTra.MeteoStation.Mobile.UI.Transfer;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using ILauncher = DalveTra.MeteoStation.Mobile.Platform.ILauncher;
using Text = DalveTra.MeteoStation.Localization.Text;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation;

public partial class ConfigurationPage : CommonContentPage
{
    /// <summary>
    /// One list row. Only one of Value and Placeholder is set, chosen by whether the row counts as
    /// complete, and EventHandler is what List_ItemTapped calls when the row is tapped.
    /// </summary>
    private class ReviewItemModel
    {
        public bool? IsComplete { get; set; }
        public string Label { get; set; }
        public FormattedString Value { get; set; }
        public FormattedString Placeholder { get; set; }
        public EventHandler EventHandler { get; set; }
    }

    /// <summary>
    /// Gates Refresh so it fetches only when this is false.
    /// </summary>
    private bool isUpToDate;
    private int deviceID;
    private DeviceConfigurationSummary model;

    /// <summary>
    /// The tap handler is attached once here rather than in OnAppearing, so repeated appearances do
    /// not stack handlers.
    /// </summary>
    public ConfigurationPage(int DeviceID)
    {
        InitializeComponent();

        deviceID = DeviceID;
        list.ItemTapped += List_ItemTapped;
    }

    private void Refresh()
    {
        // When the flag is already true, the list keeps the rows it has.
        if (!isUpToDate)
        {
            container.IsActivityRunning = true;

            ETask.Run(async () =>
            {
                var service = new DeviceSetupService(TokenServiceHelper.SessionToken);
                var result = await service.GetConfigurationSummary(deviceID);

                if (result.Success)
                {
                    // Cached for the tap handlers, which pass it or its fields on to the wizard
                    // pages.
                    model = result.Data;
                    var items = PrepareModel(model);

                    // List and activity state are UI properties, so they are changed on the main
                    // thread rather than on the background task.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        list.ItemsSource = items;
                        container.IsActivityRunning = false;
                    });
                }
                else
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        string action = await DisplayActionSheet(
                            AppResources.CommunicationErrorAPI,
                            Text.Common.Cancel,
                            string.Empty,
                            Text.Common.Retry, Text.Common.NetworkSetupAccessPointRequestManually);

                        if (action == Text.Common.Retry)
                        {
                            isUpToDate = false;
                            Refresh();
                        }
                        else if (action == Text.Common.NetworkSetupAccessPointRequestManually)
                        {
                            await DependencyService.Get<ILauncher>().Launch(SystemUri.SettingsWiFi);

                            isUpToDate = false;
                            Refresh();
                        }
                        else
                        {
                            // Cancel only hides the activity indicator and leaves the list as it
                            // was.
                            container.IsActivityRunning = false;
                        }
                    });
                }

                // Runs once the main-thread callback has been queued, not after it finishes, so it
                // is set on failure as well as on success.
                isUpToDate = true;
            });
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        Refresh();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Forces a reload when the page reappears, for example after returning from a wizard that
        // changed the device.
        isUpToDate = false;
    }

    private async void notice_Tapped(object sender, EventArgs e)
    {
        // Opens a contact sheet with the support details from the summary and the expired
        // subscription message.
        if (model != null)
        { await this.DisplayContactSheet(model.SupportPhone, model.SupportEmail, model.LocationName, AppResources.DeviceSubscriptionExpiredOwnerMessage); }
    }

    private void name_Tapped(object sender, EventArgs e)
    {
        if (model != null)
        { Navigation.TPushAsync(new EditWizardPage(model)); }
    }

    private void location_Tapped(object sender, EventArgs e)
    {
        if (model != null)
        { Navigation.TPushAsync(new PositionWizardPage(model.DeviceID, model.LocationPoint)); }
    }

    private void network_Tapped(object sender, EventArgs e)
    {
        if (model != null)
        {
            // The wizard receives the summary together with its last transmission time as the
            // initial transmission timestamp.
            Navigation.TPushAsync(new SetupWizardPage
            {
                Model = new NetworkSetupModel()
                {
                    Device = model,
                    InitialTransmissionTimestamp = model?.LastTransmission
                }
            });
        }
    }

    private void sensor_Tapped(object sender, EventArgs e)
    {
        if (model != null)
        { Navigation.TPushAsync(new CalibrationWizardPage(model, false)); }
    }

    private void status_Tapped(object sender, EventArgs e)
    {
        if (model != null)
        { Navigation.TPushAsync(new Transmission { Device = model }); }
    }

    private void track_Tapped(object sender, EventArgs e)
    {
        if (model != null)
        { Navigation.TPushAsync(new TrackPathPage(model.DeviceID)); }
    }

    private void transfer_Tapped(object sender, EventArgs e)
    {
        if (model != null)
        {
            var page = new TransferWizardPage(model);

            // Subscribed per pushed page and removed in the handler, so each transfer wizard is
            // handled once.
            page.Disappearing += TransferWizardPage_Disappearing;

            Navigation.TPushAsync(page);
        }
    }

    private async void TransferWizardPage_Disappearing(object sender, EventArgs e)
    {
        if (sender is TransferWizardPage page)
        {
            page.Disappearing -= TransferWizardPage_Disappearing;

            // When ownership was transferred, this configuration page is popped as well after the
            // wizard closes.
            if (page.HasTransferredOwnership)
            {
                await Navigation.TPopAsync();
            }
        }
    }

    private void List_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        // Rows without an EventHandler, such as the serial number row, ignore taps.
        if (e.Item is ReviewItemModel item)
        {
            item.EventHandler?.Invoke(sender, e);
        }
    }

    /// <summary>
    /// Rows come in a fixed order. The optional suspension notice goes first, then serial number,
    /// name, location and sensors, then network, tracking and transfer when they apply. For
    /// example, a suspended Wi-Fi device with a tracker that cannot be transferred yields seven
    /// rows.
    /// </summary>
    private ReviewItemModel[] PrepareModel(DeviceConfigurationSummary model)
    {
        var serialNumberModel = new ReviewItemModel
        {
            Label = Text.Common.SerialNumber,
            IsComplete = true,
            Value = model.SerialNumber,
        };

        var nameModel = new ReviewItemModel
        {
            Label = AppResources.MeteoStationName,
            IsComplete = !string.IsNullOrWhiteSpace(model.DeviceOwnershipName),
            EventHandler = name_Tapped,
        };

        // IsComplete was just set to a non-null bool, so this compares it to true to pick Value or
        // Placeholder.
        if (nameModel.IsComplete == true)
        { nameModel.Value = model.DeviceOwnershipName; }
        else
        { nameModel.Placeholder = AppResources.MeteoStationNamePlaceholder; }

        var locationModel = new ReviewItemModel
        {
            Label = AppResources.Location,
            IsComplete = model.HasLocation,
            EventHandler = location_Tapped,
        };

        if (locationModel.IsComplete == true)
        { locationModel.Value = model.LocationName; }
        else
        { locationModel.Placeholder = AppResources.LocationPlaceholder; }

        var sensorModel = new ReviewItemModel
        {
            Label = AppResources.SensorsSetup,
            IsComplete = model.IsCalibrated,
            EventHandler = sensor_Tapped,
        };

        if (sensorModel.IsComplete == true)
        { sensorModel.Value = AppResources.SensorsSetupValue; }
        else
        { sensorModel.Placeholder = AppResources.SensorsSetupPlaceholder; }

        var data = new List<ReviewItemModel>
        {
            serialNumberModel,
            nameModel,
            locationModel,
            sensorModel,
        };

        // The notice has no Label, and it is inserted at index 0 after the base rows are built so
        // that it appears above them.
        if (model.IsSuspended)
        {
            var suspendedModel = new ReviewItemModel
            {
                IsComplete = true,
                Value = DeviceCardModel.GetMessageOwnershipSubscriptionExpired(),
                EventHandler = notice_Tapped,
            };

            data.Insert(0, suspendedModel);
        }

        // The network row appears only for Wi-Fi connections. A null Network skips it.
        if (model.Network?.ConnectionType == NetworkConnectionType.WiFi)
        {
            // Starts as complete, and stays complete when no status level is reported.
            var networkModel = new ReviewItemModel
            {
                Label = Text.Common.NetworkConnection,
                IsComplete = true,
                EventHandler = network_Tapped,
            };

            // Shown as the fallback text when the status carries no message or an empty one.
            var networkStatusMessage = Text.Common.NetworkPrerequisitesTitle;

            if (model.Network.Status != null)
            {
                // The comparison uses the AlertLevel enum order: a level up to Warning counts as
                // complete, and anything above it makes the row incomplete.
                if (model.Network.Status.Level != null)
                { networkModel.IsComplete = model.Network.Status.Level <= AlertLevel.Warning; }

                if (!string.IsNullOrEmpty(model.Network.Status.Message))
                { networkStatusMessage = model.Network.Status.Message; }
            }

            if (networkModel.IsComplete == true)
            { networkModel.Value = networkStatusMessage; }
            else
            { networkModel.Placeholder = networkStatusMessage; }

            data.Add(networkModel);
        }

        if (model.HasTracker)
        {
            var trackingModel = new ReviewItemModel
            {
                Label = AppResources.TrackingSetup,
                IsComplete = model.TrackerLocation != null && model.TrackerLocation.IsAlarm == false,
                EventHandler = track_Tapped,
            };

            var trackingSubtitile = string.Empty;

            // With a location but no timestamp, the subtitle stays empty. With no location at all,
            // it reads NoInformationAvailable.
            if (model.TrackerLocation != null)
            {
                if (model.TrackerLocation.Timestamp != null)
                { trackingSubtitile = $"{AppResources.LastUpdate}: {model.TrackerLocation.Timestamp.Value.LocalDateTime.ToString("g")}"; }
            }
            else
            {
                trackingSubtitile = AppResources.NoInformationAvailable;
            }

            // An alarm moves the subtitle into the placeholder slot, matching the incomplete state
            // set above.
            if (model.TrackerLocation?.IsAlarm == true)
            {
                trackingModel.Placeholder = trackingSubtitile;
            }
            else
            {
                trackingModel.Value = trackingSubtitile;
            }

            data.Add(trackingModel);
        }

        if (model.CanTransferOwnership)
        {
            // Always shown as complete, because it is an action row rather than a setup step.
            var transferModel = new ReviewItemModel
            {
                IsComplete = true,
                Label = Text.Common.OwnershipTransfer,
                Value = Text.Common.OwnershipTransferSubtitle,
                EventHandler = transfer_Tapped,
            };

            data.Add(transferModel);
        }

        return data.ToArray();
    }
}
