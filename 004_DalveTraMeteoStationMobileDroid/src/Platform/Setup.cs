using System.Threading.Tasks;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.Droid.UI;

using Microsoft.Maui.Controls;

using Application = Android.App.Application;
using Resource = Android.Resource;
using Resources = DalveTra.MeteoStation.Mobile.Droid.Platform.Resources;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    /// <summary>
    /// Process-wide startup state. The activities and display values stay null or zero until the
    /// Init methods run.
    /// </summary>
    internal static class Setup
    {
        private const string GoogleApiKey = "YOUR_GOOGLE_API_KEY";

        private static bool isInitialized;

        private static bool isUserPreferenceInitialized;

        internal static SplashActivity SplashActivity { get; private set; }

        internal static MainActivity MainActivity { get; private set; }

        internal static float DisplayDensity { get; private set; }

        internal static float DisplayWidth { get; private set; }

        internal static float DisplayHeight { get; private set; }

        internal static void InitFormsFromSplash(SplashActivity activity, Bundle bundle)
        {
            // The splash sets up MAUI's platform alone; MainActivity repeats the init and adds
            // Places.
#if ANDROID
            Microsoft.Maui.ApplicationModel.Platform.Init(activity, bundle);
#endif

            SplashActivity = activity;
        }

        internal static void InitForms(MainActivity activity, Bundle bundle)
        {
#if ANDROID
            Microsoft.Maui.ApplicationModel.Platform.Init(activity, bundle);
#endif
            // Must happen before PlaceService.Initialize creates its client.
            global::Xamarin.GoogleAndroid.Libraries.Places.Api.Places.Initialize(activity.ApplicationContext, GoogleApiKey);

            MainActivity = activity;

            // Metrics are read once here, in the orientation current at start.
            var windowManager = Application.Context.GetSystemService(Android.Content.Context.WindowService).JavaCast<IWindowManager>();

            var metrics = new DisplayMetrics();
            windowManager.DefaultDisplay.GetMetrics(metrics);

            DisplayDensity = metrics.Density;
            DisplayWidth = metrics.WidthPixels;
            DisplayHeight = metrics.HeightPixels;

            // A non-null bundle means the activity is being recreated, so the map renderer
            // restores its saved state.
            if (bundle != null)
            {
                MeteoMapViewRendererState.RestoreState(bundle);
            }
        }

        /// <summary>
        /// Registers the Android implementations of the platform services that the shared app asks
        /// DependencyService for; runs before the MAUI app is created.
        /// </summary>
        internal static void RegisterPlatformServices()
        {
            DependencyService.Register<IAssets, Assets>();
            DependencyService.Register<IAudio, Audio>();
            DependencyService.Register<IBadgeService, BadgeService>();
            DependencyService.Register<ICameraService, CameraService>();
            DependencyService.Register<IDeviceInfoService, DeviceInfoService>();
            DependencyService.Register<IFirebaseSubscriptionService, FirebaseSubscriptionService>();
            DependencyService.Register<IGeolocation, Geolocation>();
            DependencyService.RegisterSingleton<IIdentityService>(new IdentityService(Application.Context));
            DependencyService.Register<IJavaScriptProxy, JavaScriptProxy>();
            DependencyService.Register<ILauncher, Launcher>();
            DependencyService.Register<ILocalStorage, LocalStorage>();
            DependencyService.Register<ILocalizeService, LocalizeService>();
            DependencyService.Register<ILocationService, LocationService>();
            DependencyService.Register<IPermissionService, PermissionService>();
            DependencyService.Register<IPlaceService, PlaceService>();
            DependencyService.Register<IResources, Resources>();
            DependencyService.Register<ITimeZoneService, TimeZoneService>();
            DependencyService.Register<IToastMessage, ToastMessage>();
            DependencyService.Register<ITrace, Trace>();
            DependencyService.Register<IWidgetManager, WidgetManager>();
            DependencyService.Register<IWiFiManager, WiFiManager>();
        }

        /// <summary>
        /// Blocking path. Setting the flag makes the async variant skip its work later.
        /// </summary>
        internal static void InitializeUserPreferecensesForProcessStart(ILocalStorage localStorage, ILocalizeService localizeService)
        {
            UserPreferencesService.InitBlocking();
            InitializeLanguagePreferecensesForProcessStart(localStorage, localizeService);
            isUserPreferenceInitialized = true;
        }

        internal static void InitializeLanguagePreferecensesForProcessStart(ILocalStorage localStorage, ILocalizeService localizeService)
        {
            var language = LanguageUtils.GetLanguageSettings(localStorage);
            if (language != null)
            {
                LanguageUtils.SetLocale(localizeService, language, false);
            }
        }

        /// <summary>
        /// Does nothing once either path has set the flag.
        /// </summary>
        internal static async Task InitializeUserPreferecensesForProcessStartAsync()
        {
            if (!isUserPreferenceInitialized)
            {
                await UserPreferencesService.InitAsync();
                var language = LanguageUtils.GetLanguageSettings();

                if (language != null)
                {
                    LanguageUtils.SetLocale(language, false);
                }

                isUserPreferenceInitialized = true;
            }
        }
    }
}
