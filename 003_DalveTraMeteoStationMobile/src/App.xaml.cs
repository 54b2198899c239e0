/*
 * Runs the app's startup for the meteo station client. A startup page shows first, and its
 * pre-login hook checks for an installation token, moving a legacy token over if one exists, and
 * then picks the main page or the language page. Deep-link URLs are matched against a table of
 * routes and turned into queued page constructors that MainPage can take out later through
 * TryDequeueAction. A messenger subscription passes refreshed tokens on to the profile service.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Application = Microsoft.Maui.Controls.Application;
using Page = Microsoft.Maui.Controls.Page;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Models.Messages;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI;
using DalveTra.MeteoStation.Mobile.UI.Measurement;

namespace DalveTra.MeteoStation.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        internal const string NavLogoImage = "navlogo.png";
        internal const string IconImage = "icon_large.png";

        private const string appName = "meteobot";
        public const string AppName = appName;
        /// <summary>
        /// Both services are resolved from DependencyService as each App instance is built, so
        /// their platform implementations must already be registered by then.
        /// </summary>
        internal readonly ITrace Trace = DependencyService.Get<ITrace>();
        private readonly IDeviceInfoService deviceInfoService = DependencyService.Get<IDeviceInfoService>();

        public bool DeviceSupportsSafeArea => deviceInfoService.SupportsSafeArea;

        /// <summary>
        /// Allow execution in offline mode (no Internet)
        /// </summary>
        public static bool AllowOffline { get; } = false;

        /// <summary>
        /// Android and other platforms recycle list cells; the static constructor replaces both
        /// values with RetainElement on iOS.
        /// </summary>
        public static readonly ListViewCachingStrategy ListViewElementCachingStrategy = ListViewCachingStrategy.RecycleElement;
        public static readonly ListViewCachingStrategy ListViewTemplateCachingStrategy = ListViewCachingStrategy.RecycleElementAndDataTemplate;

        /// <summary>
        /// Static, so navigation requests queued before MainPage is ready are kept for every App
        /// instance until they are dequeued.
        /// </summary>
        private static readonly Queue<MainPage.PendingAction> pendingNavigation = new();


        /// <summary>
        /// Route table: the key is matched as a substring of the URL, and the handler gets the
        /// numeric last URL segment boxed as object, which it casts back to int.
        /// </summary>
        static readonly Dictionary<string, Func<object, Page>> commands = new()
        {
            { $"Device/Data", (id) => DashboardPage.CreateForID((int)id) },
        };

        static App()
        {
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                ListViewElementCachingStrategy = ListViewCachingStrategy.RetainElement;
                ListViewTemplateCachingStrategy = ListViewCachingStrategy.RetainElement;
            }
        }

        public App(string url = null)
        {
            InitializeComponent();

            // Lets pan gestures on iOS be recognized at the same time as other gestures.
            On<Microsoft.Maui.Controls.PlatformConfiguration.iOS>().SetPanGestureRecognizerShouldRecognizeSimultaneously(true);

            // firstRun is true only here, so the token check is attached to the startup page just
            // once.
            SetStartupPage(url, true);

            WeakReferenceMessenger.Default.Register<App, TokenRefreshMessage>(this, TokenRefreshed);
        }

        private static void TokenRefreshed(App app, TokenRefreshMessage message)
        {
            ProfileService.TriggerRefresh(message.Token);
        }

        /// <summary>
        /// Returns true only when an installation token exists but the session token is neither
        /// initialized nor rejected; in that case the page is left as is. Every other path replaces
        /// MainPage and returns false.
        /// </summary>
        private async Task<bool> StartupProcedure(string url)
        {
            bool hasToken = await IdentityServiceHelper.HasInstallationTokenAsync();
            if (!hasToken)
            {
                try
                {
                    if (IdentityServiceHelper.LegacyIdentityService?.IsTokenPresent() == true)
                    {
                        var legacyToken = IdentityServiceHelper.LegacyIdentityService.InstallationToken;
                        if (!string.IsNullOrWhiteSpace(legacyToken))
                        {
                            await IdentityServiceHelper.SaveTokenAsync(legacyToken);
                            hasToken = await IdentityServiceHelper.HasInstallationTokenAsync();
                        }
                    }
                }
                catch (Exception)
                {}
            }

            if (hasToken)
            {
                if (TokenServiceHelper.HasSessionTokenInitialized)
                {
                    TelemetryServiceHelper.Inspection();
                    SetMainPage(() => new MainPage(), url);
                }
                else
                {
                    if (TokenServiceHelper.HasInstallationTokenRejected)
                    {
                        SetMainPage(() => new LanguagePage { MenuCommandIsVisible = false, AutoNavigationOptions = false }, url);
                        await DependencyService.Get<IWidgetManager>().UpdateAll();
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            else
            {
                // With no token the URL is passed as null, so a deep link is dropped and the
                // language page opens.
                SetMainPage(() => new LanguagePage { MenuCommandIsVisible = false, AutoNavigationOptions = false }, null);
                await DependencyService.Get<IWidgetManager>().UpdateAll();
            }

            return false;
        } 

        private void SetMainPage(Func<Page> ctor, string url = null)
        {
            // The page is built before OpenUrl runs, so any navigation it queues has a MainPage to
            // act on.
            MainPage = ctor();
            OpenUrl(url);
        }

        private void SetStartupPage(string url = null, bool firstRun = false)
        {
            StartUpPage startUpPage = new StartUpPage();
            if (firstRun)
                startUpPage.PreLogin = async () => await StartupProcedure(url);

            // The same URL is opened again once the startup page reports that it is connected.
            startUpPage.Connected += (s, e) =>
            {
                OpenUrl(url);
            };

            MainPage = startUpPage;
        }

        internal static bool TryDequeueAction(out MainPage.PendingAction action)
        {
            return pendingNavigation.TryDequeue(out action);
        }

        /// <summary>
        /// Example: a URL whose path ends in /Device/Data/42 matches the Device/Data key, its last
        /// segment 42 parses, and a constructor for DashboardPage.CreateForID(42) is queued. A
        /// trailing slash makes the last segment "42/", which fails to parse, so nothing is queued.
        /// Returns false on every path.
        /// </summary>
        public bool OpenUrl(string url)
        {
            if (!string.IsNullOrWhiteSpace(url))
            {
                IEnumerable<KeyValuePair<string, Func<object, Page>>> handlers = commands.Where(x => url.Contains(x.Key));
                if (handlers.Any())
                {
                    // The Uri constructor needs an absolute URI here.
                    Uri uri = new Uri(url);                    
                    if (int.TryParse(uri.Segments.Last(), out int id))
                    {
                        var action = handlers
                            .First()
                            .Value;

                        pendingNavigation.Enqueue(new MainPage.PendingAction 
                        {
                            Constructor = () => action(id)
                        });
                        UI.MainPage.TryNavigateToPendingActionPage();
                    }
                }
            }

            return false;
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
