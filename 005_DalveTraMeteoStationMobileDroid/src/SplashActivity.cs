/*
 * Shows a splash screen while the app initializes and decides whether to open MainActivity.
 * OnCreate inflates the splash layout, keeps it in splashView and queues StartUp on the thread
 * pool. StartUp loads user preferences and refreshes the session token. Then, on the UI thread, it
 * either starts MainActivity with the launch extras or leaves the splash showing an error.
 * NoHistory keeps this activity off the back stack once the user has left it.
 */
using System.Threading;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using System;

namespace DalveTra.MeteoStation.Mobile.Droid
{
    [Register(MainActivity.AppPackageName + ".SplashActivity")]
    [Activity(
        Label = MainActivity.Label,
        Icon = MainActivity.Icon,
        MainLauncher = false,
        NoHistory = true,
        Theme = "@style/Theme.Splash"
        )]
    public class SplashActivity : Activity
    {
        private View splashView;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.splashView = LayoutInflater.FromContext(LayoutInflater.Context).Inflate(Resource.Layout.splash, null);
            this.SetContentView(this.splashView);
            Setup.InitFormsFromSplash(this, savedInstanceState);
            #region Threading demo section
            // StartUp runs off the UI thread, so every view change inside it goes through
            // RunOnUiThread. The saved state is passed along, but StartUp does not read it.
            ThreadPool.QueueUserWorkItem(o => StartUp(o), savedInstanceState);
            #endregion
        }

        private void StartActivityWithExtras(Type activityType)
        {
            // All extras from the launch intent are copied so that notification keys reach
            // MainActivity.ProcessLaunchArguments.
            var intent = new Intent(this, typeof(MainActivity));
            intent.PutExtras(Intent);
            intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ReorderToFront);
            if (Intent.Flags.HasFlag(ActivityFlags.LaunchedFromHistory))
            {
                // SetFlags replaces the flags set above, so a relaunch from Recents carries only
                // LaunchedFromHistory. MainActivity.HandleIntent uses that flag to skip the old
                // extras.
                intent.SetFlags(ActivityFlags.LaunchedFromHistory);
            }
            StartActivity(intent);
        }

        /// <summary>
        /// Runs on a background thread: initializes the user preferences, refreshes the session token
        /// and then uses RunOnUiThread to update the UI upon completion.
        /// </summary>
        private async void StartUp(object state)
        {
            await Setup.InitializeUserPreferecensesForProcessStartAsync();
            TextView txtLoadingMessage = this.splashView.FindViewById<TextView>(Resource.Id.loadingMessage);
            var hasInstallationToken = await IdentityServiceHelper.HasInstallationTokenAsync();
            string startUpMessage = hasInstallationToken ? AppResources.StartUpMessageProfile : AppResources.StartUpMessage;
            this.RunOnUiThread(() => txtLoadingMessage.SetText(startUpMessage, TextView.BufferType.Normal));
            // The returned status is read only by the error branch below.
            StatusModel status = await TokenServiceHelper.RefreshSessionToken();

            // There are three outcomes. An initialized session shows a welcome text and opens
            // MainActivity. A rejected or absent installation token opens MainActivity with a
            // blank text. Any other case stays on the splash and shows status.Message.
            if (TokenServiceHelper.HasSessionTokenInitialized)
            {
                RunOnUiThread(() =>
                {
                    txtLoadingMessage.SetText(AppResources.WelcomeBack, TextView.BufferType.Normal);
                    StartActivityWithExtras(typeof(MainActivity));
                });
            }
            else if (TokenServiceHelper.HasInstallationTokenRejected || !hasInstallationToken)
            {
                RunOnUiThread(() =>
                {
                    txtLoadingMessage.SetText("", TextView.BufferType.Normal);
                    StartActivityWithExtras(typeof(MainActivity));
                });
            }
            else
            {
                TextView txtErrorMessage = this.splashView.FindViewById<TextView>(Resource.Id.errorMessage);

                this.RunOnUiThread(() =>
                {
                    txtLoadingMessage.Visibility = ViewStates.Invisible;
                    txtErrorMessage.SetText(status.Message, TextView.BufferType.Normal);
                });

            }
        }

        private void InitializeAnalytics()
        {
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            // The meteobot_animation view's drawable must be an AnimationDrawable for the cast to
            // succeed. The animation is started on every focus change, including when focus is
            // lost.
            RunOnUiThread(() =>
            {
                ImageView imageView = this.FindViewById<ImageView>(Resource.Id.meteobot_animation);
                var animationDrawable = (AnimationDrawable)imageView.Drawable;
                animationDrawable.Start();
                return;
            });
        }

    }
}
