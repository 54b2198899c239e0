/*
 * Drives the app's main menu page: it shows or hides feature-gated menu entries and keeps a
 * pending-alarm count, and the app badge, current. On every appearance it refreshes the language
 * flag. On a background task it then asks the profile service which features the session may use,
 * and the alarm service for the pending count, marshalling each UI change to the main thread.
 * Messenger handlers registered on the first appearance let other parts of the app push
 * subscription changes, exact or delta alarm counts, or a refresh request. The remaining members
 * are commands and tap handlers that push target pages onto the shared content navigation.
 */
using System.Reactive.Linq;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models.Alarm;
using DalveTra.MeteoStation.Mobile.Models.Messages;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.Alarm;
using DalveTra.MeteoStation.Mobile.UI.Export;
using DalveTra.MeteoStation.Mobile.UI.Field;
using DalveTra.MeteoStation.Mobile.UI.Grant;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Mobile.UI.MeteoStation;
using DalveTra.MeteoStation.Mobile.UI.MeteoStation.Register;
using DalveTra.MeteoStation.Mobile.UI.Settings;
using CommunityToolkit.Mvvm.Messaging;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI;

public partial class MainMenu : BaseContentPage
{

    /// <summary>
    /// Bindable count of pending alarms. It stays null until the first fetch or message sets it,
    /// and is read as 0 when a delta is applied.
    /// </summary>
    public int? PendingAlarmsCount
    {
        get { return (int?)GetValue(PendingAlarmsCountProperty); }
        set { SetValue(PendingAlarmsCountProperty, value); }
    }

    /// <summary>
    /// Bindable image name of the current language's flag, reset on each appearance; null when no
    /// language settings are returned.
    /// </summary>
    public string FlagIconFileName
    {
        get { return (string)GetValue(FlagIconFileNameProperty); }
        set { SetValue(FlagIconFileNameProperty, value); }
    }

    /// <summary>
    /// Groups the menu elements gated by each subscription feature so SyncFeatureSet can toggle
    /// them in one pass. Menu items not listed here are not touched by that handler.
    /// </summary>
    private readonly Dictionary<Feature, VisualElement[]> menuItemsByFeature;
    /// <summary>
    /// Guards the messenger registrations, because OnAppearing runs on every return to this page
    /// and WeakReferenceMessenger throws when the same recipient registers one message type twice.
    /// </summary>
    private bool isInitialized;

