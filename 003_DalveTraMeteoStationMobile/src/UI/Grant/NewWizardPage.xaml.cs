/*
 * Drives a step-by-step wizard for creating device access: choosing devices, an optional review of
 * existing grants, entering the recipient, and a finish step. The stepper raises previous and next
 * events, and each handler checks the current step to pick the transition, skipping the review
 * step when the device list reports nothing to review. On the recipient step, data from the device
 * list, review list and recipient page is combined into one create request sent through the
 * service. A failed check or a failed request sets the event's cancel flag. The handlers are
 * attached in the constructor and detached in CleanUp.
 */
using System.ComponentModel;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Grant;

namespace DalveTra.MeteoStation.Mobile.UI.Grant;

public partial class NewWizardPage : CommonContentPage
{
    /// <summary>
    /// OnAppearing runs every time the page is shown, so this flag limits stepper initialization to
    /// the first appearance.
    /// </summary>
    bool isInitialized = false;
    readonly GrantService service;

    public NewWizardPage()
    {
        InitializeComponent();

        stepper.PreviousPageRequested += NewWizardPage_PreviousPageRequested;
        stepper.NextPageRequested += NewWizardPage_NextPageRequested;

        // The service is created once, with the session token that exists when the page is
        // constructed.
        service = new(TokenServiceHelper.SessionToken);

        recipientInputPage.Alarms = true;
        recipientInputPage.Export = false;
        recipientInputPage.ExactLocation = false;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (!isInitialized)
        {
            isInitialized = true;
            stepper.InitializeOnAppearing();
        }
    }

    protected override void CleanUp()
    {
        base.CleanUp();
        grantReviewListPage.CleanUp();

        // Detaching here stops the stepper from calling this page's handlers after cleanup.
        stepper.PreviousPageRequested -= NewWizardPage_PreviousPageRequested;
        stepper.NextPageRequested -= NewWizardPage_NextPageRequested;
    }

    void NewWizardPage_PreviousPageRequested(object sender, CancelEventArgs e)
    {
        var currentPage = stepper.CurrentStep;
        if (currentPage == grantReviewListPage)
        {
            stepper.TransitionBackwards();
        }
        else if (currentPage == recipientInputPage)
        {
            // Going back returns to the review step only if it was visited; otherwise it jumps
            // straight to the device list.
            if (deviceListPage.NeedsReview)
            {
                stepper.TransitionBackwards();
            }
            else
            {
                stepper.TransitionBackwards(deviceListPage);
            }
        }
        else if (currentPage == finishPage)
        {
            // Leaving the finish page resets the device list and returns to it, not to the
            // recipient step.
            deviceListPage.Reset();
            stepper.TransitionBackwards(deviceListPage);
        }
    }

    async void NewWizardPage_NextPageRequested(object sender, CancelEventArgs e)
    {
        // Starts as success so that branches which only transition leave the event uncancelled;
        // any branch that sets false cancels the step change below.
        var isSuccessful = true;
        var stepPage = stepper.CurrentStep;
        if (stepPage == deviceListPage)
        {
            if (deviceListPage.NeedsReview)
            {
                grantReviewListPage.LoadItems(deviceListPage.ItemsForReview, deviceListPage.Model.PhoneNumber);
                stepper.TransitionForwards();
            }
            else if (deviceListPage.SelectedItems.Any())
            {
                stepper.TransitionForwards(recipientInputPage);
            }
            else
            {
                stepPage.Message = AppResources.ValidationSelectAtLeastOneStation;
                isSuccessful = false;

            }
        }
        else if (stepPage == grantReviewListPage)
        {
            if (grantReviewListPage.NeedsReview)
            {
                stepPage.Message = AppResources.ValidationSelectAtLeastOneUserPerStation;
                isSuccessful = false;
            }
            else
            {
                stepper.TransitionForwards();
            }
        }
        else if (stepPage == recipientInputPage)
        {
            var name = recipientInputPage.Name;
            var notes = recipientInputPage.Notes;
            var rights = recipientInputPage.Rights;
            var deviceIDs = deviceListPage.SelectedItems.Select(x => x.Device.ID).ToArray();
            // When the review step was skipped, no grants are cancelled, whatever the review list
            // still holds.
            var needsReview = deviceListPage.NeedsReview;
            var cancelGrantIDs = grantReviewListPage.SelectedGrantIDs.Where(_ => needsReview).ToArray();

            var model = new DeviceAccessCreateModel()
            {
                DeviceIDs = deviceIDs,
                CancelGrantIDs = cancelGrantIDs,
                RecipientUserName = name,
                GrantRights = rights,
                Notes = notes
            };

            var response = await service.Create(model);
            // The response message is shown on the step whether the request succeeded or failed.
            stepPage.Message = response.Message;
            isSuccessful = response.Success;

            if (isSuccessful)
            {
                stepper.TransitionForwards();
            }
        }
        else if (stepPage == finishPage)
        {
            await Navigation.TPopAsync();
        }

        // Runs after every branch, including failed checks and failed requests.
        stepPage.StopActivity();
        e.Cancel = !isSuccessful;
    }
}
