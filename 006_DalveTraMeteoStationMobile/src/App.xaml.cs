/*
 * Starts the Xamarin.Forms application by showing a blank placeholder page. It then checks
 * installation and session token state on a background task to choose the real start page, and
 * swaps that page in on the main thread. The lifecycle callbacks broadcast start, sleep and resume
 * messages through MessagingCenter and log them to the console.
 */
using DalveTra.MeteoStation.Hardware.Singles;
using DalveTra.MeteoStation.Localization;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        internal const string NavLogoImage = "navlogo_nitro.png";
        internal const string IconImage = "icon_large_nitro.png";
        const string appName = "meteobot.nitro";
        public static string AppName => App.appName;

        public App()
        {
            InitializeComponent();

            // A plain page is assigned at once so the app has something to display while the
            // asynchronous token checks are still running.
            MainPage = new Page();

            //
            // Initialize navigation
            //
            ETask.Run(async () =>
            {
                // Decision order: without an installation token the language page opens. Otherwise
                // an initialized session opens the main page, a rejected session the language
                // page, and offline permission the main page. Anything else falls through to the
                // start-up page.
                if (await IdentityServiceHelper.HasInstallationTokenAsync())
                {
                    if (TokenServiceHelper.HasSessionTokenInitialized)
                    {
                        // Is the application initialized with a session
                        TelemetryServiceHelper.Inspection();

                        SetMainPage(() => new MainPage());
                    }
                    else if (TokenServiceHelper.HasSessionTokenRejected)
                    {
                        //
                        // Has the session been rejected. Open the language page
                        //
                        SetMainPage(() => new LanguagePage()
                        {
                            AutoNavigationOptions = false
                        });
                    }
                    else if (App.AllowOffline)
                    {
                        // Can the application continue offline without a session
                        SetMainPage(() => new MainPage());
                    }
                    else
                    {
                        SetMainPage(() => new StartUpPage());
                    }
                }
                else
                {
                    SetMainPage(() => new LanguagePage()
                    {
                        AutoNavigationOptions = false
                    });
                }
            });
        }

        /// <summary>
        /// Takes a factory rather than a page so that the page is constructed inside the
        /// main-thread callback, not on the background task that made the choice.
        /// </summary>
        void SetMainPage(Func<Page> ctor)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                MainPage = ctor();
            });
        }

        /// <summary>
        /// Subscribers to Messages.Start receive this App instance as the sender.
        /// </summary>
        protected override void OnStart()
        {
            // Handle when your app starts
            MessagingCenter.Send(this, Messages.Start);
            Console.WriteLine("Meteobot Xamarin: OnStart");
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
            MessagingCenter.Send(this, Messages.Sleep);
            Console.WriteLine("Meteobot Xamarin: OnSleep");
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
            MessagingCenter.Send(this, Messages.Resume);
            Console.WriteLine("Meteobot Xamarin: OnResume");
        }
    }
}
