/*
 * Sets up the application at startup: it registers the data store with the dependency service,
 * loads the XAML, then applies the culture and the light or dark theme saved in local settings.
 */
using System.Globalization;
using DalveTra.MeteoStation.Mobile.Utilities;
using DalveTra.MeteoStation.Mobile.UI;
using DalveTra.MeteoStation.Mobile.Connectivity;

namespace DalveTra.MeteoStation.Mobile
{
    public partial class App : Application
    {
        public App()
        {
            DependencyService.Register<IDataStore>();
            InitializeComponent();
            SetLanguage();
            SetAppTheme();
        }

        private void SetLanguage()
        {
            // An unrecognised culture name makes the CultureInfo constructor throw, which stops
            // the App constructor.
            var cultureFromLocalSettings = new CultureInfo(LocalSettings.Settings.CultureHumanizer);
            // The default properties apply to threads created later, while the Current properties
            // change the thread running now.
            CultureInfo.DefaultThreadCurrentCulture = cultureFromLocalSettings;
            CultureInfo.DefaultThreadCurrentUICulture = cultureFromLocalSettings;
            CultureInfo.CurrentCulture = cultureFromLocalSettings;
            CultureInfo.CurrentUICulture = cultureFromLocalSettings;
        }

        private void SetAppTheme()
        {
            // When the setting is false, Light is chosen, so the device's own theme is never
            // followed.
            if (LocalSettings.Settings.UseDarkTheme)
                UserAppTheme = AppTheme.Dark;
            else
                UserAppTheme = AppTheme.Light;
        }
    }
}
