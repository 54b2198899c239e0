using CommunityToolkit.Mvvm.Messaging;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Account;

namespace DalveTra.MeteoStation.Mobile.UI.Account;
using Common = DalveTra.MeteoStation.Localization.Text.Common;

public partial class RegisterWizardPage : BaseContentPage
{
    private AccountRegisterWizardService service;

    /// <summary>
    /// Wires the wizard's navigation events; AutoTransition is off in XAML, so every forward and
    /// backward move is made by these handlers.
    /// </summary>
    public RegisterWizardPage()
    {
        InitializeComponent();

        stepper.NextPageRequested += RegisterWizardPage_NextPageRequested;
        stepper.PreviousPageRequested += RegisterWizardPage_PreviousPageRequested;
        stepper.FinishRequested += RegisterWizardPage_FinishRequested;

        // One service instance holds the contact details and installation token across all steps,
        // so Confirm sends what the earlier register call stored.
        service = new AccountRegisterWizardService();
    }

    private async void RegisterWizardPage_FinishRequested(object sender, System.EventArgs e)
    {
        // Replace the wizard with the start-up page.
        await this.ReplaceWithStartUpPage();
    }

    private void RegisterWizardPage_PreviousPageRequested(object sender, CancelEventArgs e)
    {
        // If phone confirmation is not required then, when user presses back key, 
        // then instead of going to PageConfirm we need to move to page PageEmail.
        var currentPage = stepper.CurrentStep;
        StepView nextScreen = null;
        // After email registration the phone page may be skipped, so back from the confirm page
        // returns to the email page unless phone confirmation is in effect.
        if (currentPage is ConfirmPage && !service.IsPhoneConfirmation)
        {
            nextScreen = pageEmail;
        }

        if (nextScreen != null)
        {
            stepper.TransitionBackwards(nextScreen);
        }
        else
        {
            stepper.TransitionBackwards();
        }
    }

    private async void RegisterWizardPage_NextPageRequested(object sender, CancelEventArgs e)
    {
        var stepPage = stepper.CurrentStep;
        bool isSuccess = true;
        StepView nextPage = null;
        // Steps are matched by instance for the email and phone pages but by type for the confirm
        // page.
        if (stepPage == pageEmail)
        {
            var email = pageEmail.ContactInfo;
            StatusModel<ConfirmModel> registerResponse = await service.RegisterByEmail(email);
            isSuccess = registerResponse.Success;

            // Email confirmation 
            if (isSuccess && service.IsSecondaryContactNeeded)
            {
                pageConfirm.LabelText = Common.ConfirmAccountPhoneLabel;
            }
            else
            {
                pageConfirm.LabelText = Common.ConfirmAccountEmailLabel;
                nextPage = pageConfirm;
            }

            // Runs even on failure; SetSecurityCodeLabel tolerates a null response or null data.
            SetSecurityCodeLabel(registerResponse);
        }
        else if (stepPage == pagePhone)
        {
            StatusModel<ConfirmModel> registerResponse = await service.RegisterByPhoneNumber(pagePhone.ContactInfo, pagePhone.RegionCode, pagePhone.IsTechnicalSupportRequested, pagePhone.IsProductInformationRequested, pagePhone.LeadSource);
            isSuccess = registerResponse.Success;

            SetSecurityCodeLabel(registerResponse);
        }
        else if (stepPage is ConfirmPage)
        {
            // The confirm call reuses the installation token and contact preference recorded by
            // the last successful register call.
            var securityCode = (stepPage as ConfirmPage).SecurityCode;
            isSuccess = await service.Confirm(securityCode);
            if (isSuccess)
            {
                // Save Identity Service Token retreived via installation/register
                // For Phone/Email validation mode user will be logged-in account
                // For DefaultAccount after confirmation user logged-in default account
                IdentityServiceHelper.SaveTokenAsync(service.InstallationToken);
            }
        }

        // Setting Cancel keeps the user on the current step; the message comes from the service's
        // last call.
        e.Cancel = !isSuccess;
        if (e.Cancel)
        {
            // Shows message on current page (only if call is not successful)
            stepPage.Message = service.LastMessage;
        }
        else if (nextPage != null)
        {
            // In case of Email confirmation we don't need phone detail page.
            stepper.TransitionForwards(nextPage);
        }
        else
        {
            stepper.TransitionForwards();
        }

        // Runs on every path, success or failure, so the step's busy indicator always ends.
        stepPage.StopActivity();
    }

    /// <summary>
    /// A non-empty server label overrides the label chosen above; hints are replaced, or cleared
    /// when the server sends none.
    /// </summary>
    private void SetSecurityCodeLabel(StatusModel<ConfirmModel> registerResponse)
    {
        // Gets value only if account related message, otherwise confirmation page will remain unchanged
        if (!string.IsNullOrEmpty(registerResponse?.Data?.SecurityCodeLabel))
        {
            // If there is no suitable message retreived from service then keep current label
            pageConfirm.LabelText = registerResponse?.Data?.SecurityCodeLabel ?? pageConfirm.LabelText;
        }

        // Hints are copied into a new collection rather than kept as the response's own instance.
        pageConfirm.Hints = registerResponse?.Data?.Hints != null ? new(registerResponse?.Data?.Hints) : null;
    }
}
