/*
 * Runs a multi-step network setup wizard whose stepper raises previous, next, skip and finish
 * events that this page turns into transitions. The Model setter hands the same setup model to the
 * connection page and the finish page. Back presses dismiss the help overlay first, then offer an
 * exit prompt while a captive portal is active, and otherwise clean up and navigate back.
 * Finishing and leaving by back both call CleanUp, which also cleans up the connection page. A
 * diagnostics page lists the model's log, can copy it to the clipboard, and shows one entry's
 * details when it is tapped.
 */
using CommunityToolkit.Maui.Core;

using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using i18n = DalveTra.MeteoStation.Localization;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Network
{
    public partial class SetupWizardPage : CommonContentPage
    {
        /// <summary>
        /// Assign through Model rather than this field, so the child pages stay in sync.
        /// </summary>
        private NetworkSetupModel model;
        /// <summary>
        /// Created on the first help request and reused afterwards.
        /// </summary>
        private ModalViewLayout modalOverlay;
        private bool isInitialized;
        /// <summary>
        /// Built once, so its list stays bound to the Log of the Model that was set when it was
        /// first shown.
        /// </summary>
        private CommonContentPage diagnosticsPage;

        public NetworkSetupModel Model
        {
            get => model;
            // A null value is passed to both child pages unchanged.
            set
            {
                model = value;
                connectionPage.Model = value;
                finishPage.BindingContext = value;
            }
        }

        public SetupWizardPage()
        {
            // Must run before the subscriptions, because stepper and prerequisitesPage are created
            // by the XAML.
            InitializeComponent();
            stepper.PreviousPageRequested += SetupWizardPage_PreviousPageRequested;
            stepper.NextPageRequested += SetupWizardPage_NextPageRequested;
            stepper.SkipPageRequested += SetupWizardPage_SkipPageRequested;
            stepper.FinishRequested += SetupWizardPage_FinishRequested;
            prerequisitesPage.HelpCommand = new Command<ModalHelpTemplateViewModel>(ShowModalOverlay);
        }

        private void SetupWizardPage_SkipPageRequested(object sender, CancelEventArgs e)
        {
            // Moves forward without stopping the current step's activity.
            stepper.TransitionForwards();
        }

        private void SetupWizardPage_PreviousPageRequested(object sender, CancelEventArgs e)
        {
            stepper.TransitionBackwards();
        }

        private async void SetupWizardPage_NextPageRequested(object sender, CancelEventArgs e)
        {
            // The step is captured before the transition, so StopActivity below targets the step
            // being left rather than the new one.
            StepView step = stepper.CurrentStep;

            bool continueNavigation = true;

            e.Cancel = !continueNavigation;
            if (!e.Cancel)
            {
                stepper.TransitionForwards();
            }

            step.StopActivity();
        }

        private async void SetupWizardPage_FinishRequested(object sender, EventArgs e)
        {
            // Cleans up before popping so the connection page releases its resources.
            CleanUp();
            await Navigation.TPopAsync();
        }

        protected void ShowModalOverlay(ModalHelpTemplateViewModel bindingContext)
        {
            // The show and dismiss actions are reassigned on every call, so a reused overlay
            // controls the latest binding context's media.
            modalOverlay ??= ModalViewLayout.CreateModalHelp(typeof(ModalHelpVideoTemplate), true);
            modalOverlay.ContentPadding = new Thickness(0, 20);
            modalOverlay.OnShowAction = () =>
            {
                // The null-conditional calls make a missing context or command a no-op.
                bindingContext?.RestartMediaCommand?.Execute(null);
            };
            modalOverlay.OnDismissAction = () =>
            {
                bindingContext?.StopMediaCommand?.Execute(null);
            };
            Grid.SetRow(modalOverlay, 0);
            Grid.SetColumn(modalOverlay, 0);
            grid.Add(modalOverlay);
            modalOverlay.Show(bindingContext);
        }

        protected override bool OnBackButtonPressed()
        {
            if (modalOverlay?.IsVisible == true)
            {
                modalOverlay.Dismiss();
                return true;
            }
            // Returns true at once to block default navigation, because the prompt is asynchronous
            // and this override must return synchronously.
            if (connectionPage.SetupService?.IsInCaptivePortal == true)
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {

                    // False from PromptExit means leave: the modal is popped first, then this page
                    // if it is still on top.
                    if (!await PromptExit())
                    {
                        if (Navigation.ModalStack.Any())
                        {
                            await Navigation.PopModalAsync();
                        }
                        if (Navigation.NavigationStack?.LastOrDefault() == this)
                        {
                            await Navigation.PopAsync();
                        }
                    }
                });
                return true;
            }
            CleanUp();
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Returns true to stay on the page. With a managed portal it always returns false, showing
        /// a notice only when the connection check succeeds. Otherwise Yes disposes the setup
        /// service, waits a second and reports restoration (false), and No returns true.
        /// </summary>
        private async Task<bool> PromptExit()
        {
            if (connectionPage.SetupService.IsCaptivePortalManaged)
            {
                if (await connectionPage.SetupService.WiFiManager.CheckConnectionAsync())
                {
                    await DisplayAlert(string.Empty, i18n.Text.Common.NetworkSetupAccessPointExitManaged, i18n.Text.Common.Ok);
                }
            }
            else if (await DisplayAlert(string.Empty, i18n.Text.Common.NetworkSetupAccessPointExitPrompt, i18n.Text.Common.Yes, i18n.Text.Common.No))
            {
                connectionPage.SetupService.Dispose();
                await Task.Delay(1000);
                await DisplayAlert(string.Empty, i18n.Text.Common.NetworkSetupAccessPointExitRestored, i18n.Text.Common.Ok);
            }
            else
            {
                return true;
            }
            return false;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void CleanUp()
        {
            // Base cleanup runs before the connection page's.
            base.CleanUp();
            connectionPage.CleanUp();
        }

        private async void ShowDiagnostics(object o)
        {
            if (diagnosticsPage is null)
            {
                diagnosticsPage = new CommonContentPage();
                diagnosticsPage.EndCornerView = new NavigationButton
                {
                    Text = "\uf0c5",
                    Command = new Command(CopyLog)
                };
                var list = new CollectionView
                {
                    ItemTemplate = Resources["traceEventTemplate"] as DataTemplate,
                    ItemsSource = Model.Log,
                    SelectionMode = SelectionMode.Single,
                    SelectionChangedCommand = new Command<CollectionView>(SelectEvent),
                };
                // Set after construction because the command parameter is the list itself.
                list.SelectionChangedCommandParameter = list;
                diagnosticsPage.Content = list;
            }
            await Navigation.PushModalAsync(diagnosticsPage);
        }

        private async void CopyLog()
        {
            // Each log entry is converted to its string form and the entries are joined by
            // newlines.
            string log = string.Join(Environment.NewLine, Model.Log);
            await Clipboard.Default.SetTextAsync(log);
        }

        private async void SelectEvent(CollectionView list)
        {
            if (list.SelectedItem is NetworkSetupModel.TraceEvent trace)
            {
                await DisplayAlert(trace.Group, trace.Message, i18n.Text.Common.Ok);
                // Clearing the selection lets the same entry be tapped again. The resulting change
                // event finds no TraceEvent and does nothing.
                list.SelectedItem = null;
            }
        }
    }
}
