/*
 * Hosts the app's flyout shell, with a navigation page as detail and a rebuildable menu as flyout.
 * ResolvePendingAction picks the next target: first a queued notification action, then a queued
 * app action, then the map page. NavigateToPendingActionPage either passes the action's state to
 * the top page when its type matches, or builds and pushes a new page. The static helpers expose
 * the current shell, its inner navigation and its visible page, falling back to the application's
 * main page.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models.Messages;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.Alarm;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Mobile.UI.Measurement;
using DalveTra.MeteoStation.Mobile.UI.MeteoStation.Track;
using DalveTra.MeteoStation.Messaging.Services.Firebase;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Telemetry;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public partial class MainPage : FlyoutPage
    {
        public const string NotificationMessage = "MainPage.Notification";
        public const string OnlineMessage = "MainPage.Online";
        public const string AllowRefresh = "MainPage.AllowRefresh";
        public const string SyncCompleteMessage = "MainPage.SyncComplete";

        /// <summary>
        /// Runs on every appearance, so startup notifications are checked and the delayed topic
        /// subscription is started again each time.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            NotificationHelper.CheckForNotificationsOnStartUp();
            SubscribeToAlarmTopics();
        }

        /// <summary>
        /// A known key whose value parses as an integer wins. Example: key meteobot.trigger with
        /// value 42 yields a HistoryPage for trigger 42 with state 42. An unknown key or unparsable
        /// value falls through to the app queue, and then to the map page.
        /// </summary>
        private PendingAction ResolvePendingAction()
        {
            if (NotificationHelper.TryDequeueAction(out var notificationAction))
            {
                switch (notificationAction.Key)
                {
                    // PageType stays null, so when a page is on top the type check fails and a new
                    // dashboard is pushed instead of reusing one.
                    case "meteobot.device":
                        {
                            if (int.TryParse(notificationAction.Value, out var deviceId))
                            {
                                return new PendingAction
                                {
                                    Constructor = () => new DashboardPage(new DeviceModel { ID = deviceId }),
                                };
                            }
                            break;
                        }
                    case "meteobot.tracking":
                        {
                            if (int.TryParse(notificationAction.Value, out var deviceId))
                            {
                                // State carries the device id so an already open TrackPathPage can
                                // receive it through Handle instead of a second page being pushed.
                                return new PendingAction()
                                {
                                    PageType = typeof(TrackPathPage),
                                    Constructor = () => new TrackPathPage(deviceId),
                                    State = deviceId
                                };
                            }
                            break;
                        }
                    case "meteobot.trigger":
                        {
                            if (int.TryParse(notificationAction.Value, out var triggerId))
                            {
                                return new PendingAction()
                                {
                                    PageType = typeof(HistoryPage),
                                    Constructor = () => new HistoryPage(triggerId),
                                    State = triggerId
                                };
                            }
                            break;
                        }
                }
            }
            // A notification action that was dequeued above but not matched is dropped at this
            // point.
            if (App.TryDequeueAction(out var pending))
            {
                return pending;
            }

            return new PendingAction
            {
                PageType = typeof(MeteoMapPage),
                Constructor = CreateDefaultMainPage,
            };
        }

        public static Page CreateDefaultMainPage()
        {
            return new MeteoMapPage();
        }

        /// <summary>
        /// After a 5 second pause, fetches the session's own devices and subscribes to the topics
        /// TopicBuilder builds from their serial hex strings.
        /// </summary>
        private void SubscribeToAlarmTopics()
        {
            ETask.Run(async () =>
            {
                await Task.Delay(5000);
                using var service = new PushNotificationService(TokenServiceHelper.SessionToken);
                var serials = (await service.GetOwnDevices()).Select(x => x.SerialHex);
                DependencyService.Get<IFirebaseSubscriptionService>().SubscribeToTopics(TopicBuilder.GenerateTopics(serials));
            });
        }

        /// <summary>
        /// Reading this closes the flyout. It returns the detail navigation page's navigation when
        /// one exists, otherwise the main page's own navigation, or null without a main page.
        /// </summary>
        public static INavigation? ContentNavigation
        {
            get
            {
                if (Application.Current.MainPage is MainPage mainPage)
                {
                    mainPage.IsPresented = false;
                    if (mainPage.Detail is NavigationPage page)
                    {
                        return page.Navigation;
                    }
                }
                return Application.Current.MainPage?.Navigation;
            }
        }

        public static MainPage? CurrentMainPage => Application.Current?.MainPage as MainPage;

        /// <summary>
        /// Returns the page visible inside the detail navigation, or the application's main page
        /// when there is no shell with a navigation detail.
        /// </summary>
        public static Page? CurrentPage
        {
            get
            {
                if (Application.Current.MainPage is MainPage mainPage && 
                    mainPage.Detail is NavigationPage page
                )
                {
                    return page.CurrentPage;
                }
                return Application.Current.MainPage;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Logs the stack depth before the base handler pops; reading ContentNavigation here
            // also closes the flyout.
            TelemetryServiceHelper.Navigation(ContentNavigation!.NavigationStack.Count, null, NavigationCommand.Pop);
            return base.OnBackButtonPressed();
        }

        public static void TryNavigateToPendingActionPage()
        {
            // Runs the navigation on the UI thread whatever thread calls this, and does nothing
            // when the shell isn't the main page.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                if (CurrentMainPage is MainPage mainPage)
                {
                    await mainPage.NavigateToPendingActionPage();
                }
            });
        }

        public async Task NavigateToPendingActionPage()
        {
            if (ContentNavigation != null)
            {
                var pendingAction = ResolvePendingAction();
                // Only an exact type match counts. On a match, nothing is pushed, and state is
                // delivered only if the page implements IPendingActionPage.
                var actualTopPage = ContentNavigation.NavigationStack.LastOrDefault();
                if (actualTopPage?.GetType() == pendingAction.PageType)
                {
                    if (actualTopPage is IPendingActionPage page)
                    {
                        await page.Handle(pendingAction.State);
                    }
                }
                else {
                    var pendingPage = pendingAction.Constructor();
                    await ContentNavigation.TPushAsync(pendingPage);
                }
            }
        }

        public MainMenu? Menu => mainMenu;

        public MainPage()
        {
            FlyoutLayoutBehavior = FlyoutLayoutBehavior.Popover;
            InitializeComponent();
            // The first detail page comes from the same resolution as later navigation, so an
            // action queued at construction opens directly, with the map as fallback.
            var page = ResolvePendingAction().Constructor();
            SetContentPage(page);
            // The menu message opens the flyout, and a language change replaces the flyout with a
            // newly built MainMenu.
            WeakReferenceMessenger.Default.Register<MainPage, MenuMessage>(this, (r, e) =>
            {
                IsPresented = true;
            });
            WeakReferenceMessenger.Default.Register<MainPage, ChangeLanguageMessage>(this, (r, e) =>
            {
                this.ReloadMenu();
            });
            // The flyout opens through MenuMessage rather than by swiping.
            IsGestureEnabled = false;
        }

        public void SetContentPage(Page page)
        {
            // Each call wraps the page in a new navigation page, replacing the whole previous
            // detail stack.
            Detail = new BaseNavigationPage(page);
        }

        public void ReloadMenu()
        {
            this.mainMenu = new MainMenu();
            this.Flyout = this.mainMenu;
        }

        /// <summary>
        /// Constructor builds the page, PageType lets a matching top page be reused, and State is
        /// what that page's Handle receives.
        /// </summary>
        internal class PendingAction
        {
            public Type? PageType { get; set; }

            public Func<Page> Constructor { get; set; }

            public object? State { get; set; }
        }
    }
}
