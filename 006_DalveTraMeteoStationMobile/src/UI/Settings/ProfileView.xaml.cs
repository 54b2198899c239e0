/*
 * Loads the signed-in user's contact preferences from the profile service the first time the view
 * is attached to a parent. It shows them in the email label, the phone number view and the
 * communication preference view, and keeps the loaded copy. Save reads the controls back into a
 * new model and calls the service only when the phone number or either request flag differs from
 * that copy.
 */
using System;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Settings
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ProfileView : BaseContentView
	{
        private bool isInitialized;
        /// <summary>
        /// Preferences as last loaded, used as the baseline for the change check in Save; null
        /// before the load finishes or when the load returns nothing.
        /// </summary>
        private ContactPreferenceModel initialPreferences;

        public ProfileView ()
		{
			InitializeComponent ();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet ();

            // Removal from a parent also raises this override, so only attachment triggers
            // loading.
            if (Parent == null)
                return;

            InitializeIfNecessary ();
        }

        private void InitializeIfNecessary ()
        {
            if (isInitialized)
                return;

            IsActivityRunning = true;
            // Set before the load starts so a later re-parenting never starts a second load. If
            // the load returns null, the flag is cleared and the activity indicator turned off,
            // so a later re-parenting retries the load.
            isInitialized = true;

            // The load runs off the UI thread, and both outcomes marshal back with
            // BeginInvokeOnMainThread because they touch controls and the shared flag.
            ETask.Run (async () =>
            {
                initialPreferences = await GetProfileData ();

                if (initialPreferences != null)
                {
                    Device.BeginInvokeOnMainThread (() =>
                    {
                        SetProfileDataUI (initialPreferences);
                        IsActivityRunning = false;
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread (() =>
                    {
                        isInitialized = false;
                        IsActivityRunning = false;
                    });
                }
            });
        }

        public async Task<StatusModel> Save ()
        {
            var preferences = GetProfileDataUI ();

            if (preferences == null)
            {
                return new StatusModel
                {
                    Success = true
                };
            }

            // If nothing was changed on the profile, do not call the API.
            if (preferences.PhoneNumber == initialPreferences?.PhoneNumber &&
                preferences.IsProductInformationRequested == initialPreferences?.IsProductInformationRequested &&
                preferences.IsTechnicalSupportRequested == initialPreferences?.IsTechnicalSupportRequested)
                return new StatusModel
                {
                    Success = true
                };

            // Reached only when the phone number or a request flag differs, so a change to the
            // email or region code alone is not sent.
            return await SetProfileData(preferences);
        }

        private async Task<ContactPreferenceModel> GetProfileData()
        {
            // A new service is created with the current session token on each call and disposed
            // once the awaited call completes.
            using (var service = new ProfileService(TokenServiceHelper.SessionToken))
            {
                return await service.GetContactPreference();
            }
        }

        /// <summary>
        /// Returns the service's status, which Save passes straight to its caller.
        /// </summary>
        private async Task<StatusModel<ContactPreferenceModel>> SetProfileData(ContactPreferenceModel model)
        {
            using (var service = new ProfileService(TokenServiceHelper.SessionToken))
            {
                return await service.SetContactPreference(model);
            }
        }

        private ContactPreferenceModel GetProfileDataUI()
        {
            // Builds a new model from the current control values on every call.
            return new ContactPreferenceModel()
            {
                Email = lblEmail.Text,
                PhoneNumber = phoneNumberView.GetFullPhoneNumber(),
                PhoneNumberRegionCode = phoneNumberView.RegionCode,
                IsTechnicalSupportRequested = communicationPreferenceView.IsTechnicalSupportRequested,
                IsProductInformationRequested = communicationPreferenceView.IsProductInformationRequested,
            };
        }

        private void SetProfileDataUI(ContactPreferenceModel model)
        {
            // A null model leaves the controls unchanged.
            if (model != null)
            {
                lblEmail.Text = model.Email;
                phoneNumberView.SetFullPhoneNumber(model);
                communicationPreferenceView.IsTechnicalSupportRequested = model.IsTechnicalSupportRequested;
                communicationPreferenceView.IsProductInformationRequested = model.IsProductInformationRequested;
            }
        }
    }
}
