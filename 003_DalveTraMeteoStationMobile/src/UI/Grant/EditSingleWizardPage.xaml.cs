/*
 * Loads one grant by id when the page first appears and fills the recipient step with its user
 * name, notes and three right switches. On finish it copies the edited rights and notes back into
 * that same model, saves it, and leaves the page if the save succeeds. The load runs off the UI
 * thread, and only the code that touches controls goes back to the main thread. The model field
 * stays null if the load yields no data, which also makes the finish handler skip the save.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Grant;

namespace DalveTra.MeteoStation.Mobile.UI.Grant;

public partial class EditSingleWizardPage : CommonContentPage
{
    /// <summary>
    /// Makes the load run only on the first appearance, not each time the page comes back into
    /// view.
    /// </summary>
    bool isInitialized;
    GrantService service;
    DeviceAccessModel model;
    int id;

    public EditSingleWizardPage(int id)
    {
        InitializeComponent();

        stepper.FinishRequested += EditSingleWizardPage_FinishRequested;

        service = new GrantService(global::DalveTra.MeteoStation.Mobile.Services.TokenServiceHelper.SessionToken);
        this.id = id;

        // The name is shown but cannot be edited, and the save below copies only rights and notes
        // into the model.
        recipientInputPage.IsNameReadOnly = true;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (!isInitialized)
        {
            isInitialized = true;
            // The spinner started here is stopped on both paths of the main-thread block,
            // including when no data arrived.
            _ = recipientInputPage.StartActivity();

            _ = ETask.Run(async () =>
            {
                //Fill
                StatusModel<DeviceAccessModel> ret = await service.Get(id);
                // Data is null when the call fails or returns nothing, so the main-thread block
                // below checks it before reading.
                model = ret?.Data;

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    if (model == null)
                    {
                        recipientInputPage.StopActivity();
                        return;
                    }

                    recipientInputPage.Name = model.UserName;
                    recipientInputPage.Notes = model.Notes;
                    // Each switch reflects one GrantRight bit; e.g. rights of Alarm|Export turn on
                    // Alarms and Export and leave ExactLocation off.
                    recipientInputPage.Alarms = model.GrantRights.HasFlag(GrantRight.Alarm);
                    recipientInputPage.Export = model.GrantRights.HasFlag(GrantRight.Export);
                    recipientInputPage.ExactLocation = model.GrantRights.HasFlag(GrantRight.ExactLocation);

                    recipientInputPage.StopActivity();
                });
            });
        }
    }

    async void EditSingleWizardPage_FinishRequested(object sender, CancelEventArgs e)
    {
        StepView stepPage = stepper.CurrentStep;

        // The save happens only on the recipient step and only after the model has loaded;
        // otherwise no call is made and e.Cancel is left as it is.
        if (stepPage == recipientInputPage && model != null)
        {
            _ = recipientInputPage.StartActivity();

            model.GrantRights = recipientInputPage.Rights;
            model.Notes = recipientInputPage.Notes;

            StatusModel result = await service.Edit(model);
            stepPage.Message = result.Message;

            e.Cancel = !result.Success;

            recipientInputPage.StopActivity();

            if (result.Success)
            {
                _ = await Navigation.TPopAsync();
            }
        }
    }
}
