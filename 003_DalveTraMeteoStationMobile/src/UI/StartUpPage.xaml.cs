/*
 * Shows a startup screen that, each time the page appears or retry is tapped, resets its message,
 * spinner and retry button, optionally awaits the PreLogin callback, and then refreshes the
 * session token. On success it uploads the push token and culture in the background, runs the
 * telemetry inspection, replaces itself with the main page and raises Connected. An invalid
 * installation token updates the widgets and routes to the registration wizard. Any other failure
 * goes to the main page when offline use is allowed, and otherwise shows the error with a retry
 * button.
 */
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;

namespace DalveTra.MeteoStation.Mobile.UI;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class StartUpPage : BaseContentPage
{
    /// <summary>
    /// Reassigned on every Connect call and never awaited here.
    /// </summary>
    private Task startUpTask;

    /// <summary>
    /// When set, a false result ends startup at the three-dot message, with the spinner still
    /// running and no retry button.
    /// </summary>
    public Func<Task<bool>> PreLogin { get; set; } = null;

    public event EventHandler Connected;

    public StartUpPage()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        Connect();
    }

    private void Connect()
    {
          LanguageUtils.InitializeLocalization();

        lblMessage.Text = AppResources.StartUpMessage;
        lblMessage.IsVisible = true;
        lblErrorMessage.IsVisible = false;
        activityIndicator.IsVisible = true;
        activityIndicator.IsRunning = true;
        btnRetry.IsVisible = false;

        startUpTask = Extensions.ETask.Run(async () =>
        {
            if (PreLogin != null)
            {
                // PreLogin runs on the main thread because it starts from a background task and
                // may touch the UI.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // The dots track progress: one while PreLogin runs, two after it succeeds,
                    // three after it fails.
                    lblMessage.Text = string.Join(" ", [AppResources.StartUpMessage, "."]);

                    var res = await PreLogin();

                    if (res == true)
                    {
                        lblMessage.Text = string.Join(" ", [AppResources.StartUpMessage, ".", "."]);

                        Extensions.ETask.Run(Login);
                    }
                    else
                    {
                        lblMessage.Text = string.Join(" ", [AppResources.StartUpMessage, ".", ".", "."]);
                    }
                });
            }
            else
            {
                await Login();
            }
        });
    }

    private void UploadUserLoginPreferences()
    {
        Extensions.ETask.Run(async () =>
        {
            // Disposed when the lambda ends, after both updates have been awaited.
            using var preferenceService = new UserLoginPreferenceService(TokenServiceHelper.SessionToken);

            string pushToken = await DependencyService.Get<Platform.IFirebaseSubscriptionService>().GetTokenAsync();

            if (!string.IsNullOrEmpty(pushToken))
            {
                await preferenceService.UpdatePushNotificationToken(pushToken);
            }

            var userCulture = DependencyService.Get<Platform.ILocalizeService>().GetCurrentCultureInfo();

            if (userCulture!= null)
            {
                await preferenceService.UpdateUserCulture(userCulture.Name);
            }
        });
    }
 
    private async Task Login()
    {
        // The refresh is awaited off the UI thread, and every branch below runs on the main thread
        // because each one changes controls or navigates.
        var tokenResult = await TokenServiceHelper.RefreshSessionTokenSingleton();

        MainThread.BeginInvokeOnMainThread(async () =>
        {
            if (tokenResult.Success)
            {
                UploadUserLoginPreferences();

                TelemetryServiceHelper.Inspection();

                await Extensions.EPage.ReplaceWithMainPage(this);

                // Raised only on the success path and only after navigation; the offline path does
                // not raise it.
                Connected?.Invoke(this, EventArgs.Empty);
            }
            else if (tokenResult.Data != null && tokenResult.Data.IsInstallationTokenInvalid == true)
            {
                var widgetManager = DependencyService.Get<Platform.IWidgetManager>();
                if (widgetManager != null)
                    await widgetManager.UpdateAll();

                await Extensions.EPage.ReplaceWith<Account.RegisterWizardPage>(this);
            }
            else if (App.AllowOffline)
            {
                lblMessage.Text = AppResources.StartUpOffline;
                // The short pause lets the offline message show before navigation.
                await Task.Delay(300);

                await Extensions.EPage.ReplaceWithMainPage(this);
            }
            else
            {
                // Puts the page into its failure state; btnRetry_Clicked calls Connect again,
                // which resets these controls.
                lblErrorMessage.Text = tokenResult.Message;
                lblMessage.IsVisible = false;
                lblErrorMessage.IsVisible = true;
                activityIndicator.IsVisible = false;
                activityIndicator.IsRunning = false;
                btnRetry.IsVisible = true;
            }
        });
    }


    protected void btnRetry_Clicked(object sender, EventArgs e)
    {
        Connect();
    }
}
