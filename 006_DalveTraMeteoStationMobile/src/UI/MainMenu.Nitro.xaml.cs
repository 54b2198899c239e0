/*
 * Builds the app's main menu page, which shows the flag of the current language and offers entries
 * for import, settings, about and languages. Refresh runs when the page appears and when the App
 * sends the resume message. It sets the flag image, then asks the profile service whether
 * field-shape import is allowed. Depending on the answer, it enables the import entry or removes
 * it from its section. Each tap handler pushes a fresh page onto the main page's content
 * navigation.
 */
using System;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.Themes;
using DalveTra.MeteoStation.Mobile.UI.Field.Import;
using DalveTra.MeteoStation.Mobile.UI.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static DalveTra.MeteoStation.Mobile.Extensions.EINavigation;
using static DalveTra.MeteoStation.Mobile.Extensions.ETask;

namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenu : BaseContentPage
    {
        /// <summary>
        /// One-way bindable nullable count whose default is null, so it has no value until
        /// something sets it.
        /// </summary>
        public static BindableProperty PendingAlarmsCountProperty = BindableProperty.Create(nameof(PendingAlarmsCount), typeof(int?), typeof(MainMenu), null, BindingMode.OneWay);

        public int? PendingAlarmsCount { get => (int?)GetValue(PendingAlarmsCountProperty); set => SetValue(PendingAlarmsCountProperty, value); }

        /// <summary>
        /// Each message name is its own constant name through nameof, e.g.
        /// "PendingAlarmsDeltaCountMessage".
        /// </summary>
        public const string PendingAlarmsRequestRefreshMessage = nameof(PendingAlarmsRequestRefreshMessage);
        public const string PendingAlarmsExactCountMessage = nameof(PendingAlarmsExactCountMessage);
        public const string PendingAlarmsDeltaCountMessage = nameof(PendingAlarmsDeltaCountMessage);

        private bool isInitialized;

        public MainMenu()
        {
            InitializeComponent();
            // The page itself is the subscriber, and every resume repeats the refresh done in
            // OnAppearing.
            MessagingCenter.Subscribe<App>(this, Messages.Resume, (sender) =>
            {
                Refresh();
            });

            Title = AppResources.Menu;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!isInitialized)
            {
                isInitialized = true;
            }

            Refresh();
        }

        private void Refresh()
        {
            var language = LanguageUtils.GetLanguageSettings();
            // If no language settings come back, the null-conditional sets the source to null and
            // the flag is cleared.
            imgFlag.Source = language?.FlagIconFileName;

            // The service call runs off the UI thread, so the menu change below is marshalled back
            // to the main thread.
            Run(async () =>
            {
                using (ProfileService service = new ProfileService(TokenServiceHelper.SessionToken))
                {
                    var result = await service.IsImportFieldsShapeFeatureAllowed();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // A removed entry is not added back when a later refresh gets true; that
                        // refresh only sets IsEnabled on the entry.
                        if (result == true) MenuImport.IsEnabled = result;
                        else mainSection.Remove(MenuImport);
                    });
                }

            });
        }

        private void MenuImport_Tapped(object sender, System.EventArgs e)
        {
            TPushAsync(MainPage.ContentNavigation, new ImportWizardPage());
        }

        private void MenuSettings_Tapped(object sender, System.EventArgs e)
        {
            TPushAsync(MainPage.ContentNavigation, new SettingsPage());
        }

        private void MenuAbout_Tapped(object sender, System.EventArgs e)
        {
            TPushAsync(MainPage.ContentNavigation, new About());
        }

        public void MenuLanguages_Tapped(object sender, System.EventArgs e)
        {
            TPushAsync(MainPage.ContentNavigation, new UI.LanguagePage() { SyncWithServer = true });
        }
    }
}
