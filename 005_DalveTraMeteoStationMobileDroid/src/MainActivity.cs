using static Microsoft.Maui.ApplicationModel.Platform;
using Microsoft.Maui;
using AndroidApp = Android.App.Application;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI;
using DalveTra.MeteoStation.Mobile.Models.Messages;
using static Android.OS.PowerManager;
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Extensions;
using ETask = DalveTra.MeteoStation.Mobile.Extensions.ETask;
using CommunityToolkit.Mvvm.Messaging;
using Permissions = DalveTra.MeteoStation.Mobile.Platform.Permissions;

namespace DalveTra.MeteoStation.Mobile.Droid
{
    using Common = DalveTra.MeteoStation.Localization.Text.Common;

    [Register(AppPackageName + ".MainActivity")]
    [Activity(
        Label = Label,
        Icon = Icon,
        MainLauncher = true,
        Exported = true,
        LaunchMode = LaunchMode.SingleTop,
        Theme = CustomTheme,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
        Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
        DataSchemes = new[] { Scheme })]
    public class MainActivity : MauiAppCompatActivity
    {
        //The magic of intent filters is that we can specify this as a new URI scheme for our app to capture and manage
        internal const string Label = "Meteobot";
        // These constants feed the attributes above, so the launcher label, icon, deep-link scheme
        // and registered class names all change with them.
        internal const string Icon = "@mipmap/icon_app";
        internal const string Scheme = "meteobot";
        internal const string CustomTheme = "@style/MeteobotTheme";
        internal const string AppPackageName = "biz.dalvetra.meteobot";

        public event StateEventHandler SavingState;
        /// <summary>
        ///  We override the OnCreate method here in our MainActivity and make a call to Setup.InitForms
        /// </summary>
        /// <param name="bundle"></param>
        protected async override void OnCreate(Bundle bundle)
        {
            // The window feature has to be requested before base.OnCreate sets up the content.
            SupportRequestWindowFeature((int)Android.Views.WindowFeatures.NoTitle);
            base.OnCreate(bundle);
            Setup.InitForms(this, bundle);
            // User preferences are loaded before the crash handlers are attached and before the
            // launch intent is handled.
            await Setup.InitializeUserPreferecensesForProcessStartAsync();
            // Here we ask the system to raise an event whenever it encounters an unhandled exception
            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException += TelemetryServiceHelper.TaskScheduler_UnobservedTaskException;
            // A cold start by a deep link or notification tap is handled here; later ones arrive
            // through OnNewIntent because of SingleTop.
            HandleIntent(Intent);
            #region update user push token
            // The current push token is saved on every start, which covers tokens that changed
            // while the activity was not running.
            ETask.Run(async () =>
            {
                string token = await Microsoft.Maui.Controls.DependencyService.Get<IFirebaseSubscriptionService>().GetTokenAsync();
                if (!string.IsNullOrEmpty(token))
                {
                    await UserLoginPreferenceServiceHelper.SaveRefreshedTokenAsync(token);
                }
                return;
            });
            #endregion
            CreateNotificationChannels();
            await new WidgetManager().UpdateAll();
        }

        protected override void OnNewIntent(Intent intent)
        {
            HandleIntent(intent, true);
        }
        private void HandleIntent(Intent intent, bool isOnNewIntent = false)
        {
            // An intent relaunched from Recents still carries its old extras, so it is ignored and
            // the link or alert is not handled again.
            if (intent is null ||
                intent.Flags.HasFlag(ActivityFlags.LaunchedFromHistory))
            {
                return;
            }
            ProcessLaunchArguments(intent);
        }

        internal static bool ProcessLaunchArguments(Intent intent)
        {
            // Deep links take precedence over notification extras; only one of the two is handled
            // per intent.
            if (!string.IsNullOrWhiteSpace(intent.Data?.EncodedSchemeSpecificPart))
            {
                string url = intent.Data?.ToString();
                if (Microsoft.Maui.Controls.Application.Current is App app)
                {
                    app.OpenUrl(url);
                }
                return true;
            }
            var notificationKey = GetNotificationArguments(intent);
            if (notificationKey.Any())
            {
                // Only the first "meteobot." extra is acted on; other matching keys are ignored.
                string key = notificationKey.First();
                string payload = intent.GetStringExtra(key);
                NotificationHelper.EnqueueAction(key, payload);
                MainPage.TryNavigateToPendingActionPage();
                return true;
            }
            return false;
        }

