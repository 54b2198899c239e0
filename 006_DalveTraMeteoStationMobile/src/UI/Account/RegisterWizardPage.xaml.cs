/*
 * Runs a multi-step account registration wizard by handling its next, previous and finish events
 * with one shared AccountRegisterWizardService. Moving forward from the email or phone step
 * registers that contact, and moving forward from a confirm step submits the security code and
 * saves the installation token. A failed call cancels the move and shows the service's last
 * message on the current step. Finishing replaces the wizard with the start-up page.
 */
using System;
using System.ComponentModel;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Account
{
    /// <summary>
    /// Wizard page that consists of multiple pages.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterWizardPage : WizardPage
    {
        /// <summary>
        /// Holds registration state across steps, such as the confirmation mode and token, so every
        /// handler must use this one instance.
        /// </summary>
        private AccountRegisterWizardService service;

        public RegisterWizardPage()
        {
            InitializeComponent();

            NextPageRequested += RegisterWizardPage_NextPageRequested;
            PreviousPageRequested += RegisterWizardPage_PreviousPageRequested;
            FinishRequested += RegisterWizardPage_FinishRequested;

            service = new AccountRegisterWizardService();
        }

        private async void RegisterWizardPage_FinishRequested(object sender, EventArgs e)
        {
            await this.ReplaceWithStartUpPage();
        }
        private void RegisterWizardPage_PreviousPageRequested(object sender, CancelEventArgs e)
        {
            StepPage page = this.CurrentPage as StepPage;
            StepPage targetPage = null;

            // Going back from a confirm step that is not a phone confirmation jumps straight to
            // the email step instead of the adjacent one.
            if (page is ConfirmPage && !service.IsPhoneConfirmation)
                targetPage = pageEmail;

            if (targetPage != null)
                TransitionToPage(targetPage, false);
            else
                TransitionToAdjacentPage(false);
        }
        
        private async void RegisterWizardPage_NextPageRequested(object sender, CancelEventArgs e)
        {
            StepPage page = this.CurrentPage as StepPage;
            bool result = true;
            StepPage nextPage = null;

            if (page == pageEmail)
            {
                string emailAddress = pageEmail.ContactInfo;
                result = await service.RegisterByEmail(emailAddress);

                // When a second contact is needed, nextPage stays null, so the wizard moves to the
                // adjacent step and the confirm label is set for phone use. Otherwise it jumps
                // directly to the confirm step.
                if (result && service.IsSecondaryContactNeeded)
                {
                    pageConfirm.LabelText = AppResources.ConfirmAccountPhoneLabel;
                }
                else
                {
                    pageConfirm.LabelText = AppResources.ConfirmAccountEmailLabel;
                    nextPage = pageConfirm;
                }
            }
            else if (page == pagePhone)
            {
                result = await service.RegisterByPhoneNumber(pagePhone.ContactInfo, pagePhone.RegionCode, 
                    pagePhone.IsTechnicalSupportRequested,
                    pagePhone.IsProductInformationRequested,
                    pagePhone.LeadSource);
            }
            else if (page is ConfirmPage)
            {
                string securityCode = ((ConfirmPage)page).SecurityCode;
                result = await service.Confirm(securityCode);

                if (result)
                {
                    IdentityServiceHelper.SaveTokenAsync(service.InstallationToken);
                }
            }

            // A false result from any service call keeps the user on the current step.
            e.Cancel = !result;

            if (e.Cancel)
            {
                page.Message = service.LastMessage;
            }
            else
            {
                if (nextPage != null)
                    TransitionToPage(nextPage, true);
                else
                    TransitionToAdjacentPage(true);
            }

            // Runs on both the success and failure paths.
            page.StopActivity();
        }

    }
}
