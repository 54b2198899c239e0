/*
 * Walks the user through joining the station's configuration Wi-Fi, opening its captive portal and
 * then checking that the station sends data, using three step items: request, configure and
 * verify. A ConnectionSetupService reports stage, connectivity and staleness events; every handler
 * moves to the main thread, and stage changes go through OnStageChanged, which records pageStage
 * and updates the items. When the platform cannot request a Wi-Fi network itself, the page raises
 * its own stage changes: it asks the user to switch networks in settings and probes the portal.
 * Commands check pageStage, so a tap in the wrong stage does nothing. CleanUp detaches the
 * handlers and disposes the service.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using DalveTra.MeteoStation.Localization;
using Text = DalveTra.MeteoStation.Localization.Text;
using ILauncher = DalveTra.MeteoStation.Mobile.Platform.ILauncher;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Network
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectionPage : StepView
    {
        public ConnectionSetupService SetupService { get; private set; }
        /// <summary>
        /// False when the service or its Wi-Fi manager is null. This flag chooses between the
        /// automatic request path and the manual settings path in Request and
        /// SetupService_ConnectivityChanged.
        /// </summary>
        public bool IsWiFiRequestSupported => SetupService?.WiFiManager?.IsRequestingSupported ?? false;
        public NetworkSetupModel Model { get; set; }

        public Command RequestCommand { get; }
        public Command ConfigureCommand { get; }
        public Command VerifyCommand { get; }

        /// <summary>
        /// Network name passed to SetupService.Request and formatted into the manual-selection
        /// prompts and hints.
        /// </summary>
        private string ssid = "Meteobot-Config";
        /// <summary>
        /// Set when Free is reached with a known device but no internet. A later
        /// ConnectivityChanged reporting Internet then runs Verify, which clears it. OnRequesting
        /// also clears it.
        /// </summary>
        private bool isPendingVerification = false;
        /// <summary>
        /// The page's own copy of the stage, written only in OnStageChanged. On the manual path the
        /// page advances it without the service, so it can differ from the service's stage.
        /// </summary>
        private ConnectionSetupService.Stages pageStage = ConnectionSetupService.Stages.Free;
        /// <summary>
        /// Created lazily in OpenCaptivePortal and reused for later openings until CleanUp drops
        /// it.
        /// </summary>
        private PortalPage portalPage = null;
        /// <summary>
        /// Guards InitializeOnAppearing so the automatic request runs on the first appearance only.
        /// </summary>
        private bool inInitialized = false;

        public ConnectionPage() : base(true, true)
        {
            InitializeComponent();

            // Each command is exposed as a property and also attached to its XAML item, so code
            // paths call Execute the same way a tap does.
            RequestCommand = new Command(Request);
            itemRequest.Command = RequestCommand;
            ConfigureCommand = new Command(Configure);
            itemConfigure.Command = ConfigureCommand;
            // The argument is the reference time for the transmission check; null falls back to
            // the current time inside Verify.
            VerifyCommand = new Command<DateTimeOffset?>(Verify);
            itemVerify.Command = VerifyCommand;

            // Every event subscribed here is removed again in CleanUp.
            SetupService = new ConnectionSetupService(DependencyService.Get<IWiFiManager>());
            SetupService.StageChanged += SetupService_StageChanged;
            SetupService.ConnectivityChanged += SetupService_ConnectivityChanged;
            SetupService.StalenessDetected += SetupService_StalenessDetected;
            SetupService.WiFiManager.Available += WiFiManager_Available;
            SetupService.WiFiManager.Link += WiFiManager_Link;
            SetupService.WiFiManager.Lost += WiFiManager_Lost;
            SetupService.WiFiManager.Unavailable += WiFiManager_Unavailable;
            SetupService.WiFiManager.Trace += WiFiManager_Trace;
        }

        private void WiFiManager_Unavailable(object sender, string e)
        {
            // Wi-Fi manager events are marshalled to the main thread before the model is touched;
            // this handler and the next ones only write a trace line.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Model.Trace($"Unavailable: {e}", "WiFiManager");
            });
        }

        private void WiFiManager_Lost(object sender, string e)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Model.Trace($"Lost: {e}", "WiFiManager");
            });
        }

        private void WiFiManager_Link(object sender, bool e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                Model.Trace($"Link: {e}", "WiFiManager");
                // A false link result is only reported to the user; the stage is left unchanged.
                if (!e)
                {
                    await MainPage.CurrentPage.DisplayAlert(string.Empty, Text.Common.NetworkSetupAccessPointLinkFailure, Text.Common.Ok);
                }
            });
        }

        private void WiFiManager_Available(object sender, string e)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Model.Trace($"Available: {e}", "WiFiManager");
            });
        }

        private void WiFiManager_Trace(object sender, string e)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Model.Trace($"Trace: {e}", "WiFiManager");
            });
        }

        private void SetupService_StalenessDetected(object sender, ConnectionSetupService.Stages e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                Model.Trace($"StalenessDetected: {e}", "SetupService");
                // Only a stale Captive stage changes the UI, by putting a hint on the configure
                // item; the other stages are only traced.
                switch (e)
                {
                    case ConnectionSetupService.Stages.Captive:
                        itemConfigure.Hint = Text.Common.NetworkSetupAccessPointConfigureStale;
                        break;
                    case ConnectionSetupService.Stages.Requesting:
                        break;
                    case ConnectionSetupService.Stages.Free:
                        break;
                }
            });
        }

        private void SetupService_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                Model.Trace($"ConnectivityChanged: {e.NetworkAccess}", "SetupService");
                // With automatic requests the service drives the stages, so the only job here is
                // resuming a deferred verification once internet returns.
                if (IsWiFiRequestSupported)
                {
                    if (e.NetworkAccess == NetworkAccess.Internet && isPendingVerification)
                    {
                        VerifyCommand.Execute(DateTimeOffset.Now);
                    }
                }
                else
                {
                    // On the manual path any connectivity change while Requesting may mean the
                    // user joined the access point, so the portal is probed.
                    if (pageStage == ConnectionSetupService.Stages.Requesting)
                    {
                        TryDetectCaptivePortal(false);
                    }
                    else if (pageStage == ConnectionSetupService.Stages.Captive)
                    {
                        // Once the portal has been opened, a connectivity change in Captive is
                        // taken as the user returning. The page moves itself to Free, which closes
                        // the portal and starts verification.
                        if (portalPage?.WasOpened ?? false) // User has returned from the step
                        {
                            await OnStageChanged(new ConnectionSetupService.StageChangedEventArgs(pageStage, ConnectionSetupService.Stages.Free));
                        }
                    }
                    else if (pageStage == ConnectionSetupService.Stages.Free)
                    {
                        // User may finish the step by manually switching to Wi-Fi
                        if (e.NetworkAccess == NetworkAccess.Internet && isPendingVerification) // "Verify" state showing  
                        {
                            VerifyCommand.Execute(DateTimeOffset.Now);
                        }
                    }
                }
            });
        }

        private void SetupService_StageChanged(object sender, ConnectionSetupService.StageChangedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                Model.Trace($"StageChanged: {e.Old} → {e.New}", "SetupService");
                await OnStageChanged(e);
            });
        }

        /// <summary>
        /// Coming from Requesting means the request did not reach the access point: the request
        /// item shows a warning and the later items are hidden. Otherwise the portal is closed,
        /// configure is marked done and verify is shown as Checking. Verification runs now if there
        /// is internet, or is deferred through isPendingVerification. With no Model.Device it is
        /// not started.
        /// </summary>
        private async Task OnFree(ConnectionSetupService.StageChangedEventArgs e)
        {
            if (e.Old == ConnectionSetupService.Stages.Requesting)
            {
                itemRequest.State = StateIconIndicator.StateType.Warning;
                itemConfigure.IsVisible = false;
                itemVerify.IsVisible = false;
            }
            else
            {
                if (portalPage != null)
                {
                    await portalPage.Close();
                }
                itemConfigure.State = StateIconIndicator.StateType.Ok;
                itemConfigure.Hint = string.Empty;
                itemConfigure.IsVisible = true;

                itemVerify.State = StateIconIndicator.StateType.Checking;
                itemVerify.Hint = string.Empty;
                itemVerify.IsVisible = true;
                if (Model.Device != null)
                {
                    if (SetupService.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        VerifyCommand.Execute(DateTimeOffset.Now);
                    }
                    else
                    {
                        isPendingVerification = true;
                    }
                }
            }
        }

        /// <summary>
        /// Hides the later items and cancels any deferred verification, so a connectivity event
        /// during the request cannot start Verify.
        /// </summary>
        private async Task OnRequesting(ConnectionSetupService.StageChangedEventArgs e)
        {
            itemVerify.IsVisible = false;
            itemConfigure.IsVisible = false;
            isPendingVerification = false;
            itemRequest.State = StateIconIndicator.StateType.Checking;
        }

        /// <summary>
        /// A Captive to Captive event only refreshes the icons. Only a real transition, when the
        /// service does not manage the portal itself, opens the portal automatically after two
        /// seconds.
        /// </summary>
        private async Task OnCaptive(ConnectionSetupService.StageChangedEventArgs e)
        {
            itemConfigure.IsVisible = true;
            itemRequest.State = StateIconIndicator.StateType.Ok;
            itemConfigure.State = StateIconIndicator.StateType.Checking;
            if ((e.New != e.Old) && !SetupService.IsCaptivePortalManaged)
            {
                await Task.Delay(2000);
                ConfigureCommand.Execute(null);
            }
        }

        /// <summary>
        /// Configure is marked Ok only if the portal reached its Saving stage; otherwise its state
        /// is kept.
        /// </summary>
        private async Task OnLeaving(ConnectionSetupService.StageChangedEventArgs e)
        {
            itemConfigure.IsVisible = true;
            if (portalPage?.Stage == PortalPage.Stages.Saving)
            {
                itemConfigure.State = StateIconIndicator.StateType.Ok;
            }
        }

        private async Task OnStageChanged(ConnectionSetupService.StageChangedEventArgs e)
        {
            // pageStage is set before the stage handler runs because those handlers execute
            // commands that check it. OnCaptive runs Configure, which needs Captive, and OnFree
            // runs Verify, which needs Free. Stages not listed below only update pageStage.
            pageStage = e.New;
            switch (e.New)
            {
                case ConnectionSetupService.Stages.Free:
                    await OnFree(e);
                    break;
                case ConnectionSetupService.Stages.Requesting:
                    await OnRequesting(e);
                    break;
                case ConnectionSetupService.Stages.Captive:
                    await OnCaptive(e);
                    break;
                case ConnectionSetupService.Stages.Leaving:
                    await OnLeaving(e);
                    break;
            }
        }

        /// <summary>
        /// In Free this starts an automatic request with a 30 second timeout, or prompts on the
        /// manual path. In Requesting, and only on the manual path, it probes again if the request
        /// item is Ok or prompts again otherwise. Other stages are ignored.
        /// </summary>
        private async void Request(object parameter)
        {
            if (pageStage == ConnectionSetupService.Stages.Free)
            {
                if (IsWiFiRequestSupported)
                {
                    SetupService.Request(ssid, false, TimeSpan.FromSeconds(30));
                }
                else
                {
                    await PromptWiFiSelection(ssid);
                }
            }
            else if (pageStage == ConnectionSetupService.Stages.Requesting)
            {
                if (!IsWiFiRequestSupported)
                {
                    if (itemRequest.State == StateIconIndicator.StateType.Ok)
                    {
                        TryDetectCaptivePortal(true);
                    }
                    else
                    {
                        await PromptWiFiSelection(ssid);
                    }
                }
            }
        }

        private async Task PromptWiFiSelection(string ssid)
        {
            // The previous state is read before it is overwritten. A Warning, set after a failed
            // probe or request, switches to the prompt that offers Retry.
            var state = itemRequest.State;
            itemRequest.State = StateIconIndicator.StateType.NotAvailable;
            itemRequest.Hint = string.Format(Text.Common.NetworkSetupAccessPointRequestUnsupported, ssid);

            bool directSettings;
            bool retryDetect = false;
            if (state == StateIconIndicator.StateType.Warning)
            {
                var result = await MainPage.CurrentPage.DisplayActionSheet(Text.Common.NetworkSetupAccessPointRequest, Text.Common.Cancel, null, Text.Common.NetworkSetupAccessPointRequestManually, Text.Common.Retry);
                // The chosen button text is compared with the offered labels, so Cancel or
                // dismissing the sheet leaves both flags false.
                directSettings = result == Text.Common.NetworkSetupAccessPointRequestManually;
                retryDetect = result == Text.Common.Retry;
            }
            else
            {
                directSettings = await MainPage.CurrentPage.DisplayAlert(string.Empty, string.Format(Text.Common.NetworkSetupAccessPointRequestUnsupportedPrompt, ssid), Text.Common.NetworkSetupAccessPointRequestManually, Text.Common.Cancel);
            }

            if (directSettings)
            {
                // Choosing settings also schedules a probe, which runs after the settings launch
                // has been awaited.
                retryDetect = directSettings;
                // The page moves itself to Requesting because no service request is running. This
                // is the stage in which ConnectivityChanged probes the portal and Request offers a
                // new probe or prompt.
                await OnStageChanged(new ConnectionSetupService.StageChangedEventArgs(ConnectionSetupService.Stages.Free, ConnectionSetupService.Stages.Requesting));
                await DependencyService.Get<ILauncher>().Launch(SystemUri.SettingsWiFi);
            }

            if (retryDetect)
            {
                TryDetectCaptivePortal(true);
            }
        }

        public void TryDetectCaptivePortal(bool isUserTriggered)
        {
            // The hint is updated even when the method then returns early because the service is
            // already checking the portal.
            itemRequest.Hint = Text.Common.NetworkSetupAccessPointVerify;
            if (SetupService.IsCheckingCaptivePortal)
            {
                return;
            }
            ETask.Run(async () =>
            {
                var isCaptivePortalReachable = await SetupService.IsCaptivePortalReachable(4, 5);
                // The stage is checked before and again after moving to the main thread, since the
                // user or the service can change it during the probe. A result that arrives
                // outside Requesting is dropped.
                if (pageStage == ConnectionSetupService.Stages.Requesting)
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        if (pageStage == ConnectionSetupService.Stages.Requesting)
                        {
                            if (isCaptivePortalReachable)
                            {
                                await OnStageChanged(new ConnectionSetupService.StageChangedEventArgs(pageStage, ConnectionSetupService.Stages.Captive));
                            }
                            else
                            {
                                // This Warning state makes the next PromptWiFiSelection offer
                                // Retry and manual selection.
                                itemRequest.State = StateIconIndicator.StateType.Warning;
                                itemRequest.Hint = string.Format(Text.Common.NetworkSetupAccessPointRequestUnsupported, ssid);
                            }
                        }
                    });
                }
            });
        }

        private async void Configure(object parameter)
        {
            // Works only in Captive and opens the address reported by the service.
            if (pageStage == ConnectionSetupService.Stages.Captive)
            {
                await OpenCaptivePortal(SetupService.CaptiveUrl);
            }
        }

        private async void Verify(DateTimeOffset? parameter)
        {
            if (pageStage == ConnectionSetupService.Stages.Free)
            {
                // The deferred flag is cleared first, so connectivity events during the check
                // cannot start a second run.
                isPendingVerification = false;
                itemVerify.State = StateIconIndicator.StateType.Checking;
                itemVerify.Hint = string.Empty;

                var result = await Model.CheckTransmissionRepeatedly(parameter ?? DateTimeOffset.Now, 3);
                if (result.Success)
                {
                    // A successful check with no new transmission shows a warning and tells the
                    // user, through the request hint, to repeat the setup.
                    if (Model.HasNewTransmission)
                    {
                        // Going back is blocked before the one-second pause, so the user cannot
                        // leave the step between success and InvokeNext.
                        AllowBack = false;
                        itemVerify.State = StateIconIndicator.StateType.Ok;
                        await Task.Delay(1000);
                        InvokeNext();
                    }
                    else
                    {
                        itemVerify.State = StateIconIndicator.StateType.Warning;
                        itemVerify.Hint = Text.Common.NetworkSetupAccessPointVerifyWarning;
                        itemRequest.Hint = Text.Common.NetworkSetupAccessPointRequestRepeat;
                    }
                }
                else
                {
                    // Forbidden and NotFound leave the verify item as Checking with no alert. Any
                    // other failure shows a warning and an alert on the topmost page of the
                    // content navigation stack, if it has any page.
                    if (result.StatusCode != HttpStatusCode.Forbidden && result.StatusCode != HttpStatusCode.NotFound)
                    {
                        itemVerify.State = StateIconIndicator.StateType.Warning;
                        itemVerify.Hint = Text.Common.NetworkSetupAccessPointVerifyFailed;
                        if (MainPage.ContentNavigation.NavigationStack.Any())
                        {
                            await MainPage.ContentNavigation.NavigationStack.Last().DisplayAlert(string.Empty, Text.Common.NetworkSetupAccessPointVerifyFailed, Text.Common.Ok);
                        }
                    }
                }
            }
        }

        private async Task OpenCaptivePortal(string e)
        {
            var portal = e;
            if (!e.StartsWith("https://") && !e.StartsWith("http://"))
            {
                portal = "http://" + e;
            }
            // The portal page and its event handlers are set up only once. If the page is already
            // on the modal stack the method returns without reset or push, so repeated Configure
            // calls do not stack it twice.
            if (portalPage == null)
            {
                portalPage = new PortalPage();
                portalPage.HomeUrl = "https://weatherhome.example";
                portalPage.Navigated += PortalPage_Navigated;
                portalPage.Error += PortalPage_Error;
            }
            else if (MainPage.ContentNavigation.ModalStack.Contains(portalPage))
            {
                return;
            }

            // The page is reset to the new address before every push, so each opening starts at
            // the portal.
            portalPage.Reset(portal);
            await MainPage.ContentNavigation.PushModalAsync(portalPage);
        }

        private void PortalPage_Error(object sender, WebNavigatedEventArgs e)
        {
            Model.Trace($"Navigation failed: {e.Result} ← {e.Url}", "WebView");
        }

        private void PortalPage_Navigated(object sender, PortalPage.Stages e)
        {
            // The URL is taken from the portal page's Source only when that is a UrlWebViewSource;
            // otherwise it is empty.
            Model.Trace($"Navigated: {e} ← {(portalPage.Source as UrlWebViewSource)?.Url}", "WebView");
        }

        public override void InitializeOnAppearing()
        {
            // The base initialization runs first. Only the first appearance then starts the
            // request, the same as tapping the request item.
            base.InitializeOnAppearing();
            if (!inInitialized)
            {
                inInitialized = true;
                RequestCommand.Execute(null);
            }
        }

        public void CleanUp()
        {
            // Event handlers are removed before Dispose, so queued service events no longer reach
            // this page.
            if (SetupService != null)
            {
                SetupService.ConnectivityChanged -= SetupService_ConnectivityChanged;
                SetupService.StageChanged -= SetupService_StageChanged;
                SetupService.StalenessDetected -= SetupService_StalenessDetected;
                if (SetupService.WiFiManager != null)
                {
                    SetupService.WiFiManager.Available -= WiFiManager_Available;
                    SetupService.WiFiManager.Link -= WiFiManager_Link;
                    SetupService.WiFiManager.Lost -= WiFiManager_Lost;
                    SetupService.WiFiManager.Unavailable -= WiFiManager_Unavailable;
                    SetupService.WiFiManager.Trace -= WiFiManager_Trace;
                }
                SetupService.Dispose();
            }

            // Clearing the source and the reference means a later OpenCaptivePortal would create a
            // new portal page.
            if (portalPage != null)
            {
                portalPage.Navigated -= PortalPage_Navigated;
                portalPage.Error -= PortalPage_Error;
                portalPage.Source = null;
                portalPage = null;
            }
        }
    }
}