        internal static IEnumerable<string> GetNotificationArguments(Intent intent)
        {
            if (intent.Extras != null)
            {
                // Only extras whose keys begin with "meteobot." count as notification actions.
                return intent.Extras.KeySet().Where(x => x.StartsWith("meteobot.")).ToArray();
            }
            return Enumerable.Empty<string>();
        }
        void CreateNotificationChannels()
        {
            // Notification channels exist only from API 26.
            if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.O)
                return;
            var audioAttributes = new AudioAttributes.Builder()
                                .SetContentType(AudioContentType.Sonification)
                                .SetUsage(AudioUsageKind.Notification)
                                .Build();
            var androidResourcesPath = $"{ContentResolver.SchemeAndroidResource}://{PackageName}/{"Raw".ToLower()}/";
            var soundUriN1 = Android.Net.Uri.Parse(androidResourcesPath + "wx1");
            var soundUriN3 = Android.Net.Uri.Parse(androidResourcesPath + "wx3");
            var soundUriN3x3 = Android.Net.Uri.Parse(androidResourcesPath + "wx3x3");
            var notificationManager = GetSystemService(Context.NotificationService) as NotificationManager;
            // Channel for critically important alarms
            var criticalChannel = new NotificationChannel("AlarmsCritical", AppResources.MenuAlarms + $" ({Common.AlertLevelCritical})", NotificationImportance.Max);
            criticalChannel.SetSound(soundUriN3x3, audioAttributes);
            criticalChannel.SetShowBadge(true);
            notificationManager.CreateNotificationChannel(criticalChannel);
            // Channel for warning messages
            var warningChannel = new NotificationChannel("AlarmsWarning", AppResources.MenuAlarms + $" ({Common.AlertLevelWarning})", NotificationImportance.High);
            warningChannel.SetSound(soundUriN3, audioAttributes);
            warningChannel.SetShowBadge(true);
            notificationManager.CreateNotificationChannel(warningChannel);
            // Channel for normal notifications
            var normalChannel = new NotificationChannel("AlarmsNormal", AppResources.MenuAlarms + $" ({Common.AlertLevelGood})", NotificationImportance.Default);
            normalChannel.SetSound(soundUriN1, audioAttributes);
            normalChannel.SetShowBadge(true);
            notificationManager.CreateNotificationChannel(normalChannel);
            // Channel for share notifications doesn't have sound
            var shareChannel = new NotificationChannel("Share", AppResources.MenuMyShares, NotificationImportance.Default);
            notificationManager.CreateNotificationChannel(shareChannel);
        }

        private void DisposePlatformField()
        {
            // Reads the base class's private "_platform" field by reflection; if the field is not
            // found, nothing is disposed.
            FieldInfo fieldInfo = this.GetType().BaseType.GetField("_platform", BindingFlags.NonPublic | BindingFlags.Instance);
            if (fieldInfo != null)
            {
                (fieldInfo.GetValue(this) as IDisposable)?.Dispose();
            }
        }
        protected override void OnDestroy()
        {
            DisposePlatformField();
            AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironment_UnhandledExceptionRaiser;
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException -= TelemetryServiceHelper.TaskScheduler_UnobservedTaskException;
            base.OnDestroy();
        }
        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Subscribers can write to the bundle before the base class saves it.
            SavingState?.Invoke(this, new StateEventArgs(outState));
            base.OnSaveInstanceState(outState);
        }

        protected override void OnRestart()
        {
            base.OnRestart();
        }
        public class StateEventArgs : EventArgs
        {
            public StateEventArgs(Bundle state)
            {
                State = state;
            }
            public Bundle State { get; private set; }
        }
        public delegate void StateEventHandler(object sender, StateEventArgs e);
        private async void AndroidEnvironment_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            await TelemetryServiceHelper.Error(e.Exception);
        }
        private async void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            await TelemetryServiceHelper.Error(System.Convert.ToString(e.ExceptionObject));
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
#if ANDROID
            Microsoft.Maui.ApplicationModel.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
#endif
            // The permission is treated as granted when any entry in the results was granted.
            var granted = grantResults.Any(x => x == Android.Content.PM.Permission.Granted);
            switch (requestCode)
            {
                // Request code 1 means location and 2 means the camera, as PermissionService asks
                // for them.
                case PermissionService.LocationPermissionRequestCode:
                    NotifyPermission(DalveTra.MeteoStation.Mobile.Platform.Permissions.Location, granted);
                    break;
                case PermissionService.CameraPermissionRequestCode:
                    NotifyPermission(DalveTra.MeteoStation.Mobile.Platform.Permissions.Camera, granted);
                    break;
            }
        }

        private void NotifyPermission(DalveTra.MeteoStation.Mobile.Platform.Permissions permission, bool granted)
        {
            var message = new PermissionChangeMessage(permission, granted);
            WeakReferenceMessenger.Default.Send(message);
            // Sent twice: once to all subscribers and once on a channel token equal to the
            // permission's integer value.
            WeakReferenceMessenger.Default.Send(message, (int)message.Permission);
        }
    }
}
