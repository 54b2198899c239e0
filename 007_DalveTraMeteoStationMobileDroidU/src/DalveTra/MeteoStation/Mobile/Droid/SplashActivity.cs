/*
 * Launcher splash screen that prepares the app and hands over to MainActivity. OnCreate shows the
 * splash layout, runs platform setup, and queues StartUp on a pool thread. StartUp loads
 * preferences and language, picks a loading message from the stored installation token, refreshes
 * the session token, and then either forwards to MainActivity or stays on the splash showing an
 * error. Every view change goes through RunOnUiThread, and NoHistory drops the splash from the
 * back stack once it is left.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.Models;

namespace DalveTra.MeteoStation.Mobile.Droid
{
    [Activity(Label = "Meteobot Nitro", Theme = "@style/Theme.Splash", Icon = "@mipmap/icon_app_nitro", MainLauncher = true, NoHistory = true)]

    public class SplashActivity : Activity
    {
        View splashView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            splashView = LayoutInflater.FromContext(LayoutInflater.Context).Inflate(DalveTra.MeteoStation.Mobile.Droid.Resource.Layout.activity_splash, null);
            SetContentView(splashView);
            // Called before StartUp is queued, so it has finished before any background startup
            // step runs.
            Setup.InitFromSplash(this, savedInstanceState);
            // StartUp runs off the UI thread so OnCreate returns without waiting on the awaited
            // storage and token calls.
            ThreadPool.QueueUserWorkItem(StartUp, savedInstanceState);
        }

        void StartActivityWithExtras(Type activityType)
        {
            // The incoming intent's extras are copied so whatever launched the app reaches
            // MainActivity unchanged.
            Intent intent = new Intent(this, typeof(MainActivity));
            intent.PutExtras(this.Intent);
            intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);

            if (Intent.Flags.HasFlag(ActivityFlags.LaunchedFromHistory))
            {
                // SetFlags replaces the earlier flags, so in this case the forwarded intent
                // carries only LaunchedFromHistory, without SingleTop or NewTask.
                intent.SetFlags(ActivityFlags.LaunchedFromHistory);
            }
            StartActivity(intent);
        }

        internal static async Task InitializeForProcessStartAsync()
        {
            // Preferences must be initialized before the language setting is read; the locale
            // changes only when a language is stored.
            await UserPreferencesService.InitAsync();

            Language? language = LanguageUtils.GetLanguageSettings();
            if (language.HasValue)
            {
                LanguageUtils.SetLocale(language.Value);
            }
        }

        async void StartUp(object state)
        {
            await InitializeForProcessStartAsync();

            TextView txtLoadingMessage = splashView.FindViewById<TextView>(Resource.Id.txtLoadingMessage);

            bool hasProfileStored = await IdentityServiceHelper.HasInstallationTokenAsync();
            string startUpMessage = hasProfileStored ? AppResources.StartUpMessageProfile : AppResources.StartUpMessage;
            RunOnUiThread(() => { txtLoadingMessage.SetText(startUpMessage, TextView.BufferType.Normal); });

            StatusModel loadStatus = await TokenServiceHelper.RefreshSessionToken();

            // The branches are tried in order: an initialized session shows the welcome text, a
            // rejected token still continues with an empty message, and offline mode continues
            // with the offline text.
            if (TokenServiceHelper.HasSessionTokenInitialized)
            {
                RunOnUiThread(() =>
                {
                    txtLoadingMessage.SetText(AppResources.WelcomeBack, TextView.BufferType.Normal);
                    StartActivityWithExtras(typeof(MainActivity));
                });
            }
            else if (TokenServiceHelper.HasSessionTokenRejected)
            {
                RunOnUiThread(() =>
                {
                    txtLoadingMessage.SetText(string.Empty, TextView.BufferType.Normal);
                    StartActivityWithExtras(typeof(MainActivity));
                });
            }
            else if (App.AllowOffline)
            {
                RunOnUiThread(() =>
                {
                    txtLoadingMessage.SetText(AppResources.StartUpOffline, TextView.BufferType.Normal);
                    StartActivityWithExtras(typeof(MainActivity));
                });
            }
            else
            {
                // This is the only path that does not navigate: the loading text is hidden, the
                // status message is shown, and the user stays on the splash.
                TextView txtErrorMessage = splashView.FindViewById<TextView>(Resource.Id.txtErrorMessage);

                RunOnUiThread(() =>
                {
                    txtLoadingMessage.Visibility = ViewStates.Invisible;
                    txtErrorMessage.SetText(loadStatus.Message, TextView.BufferType.Normal);
                });
            }
        }

        void InitializeAnalytics()
        {
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            // Starts the logo's frame animation on each focus change; the cast requires the
            // image's drawable to be an AnimationDrawable.
            RunOnUiThread(() =>
            {
                ImageView progressLogo = FindViewById<ImageView>(Resource.Id.imgLoadingAnimation);
                var progressDrawable = (Android.Graphics.Drawables.AnimationDrawable)progressLogo.Drawable;
                progressDrawable.Start();
            });
        }

    }
}
