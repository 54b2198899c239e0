/*
 * Sends the edited calibration to the device when the stepper asks to finish, then chooses where
 * to go next. The public constructor chains to the private one, so the finish handler is wired
 * before the model is loaded. If the call fails, finishing is cancelled and the service message is
 * shown on the step. If it succeeds, navigation depends on whether this is the first calibration
 * and on the network type.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Mobile.UI.MeteoStation.Network;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Calibration
{
    public partial class CalibrationWizardPage : CommonContentPage
    {
        #region Private Variables

        private bool isInitialCalibration;
        private DeviceCalibrationService service;
        private DeviceConfigurationSummary summary;

        #endregion

        private CalibrationWizardPage()
        {
            InitializeComponent();
            stepper.FinishRequested += CalibrationWizardPage_FinishRequested;
        }

        public CalibrationWizardPage(DeviceConfigurationSummary model, bool isInitialCalibration)
            : this()
        {
            this.isInitialCalibration = isInitialCalibration;
            service = new DeviceCalibrationService(TokenServiceHelper.SessionToken, model.DeviceID);
            summary = model;
            calibrationPage.SetModel(model?.Calibration);
        }

        private async void CalibrationWizardPage_FinishRequested(object sender, CancelEventArgs e)
        {
            var step = stepper.CurrentStep;

            var success = true;

            // On any other step, or when the page returns no model, nothing is sent and success
            // stays true, so finishing goes ahead.
            if (step == calibrationPage && calibrationPage.GetModel() is { } model)
            {
                step.StartActivity();
                success = (await service.Calibrate(model)).Success;
            }

            step.StopActivity();

            // Cancelling keeps the wizard open on the current step so the user can retry.
            e.Cancel = !success;

            if (e.Cancel)
            {
                step.Message = service.LastMessage;
            }
            else if (isInitialCalibration)
            {
                // First calibration over Ethernet continues into the setup wizard, seeded with
                // this summary and its last transmission time; any other or missing connection
                // type goes to the map.
                if (summary?.Network?.ConnectionType == NetworkConnectionType.Ethernet)
                {
                    await this.ReplaceWith(new SetupWizardPage() { Model = new() { Device = summary, InitialTransmissionTimestamp = summary?.LastTransmission } });
                }
                else
                {
                    await this.ReplaceWith<MeteoMapPage>();
                }
            }
            else
            {
                // Recalibrations just return to the previous page.
                await Navigation.TPopAsync();
            }
        }
    }
}
