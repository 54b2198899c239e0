/*
 * Shows and edits the signed-in user's contact preferences: email, phone number with region, and
 * two communication opt-ins. When the view gets a parent, it loads the preferences once on a
 * background task through a profile service, then fills the controls on the main thread. A failed
 * load clears the flag so that the next attach retries. Save builds a model from the controls and
 * sends it only when it differs from what was loaded.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.Settings;

namespace DalveTra.MeteoStation.Mobile.UI.Settings;

public partial class ProfileView : BaseContentView
{
    /// <summary>
    /// Set before the load starts, so attaching the view again while a load is still running does
    /// not start a second one.
    /// </summary>
    bool isInitialized;
    ContactPreferenceModel? initialPreferences;

    public ProfileView()
    {
        InitializeComponent();
    }

    protected override void OnParentSet()
    {
        base.OnParentSet();

        // Parent is null when the view is detached, so there is nothing to load.
        if (Parent == null)
            return;

        InitializeIfNecessary();
    }

    void InitializeIfNecessary()
    {
        if (!isInitialized)
        {
            IsActivityRunning = true;
            isInitialized = true;
            
            ETask.Run(async () =>
            {
                // Kept as the baseline that Save compares against.
                initialPreferences = await GetProfileData();
                if (initialPreferences != null)
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        SetProfileDataUI(initialPreferences);
                        IsActivityRunning = false;
                    });
                else
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        // Cleared so that the next attach tries the load again.
                        isInitialized = false;
                        IsActivityRunning = false;
                    });
            });
        }
    }

    public async Task<StatusModel> Save()
    {
        var preference = GetProfileDataUI();
        // Email and region code are not compared, so a change to only those is not sent. If
        // loading failed, initialPreferences is null and each comparison is against null, so any
        // non-null value counts as a change.
        if (preference != null && 
            (preference.PhoneNumber != initialPreferences?.PhoneNumber
            || preference.IsProductInformationRequested != initialPreferences?.IsProductInformationRequested
            || preference.IsTechnicalSupportRequested != initialPreferences?.IsTechnicalSupportRequested))
        {
            return await SetProfileData(preference);
        }
        else
        {
            // Nothing changed, so it reports success without calling the service.
            return new StatusModel() { Success = true };
        }
    }

    async Task<ContactPreferenceModel?> GetProfileData()
    {
        // A new service is made for each call and disposed after its awaited result.
        using (var service = new ProfileService(TokenServiceHelper.SessionToken))
            return await service.GetContactPreference();
    }

    async Task<StatusModel<ContactPreferenceModel>> SetProfileData(ContactPreferenceModel model)
    {
        using (var service = new ProfileService(TokenServiceHelper.SessionToken))
            return await service.SetContactPreference(model);
    }

    ContactPreferenceModel GetProfileDataUI()
    {
        return new ContactPreferenceModel()
        {
            Email = lblEmail.Text,
            PhoneNumber = phoneNumberView.GetFullPhoneNumber(),
            PhoneNumberRegionCode = phoneNumberView.RegionCode,
            IsTechnicalSupportRequested = communicationPreferenceView.IsTechnicalSupportRequested,
            IsProductInformationRequested = communicationPreferenceView.IsProductInformationRequested,
        };
    }

    void SetProfileDataUI(ContactPreferenceModel model)
    {
        if (model != null)
        {
            lblEmail.Text = model.Email;
            phoneNumberView.SetFullPhoneNumber(model);
            communicationPreferenceView.IsTechnicalSupportRequested = model.IsTechnicalSupportRequested;
            communicationPreferenceView.IsProductInformationRequested = model.IsProductInformationRequested;
        }
    }
}
