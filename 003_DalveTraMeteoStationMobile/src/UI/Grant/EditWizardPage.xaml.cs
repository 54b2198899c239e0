/*
 * Lets the user pick grants on a review step and cancel them all in one service call when the
 * wizard finishes. The stepper is set up on the first appearance only. CleanUp detaches the finish
 * handler and cleans the review step.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.Grant;

namespace DalveTra.MeteoStation.Mobile.UI.Grant;

public partial class EditWizardPage : CommonContentPage
{
    bool isInitialized;
    GrantService service;

    public EditWizardPage()
    {
        InitializeComponent();
        stepper.FinishRequested += EditWizardPage_FinishRequested;
        service = new GrantService(global::DalveTra.MeteoStation.Mobile.Services.TokenServiceHelper.SessionToken);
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
        stepper.FinishRequested -= EditWizardPage_FinishRequested;
    }

    async void EditWizardPage_FinishRequested(object sender, CancelEventArgs e)
    {
        StepView stepPage = stepper.CurrentStep;

        if (stepPage == grantReviewListPage)
        {
            // With nothing selected no call is made: a validation message is shown and finish is
            // cancelled.
            if (grantReviewListPage.SelectedGrantIDs.Any())
            {
                StatusModel result = await service.Cancel(grantReviewListPage.SelectedGrantIDs);
                stepPage.Message = result.Message;

                //Cancel method if result not success, set message how is result
                e.Cancel = !result.Success;

                if (result.Success)
                {
                    // The selection is reset only after success, so a failed cancel keeps it for
                    // another try.
                    grantReviewListPage.Reset();
                }
            }
            else
            {
                stepPage.Message = global::DalveTra.MeteoStation.Mobile.Resources.AppResources.ValidationSelectAtLeastOneUser;
                e.Cancel = true;
            }
        }
    }
}