    public MainMenu()
    {
        InitializeComponent();
        // Built after InitializeComponent, which is what assigns the Menu* element fields
        // referenced here.
        this.menuItemsByFeature = new()
        {
            { Feature.Alarms, new[] { MenuAlarms } },
            { Feature.DeviceAccessGrants, new[] { MenuNewShare, MenuMyShares } },
            { Feature.ExportDeviceMeasurements, new[] { MenuExport } },
            { Feature.Fields, new[] { MenuNewField, MenuMyFields } },
        };
        Title = AppResources.Menu;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (!isInitialized)
        {
            isInitialized = true;

            WeakReferenceMessenger.Default.Register<MainMenu, PendingAlarmsRequestRefreshMessage>(this, SyncPendingAlarms);
            WeakReferenceMessenger.Default.Register<MainMenu, PendingAlarmsExactCountMessage>(this, UpdatePendingAlarmsExactCount);
            WeakReferenceMessenger.Default.Register<MainMenu, PendingAlarmsDeltaCountMessage>(this, UpdatePendingAlarmsDeltaCount);
            WeakReferenceMessenger.Default.Register<MainMenu, SubscriptionRefreshMessage>(this, SyncFeatureSet);
        }

        var language = LanguageUtils.GetLanguageSettings();
        FlagIconFileName = language?.FlagIconFileName;

        // The returned task is discarded, so the page appears without waiting; items toggle only
        // once all four feature checks have completed.
        _ = ETask.Run(async () =>
        {
            bool isFieldFeatureAllowed;
            bool isAlarmsFeatureAllowed;

            using (var service = new ProfileService(TokenServiceHelper.SessionToken))
            {
                isFieldFeatureAllowed = await service.IsFieldFeatureAllowed();
                var isExportDeviceMeasurementsFeatureAllowed = await service.IsExportDeviceMeasurementsFeatureAllowed();
                var isShareFeatureAllowed = await service.IsShareFeatureAllowed();
                isAlarmsFeatureAllowed = await service.IsAlarmsFeatureAllowed();

                // Visibility changes must happen on the main thread; the four flags are already
                // computed before the marshalled call runs.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    SyncMenuItem(MenuAlarms, isAlarmsFeatureAllowed);
                    SyncMenuItem(MenuNewShare, isShareFeatureAllowed);
                    SyncMenuItem(MenuMyShares, isShareFeatureAllowed);
                    SyncMenuItem(MenuExport, isExportDeviceMeasurementsFeatureAllowed);
                    SyncMenuItem(MenuNewField, isFieldFeatureAllowed);
                    SyncMenuItem(MenuMyFields, isFieldFeatureAllowed);
                });
            }

            // The pending count is fetched only when alarms are allowed, and a null result keeps
            // the previous count. This path sets the bound count alone and does not touch the
            // badge.
            if (isAlarmsFeatureAllowed)
            {
                using (var service = new AlarmService(TokenServiceHelper.SessionToken))
                {
                    var count = await service.GetPendingAlarms();
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        if (count != null)
                        {
                            this.PendingAlarmsCount = count;
                        }
                    });
                }
            }
        });
    }

    private void SyncFeatureSet(MainMenu recipient, SubscriptionRefreshMessage m)
    {
        MainThread.BeginInvokeOnMainThread(() =>
        {
            foreach (var (feature, items) in menuItemsByFeature)
            {
                // A null answer from IsFeatureAllowed is treated as not allowed, so that feature's
                // items are hidden.
                var isFeatureAllowed = ProfileService.IsFeatureAllowed(m.Subscriptions, feature) ?? false;
                foreach (var menuItem in items)
                {
                    SyncMenuItem(menuItem, isFeatureAllowed);
                }
            }
        });
    }

    /// <summary>
    /// Hides and disables together, so an item is never shown inert or left enabled while hidden.
    /// </summary>
    private static void SyncMenuItem(VisualElement item, bool allowed)
    {
        item.IsVisible = allowed;
        item.IsEnabled = allowed;
    }

    /// <summary>
    /// Handles a refresh request. A null server count becomes 0, and the result is routed through
    /// UpdatePendingAlarmsExactCount on the main thread so the badge is updated as well. Because
    /// the handler is async void, the sender does not wait for it.
    /// </summary>
    private async void SyncPendingAlarms(MainMenu recipient, PendingAlarmsRequestRefreshMessage m)
    {
        int count;
        using (var service = new AlarmService(TokenServiceHelper.SessionToken))
        {
            count = await service.GetPendingAlarms() ?? 0;
        }

        MainThread.BeginInvokeOnMainThread(() =>
        {
            this.UpdatePendingAlarmsExactCount(recipient, new PendingAlarmsExactCountMessage(count));
        });
    }

    /// <summary>
    /// Clamps negative counts to 0, stores the result, and mirrors it on the app badge through
    /// IBadgeService.
    /// </summary>
    private void UpdatePendingAlarmsExactCount(MainMenu recipient, PendingAlarmsExactCountMessage message)
    {
        var newCountAlarms = message.Count;
        if (newCountAlarms < 0)
        {
            newCountAlarms = 0;
        }

        this.PendingAlarmsCount = newCountAlarms;
        DependencyService.Get<IBadgeService>().SetNumber(this.PendingAlarmsCount.GetValueOrDefault());
    }

    /// <summary>
    /// Applies a signed change to the current count; a missing message or count is ignored. For
    /// example, a current count of 3 with a delta of -5 gives -2, which the exact-count handler
    /// clamps to 0. A null current count is read as 0.
    /// </summary>
    private void UpdatePendingAlarmsDeltaCount(MainMenu recipient, PendingAlarmsDeltaCountMessage message)
    {
        if (message?.Count != null)
        {
            this.UpdatePendingAlarmsExactCount(recipient, new PendingAlarmsExactCountMessage(PendingAlarmsCount.GetValueOrDefault() + message.Count.Value));
        }
    }

    /// <summary>
    /// Each command property builds a new Command on every read. The tap handlers either execute
    /// the command or push the same page directly.
    /// </summary>
    public Command NewMeteostationCommand => new Command(async () => { await MainPage.ContentNavigation.TPushAsync(new RegisterWizardPage()); });

    void MenuNewMeteostation_Tapped(System.Object sender, System.EventArgs e)
    {
        MainPage.ContentNavigation.TPushAsync(new RegisterWizardPage());
    }

    public Command MyMeteostationsCommand => new Command(async () => { await MainPage.ContentNavigation.TPushAsync(new MeteoStation.ManagementList()); });

    void MenuMyMeteostations_Tapped(System.Object sender, System.EventArgs e)
    {
        MainPage.ContentNavigation.TPushAsync(new MeteoStation.ManagementList());
    }

    /// <summary>
    /// Opens the field designer centred on the last camera position saved by the map page, and
    /// subscribes to Created so a finished design leads to its summary.
    /// </summary>
    public Command NewFieldCommand => new Command(async () =>
    {
        MeteoMapPageSettingsManager meteoMapSettingsManager = new MeteoMapPageSettingsManager();
        var cameraView = meteoMapSettingsManager.GetLastSavedCamera();
        var page = new DesignWizardPage()
        {
            CameraView = cameraView
        };
        page.Created += DesignWizardPage_Created;
        await MainPage.ContentNavigation.TPushAsync(page);
    });

    void MenuNewField_Tapped(System.Object sender, System.EventArgs e)
    {
        NewFieldCommand.Execute(null);
    }

    /// <summary>
    /// Unsubscribes first so the handler runs once per designer page, then pushes a summary of the
    /// designed model with RequestRemote set.
    /// </summary>
    private void DesignWizardPage_Created(object sender, System.EventArgs e)
    {
        var editor = sender as DesignWizardPage;
        editor.Created -= this.DesignWizardPage_Created;
        var page = new SummaryPage(editor.Model)
        {
            RequestRemote = true
        };
        MainPage.ContentNavigation.TPushAsync(page);
    }

    public Command MyFieldsCommand => new Command(async () => { await MainPage.ContentNavigation.TPushAsync(new Field.ManagementList()); });

    void MenuMyFields_Tapped(System.Object sender, System.EventArgs e)
    {
        MyFieldsCommand.Execute(null);
    }

    public Command NewShareCommand => new Command(async () => { await MainPage.ContentNavigation.TPushAsync(new NewWizardPage()); });

    void MenuNewShare_Tapped(System.Object sender, System.EventArgs e)
    {
        NewShareCommand.Execute(null);
    }

    public Command MySharesCommand => new Command(async () => { await MainPage.ContentNavigation.TPushAsync(new EditWizardPage()); });

    void MenuMyShares_Tapped(System.Object sender, System.EventArgs e)
    {
        MySharesCommand.Execute(null);
    }

    public Command ExportCommand => new Command(async () => { await MainPage.ContentNavigation.TPushAsync(new Export.DeviceList()); });

    void MenuExport_Tapped(System.Object sender, System.EventArgs e)
    {
        ExportCommand.Execute(null);
    }

    public Command SettingsCommand => new Command(async () => { await MainPage.ContentNavigation.TPushAsync(new SettingsPage()); });

    void MenuSettings_Tapped(System.Object sender, System.EventArgs e)
    {
        SettingsCommand.Execute(null);
    }

    public Command AlarmsCommand => new Command(async () => { await MainPage.ContentNavigation.TPushAsync(new HistoryPage()); });

    void MenuAlarms_Tapped(System.Object sender, System.EventArgs e)
    {
        AlarmsCommand.Execute(null);
    }

    public Command AbountCommand => new Command(async () => { await MainPage.ContentNavigation.TPushAsync(new About()); });

    void MenuAbout_Tapped(System.Object sender, System.EventArgs e)
    {
        AbountCommand.Execute(null);
    }

    /// <summary>
    /// The language page is opened with SyncWithServer set.
    /// </summary>
    public Command LanguagesCommand => new Command(async () => { await MainPage.ContentNavigation.TPushAsync(new LanguagePage { SyncWithServer = true }); });


    public void MenuLanguages_Tapped(System.Object sender, System.EventArgs e)
    {
        LanguagesCommand.Execute(null);
    }
}
