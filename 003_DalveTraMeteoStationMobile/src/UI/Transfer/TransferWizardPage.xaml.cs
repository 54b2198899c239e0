/*
 * Runs the wizard that transfers a device's ownership to a name the user enters. The constructor
 * wires the stepper events, builds the transfer service from the session token and device ID, and
 * gives the input step the device's serial number. On the owner input step, a next request awaits
 * the transfer, then either records success and advances, or shows the failure message and cancels
 * navigation. Finishing pops this page.
 */
using System;
using System.ComponentModel;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferWizardPage : CommonContentPage
    {
        private DeviceTransferWizardService service;
        private DeviceConfigurationSummary model;

        public bool HasTransferredOwnership { get; set; }

        private async void TransferWizardPage_FinishRequested(object sender, CancelEventArgs e)
        {
            await Navigation.TPopAsync();
        }

        public TransferWizardPage(DeviceConfigurationSummary model)
        {
            InitializeComponent();
            stepper.NextPageRequested += TransferWizardPage_NextPageRequested;
            stepper.FinishRequested += TransferWizardPage_FinishRequested;
            this.model = model;
            service = new DeviceTransferWizardService(TokenServiceHelper.SessionToken, model.DeviceID);
            ownerInputPage.SerialNumber = model.SerialNumber;
        }

        private async void TransferWizardPage_NextPageRequested(object sender, CancelEventArgs e)
        {
            // Steps other than the owner input step keep this true, so their navigation is not
            // cancelled here.
            var isSuccessful = true;
            var stepPage = stepper.CurrentStep;
            if (stepPage == ownerInputPage)
            {
                var result = await service.Transfer(ownerInputPage.Name);
                if (result.Success)
                {
                    HasTransferredOwnership = true;
                    stepper.TransitionForwards();
                }
                else
                {
                    stepPage.Message = result.Message;
                    isSuccessful = false;
                }
            }

            // Activity stops on both success and failure, and on every other step.
            stepPage.StopActivity();

            e.Cancel = !isSuccessful;
        }
    }
}
