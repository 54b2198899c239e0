/*
 * Lists the available languages and preselects the stored one, but only once a session token
 * exists. Picking a language saves and applies it, passing SyncWithServer to both calls. When the
 * page is the application's root page, the pick also stores the culture's area unit in user
 * preferences and replaces the page with the registration wizard. When the page is detached from
 * its parent, it broadcasts ChangeMessage through MessagingCenter.
 */
using System;
using System.CodeDom.Compiler;
using System.Linq;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.Account;
using DalveTra.MeteoStation.Web.Models.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePage : CommonContentPage
    {
        public const string ChangeMessage = "LanguagePage.Change";
        /// <summary>
        /// Forwarded to both SaveLanguageSettings and SetLocale on each selection.
        /// </summary>
        public bool SyncWithServer { get; set; }

        public LanguagePage ()
		{
			InitializeComponent();
		}

        private bool isInitialized = false;
        private Language lastSelectedLanguage;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // isInitialized is set only after the list is filled while the page is visible, so if
            // the page is hidden when the callback runs, the next OnAppearing tries again.
            if (!isInitialized)
            {
                // Settings are read off the UI thread, and the list is then filled through
                // BeginInvokeOnMainThread because controls must be changed on the main thread.
                ETask.Run(async () => {
                   var selectedLanguage = LanguageUtils.GetLanguageSettings();

                   Device.BeginInvokeOnMainThread(() => {
                    if (IsVisible)
                    {
                         var source = LanguageUtils.LanguagesArray;
                         lvLanguages.ItemsSource = source;
                         if (TokenServiceHelper.HasSessionTokenInitialized)
                         {
                               // Matched by Culture, so if nothing is stored or nothing matches,
                               // this is null and no row is selected.
                               lastSelectedLanguage = source.FirstOrDefault(x => x.Culture == selectedLanguage?.Culture);
                               lvLanguages.SelectedItem = lastSelectedLanguage;
                         }
                           isInitialized = true;
                    }
                   });
                 });
            }
        }

        protected async void lvLanguages_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clears the flag on the previous item so that only one language is marked as
            // selected.
            if (lastSelectedLanguage != null)
            {
               lastSelectedLanguage.IsSelected = false;
            }

            Language selected = e.SelectedItem as Language;
            // SelectedItem is null when the selection is cleared, and then only the old flag is
            // reset.
            if (selected!=null)
            {
                LanguageUtils.SaveLanguageSettings(selected, SyncWithServer);
                LanguageUtils.SetLocale(selected, SyncWithServer);
                lastSelectedLanguage = selected;
                lastSelectedLanguage.IsSelected = true;

                // Only when this page is the app's root page, for example before registration.
                if (Application.Current.MainPage == this)
                {
                    var userPreferenceService = await UserPreferencesService.GetInstanceAsync();
                    var userPreferences = userPreferenceService.UserPreferences;
                    userPreferences.MeasureUnitSettings.AreaUnit = UserPreferencesService.GetAreaUnit(selected.Culture);
                    await userPreferenceService.Save(userPreferences);
                    await this.ReplaceWith<RegisterWizardPage>();
                }
            }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent == null)
            {
                // A null Parent means the page has just been removed from its container.
                MessagingCenter.Send(this, ChangeMessage);
            }
        }
    }
}
