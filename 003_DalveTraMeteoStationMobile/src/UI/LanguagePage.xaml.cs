/*
 * Lets the user choose the app language from a list. On first appearance it reads the saved
 * language on a background task, then on the main thread fills the list and, only when the session
 * token is initialized, preselects and scrolls to that language. Picking an item saves and applies
 * the locale. When this page is the app's main page, picking also sets the area unit for the
 * culture, refreshes widgets and replaces the page with the registration wizard. When the page
 * leaves its parent it broadcasts the last chosen culture.
 */
using CommunityToolkit.Mvvm.Messaging;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Messages;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Settings;

namespace DalveTra.MeteoStation.Mobile.UI;

public partial class LanguagePage : CommonContentPage
{
    public const string ChangeMessage = "LanguagePage.Change";

    /// <summary>
    /// Set only once the list has been filled while visible, so a page hidden during loading tries
    /// again on its next appearance.
    /// </summary>
    private bool isInitialized;
    /// <summary>
    /// The language whose IsSelected flag this page last set to true. It is sent with the change
    /// message and stays null until a language is matched or picked.
    /// </summary>
    private Language? lastSelectedLanguage = null;

    public bool SyncWithServer { get; set; }

    public LanguagePage()
    {
        this.InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (!isInitialized)
            ETask.Run(async () =>
            {
                var selectedLanguage = LanguageUtils.GetLanguageSettings();

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // The page may have been hidden while the settings loaded. In that case
                    // nothing is filled and isInitialized stays false.
                    if (IsVisible)
                    {
                        var langs = LanguageUtils.LanguagesArray;
                        lvLanguages.ItemsSource = langs;

                        if (TokenServiceHelper.HasSessionTokenInitialized)
                        {
                            // Matched by culture. The result is null when no settings are saved or
                            // the saved culture is not in the list.
                            lastSelectedLanguage = langs.FirstOrDefault(x => x.Culture == selectedLanguage?.Culture);
                            lvLanguages.SelectedItem = lastSelectedLanguage;
                            lvLanguages.ScrollTo(lastSelectedLanguage, ScrollToPosition.Start, false);
                        }

                        isInitialized = true;
                    }
                });
            });
    }

    protected async void lvLanguages_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        // Clears the previous flag first, so only the newest choice stays flagged.
        if (lastSelectedLanguage != null)
            lastSelectedLanguage.IsSelected = false;

        var selected = e.SelectedItem as Language;

        if (selected != null)
        {
            LanguageUtils.SaveLanguageSettings(selected, this.SyncWithServer);
            LanguageUtils.SetLocale(selected, this.SyncWithServer);

            //de manera predeterminada al cambiar idioma usar la siguiente unidad acorde o el país.
            lastSelectedLanguage = selected;
            lastSelectedLanguage.IsSelected = true;

            // Units, widgets and navigation apply only when this page is the root page. When it is
            // shown any other way, it just saves and applies the language.
            if (Application.Current.MainPage == this)
            {
                var userPreferencesService = await UserPreferencesService.GetInstanceAsync();

                #region Unidades de medida
                UserPreferences setting = userPreferencesService.UserPreferences;
                setting.MeasureUnitSettings.AreaUnit = UserPreferencesService.GetAreaUnit(selected.Culture);
                await userPreferencesService.Save(setting);

                // Actualiza todos los widgets
                var widgetManager = DependencyService.Get<IWidgetManager>();
                if (widgetManager != null)
                    await widgetManager.UpdateAll();
                #endregion

                await this.ReplaceWith<Account.RegisterWizardPage>();
            }
        }
    }

    /// <summary>
    /// Avisa del cambio del idioma.
    /// Usado cuando el usuario presiona la flecha hacia atras, aunque el codigo es generico
    /// y se activa en cuanto la pagina se destruye.
    /// </summary>
    protected override void OnParentSet()
    {
        base.OnParentSet();

        // A null parent means the page has been removed. The culture sent is null if no language
        // was ever matched or picked.
        if (Parent == null)
            WeakReferenceMessenger.Default.Send(new ChangeLanguageMessage(lastSelectedLanguage?.Culture));
    }
}
