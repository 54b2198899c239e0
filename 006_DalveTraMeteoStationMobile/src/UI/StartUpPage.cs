/*
 * Shows a connecting screen and refreshes the session token on a background task each time the
 * page appears. The result is handled on the main thread. On success it uploads the user's
 * culture, runs a telemetry inspection and replaces itself with the main page. An invalid
 * installation token opens the registration wizard. Other failures either continue offline or show
 * the error with a retry button, which repeats the same flow.
 */
using System;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartUpPage : BaseContentPage
    {
        /// <summary>
        /// Holds the task from the latest Connect call; each call overwrites it and nothing here
        /// awaits it.
        /// </summary>
        Task loginTask;

        private void UploadUserLoginPreferences()
        {
            // Not awaited, so navigation goes ahead without waiting for the culture upload; the
            // service is disposed only after the update completes.
            ETask.Run(async () =>
            {
                using (var service = new UserLoginPreferenceService(TokenServiceHelper.SessionToken))
                {
                    var cult = DependencyService.Get<ILocalizeService>().GetCurrentCultureInfo();
                    if (cult != null)
                    {
                        await service.UpdateUserCulture(cult.Name);
                    }
                }
            });
        }

        public StartUpPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to this page starts another token refresh.
            Connect();
        }

        private void Connect()
        {
            // Resets to the connecting state, undoing whatever the failure branch showed.
            lblMessage.IsVisible = true;
            lblErrorMessage.IsVisible = false;
            activityIndicator.IsVisible = true;
            activityIndicator.IsRunning = true;
            btnRetry.IsVisible = false;

            loginTask = ETask.Run(async () =>
            {
                var result = await TokenServiceHelper.RefreshSessionTokenInternal();

                // The result arrives on a background task, so label and navigation changes are
                // marshalled to the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.Success)
                    {
                        UploadUserLoginPreferences();
                        TelemetryServiceHelper.Inspection();
                        await this.ReplaceWithMainPage();
                    }
                    else
                    {
                        // Data can be null on failure, so it is checked before reading the flag.
                        if (result.Data != null && result.Data.IsInstallationTokenInvalid)
                        {
                            await this.ReplaceWith<Account.RegisterWizardPage>();
                        }
                        else
                        {
                            if (App.AllowOffline)
                            {
                                lblMessage.Text = AppResources.StartUpOffline;
                                // A short pause lets the offline message appear before navigating
                                // away.
                                await Task.Delay(300);
                                await this.ReplaceWithMainPage();
                            }
                            else
                            {
                                lblErrorMessage.Text = result.Message;

                                lblMessage.IsVisible = false;
                                lblErrorMessage.IsVisible = true;
                                activityIndicator.IsVisible = false;
                                activityIndicator.IsRunning = false;
                                btnRetry.IsVisible = true;
                            }
                        }

                    }
                });

            });

        }

        protected void btnRetry_Clicked(object sender, EventArgs e)
        {
            Connect();
        }
    }
}
