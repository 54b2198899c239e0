/*
 * Runs a two-step wizard that sets a device's position: the first step picks a location on a map,
 * the second names it, and then the position is sent to the server. The stepper raises next and
 * previous events. The next handler checks the current step, fills the shared request model, and
 * then either cancels the transition with the service's message or moves forward. When no initial
 * location was given, a successful save goes on to the device's initial calibration. Otherwise the
 * page cleans up and pops itself.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.MeteoStation.Calibration;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Position;

public partial class PositionWizardPage : CommonContentPage
{
    /// <summary>
    /// Makes stepper.InitializeOnAppearing run only once, because OnAppearing fires again each time
    /// the page reappears.
    /// </summary>
    bool isInitialized;

    /// <summary>
    /// Null means first-time setup, so after saving the wizard continues to calibration instead of
    /// popping back.
    /// </summary>
    Location initialLocation;

    DevicePositionWizardService service;
    DevicePositionRequest? model;

    public PositionWizardPage(int deviceID, Location? initialLocation)
    {
        InitializeComponent();

        this.initialLocation = initialLocation;

        stepper.NextPageRequested += PositionWizardPage_NextPageRequested;
        stepper.PreviousPageRequested += PositionWizardPage_PreviousPageRequested;

        service = new DevicePositionWizardService(TokenServiceHelper.SessionToken, deviceID);
        model = new DevicePositionRequest();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (!isInitialized)
        {
            isInitialized = true;
            stepper.InitializeOnAppearing();
        }

        // Runs on every appearance, so the map step gets the initial location again each time the
        // page shows.
        if (initialLocation != null)
        {
            currentLocationPage.SetSelectedLocation(SelectedLocationModel.Source.MapManipulation, initialLocation, null);
        }
    }

    protected override void CleanUp()
    {
        base.CleanUp();

        currentLocationPage.CleanUp();
    }

    void PositionWizardPage_PreviousPageRequested(object? sender, CancelEventArgs e)
    {
        stepper.TransitionBackwards();
    }

    async void PositionWizardPage_NextPageRequested(object? sender, CancelEventArgs e)
    {
        var stepPage = stepper.CurrentStep;
        bool isSuccessful = true;

        if (stepPage is CurrentLocationPage)
        {
            var selectedLocation = (stepPage as CurrentLocationPage).SelectedLocation;

            if (selectedLocation == null)
            {
                // Cancelling keeps the stepper on the map step, and StopActivity ends the busy
                // state before the early return.
                e.Cancel = true;
                stepPage.StopActivity();
                return;
            }

            model.Location = selectedLocation.Location;

            // A name is looked up only when the selection has none, and the result pre-fills the
            // name step.
            if (string.IsNullOrEmpty(selectedLocation.Name))
            {
                bool tryBackupGeocoding = false;
                PlaceModel place = null;

                try
                {
                    // On Android the page's place service is tried first. On other platforms, or
                    // if that call throws, reverse geocoding through GeocodingService is used
                    // instead.
                    if (OperatingSystem.IsAndroid())
                    {
                        place = await currentLocationPage.PlaceService.GetPlace(selectedLocation.Location);
                    }
                    else
                    {
                        tryBackupGeocoding = true;
                    }
                }
                catch
                {
                    tryBackupGeocoding = true;
                }

                if (tryBackupGeocoding)
                {
                    try
                    {
                        using var backupGeocoding = new GeocodingService(TokenServiceHelper.SessionToken);
                        var results = await backupGeocoding.ReverseGeocode(selectedLocation.Location);
                        // Only the first reverse-geocoding string is used, and it is copied into
                        // every text field of the place. Any failure is swallowed, which leaves
                        // LocationName null.
                        var result = results.FirstOrDefault();

                        if (result != null)
                        {
                            place = new PlaceModel
                            {
                                Text = result,
                                FullText = result,
                                PrimaryText = result,
                                SecondaryText = result
                            };
                        }
                    }
                    catch { }
                }

                nameLocationPage.LocationName = place?.Text;
            }
            else
            {
                nameLocationPage.LocationName = selectedLocation.Name;
            }

            // The map step succeeds once a location exists, even if no name was found.
            isSuccessful = true;
        }
        else if (stepPage is NameLocationPage)
        {
            model.Name = (stepPage as NameLocationPage).LocationName;

            // model.Location was set by the map step, so this step depends on that one having run
            // first.
            var result = await service.Position(model.Location, model.Name);

            isSuccessful = result.Success;

            if (isSuccessful)
            {
                if (initialLocation == null)
                {
                    DeviceConfigurationSummary summary;

                    using (var setupService = new DeviceSetupService(TokenServiceHelper.SessionToken))
                    {
                        // The summary is handed to the calibration wizard, which starts as an
                        // initial calibration.
                        summary = (await setupService.GetConfigurationSummary(service.DeviceID)).Data;
                    }

                    // Go to calibration
                    var calibrationWizardPage = new CalibrationWizardPage(summary, isInitialCalibration: true);

                    await this.ReplaceWith(calibrationWizardPage);
                }
                else
                {
                    CleanUp();

                    // Pop up this page if it's not the first time
                    await Navigation.TPopAsync();
                }
            }
        }

        // e.Cancel tells the stepper whether to stay on the current step. On a failed save, the
        // step shows the service's last message.
        e.Cancel = !isSuccessful;

        if (e.Cancel)
        {
            stepPage.Message = service.LastMessage;
        }
        else
        {
            stepper.TransitionForwards();
        }

        // Runs on both outcomes to clear the step's activity state.
        stepPage.StopActivity();
    }
}
