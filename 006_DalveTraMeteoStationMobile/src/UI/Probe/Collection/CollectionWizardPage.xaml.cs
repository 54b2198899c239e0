/*
 * Runs a step-by-step wizard that first collects probe readings and then walks through the
 * recommendation steps. The constructor picks a manual or a device-based collector from the
 * manufacturer argument, binds each step page to the collector, the collection view model or parts
 * of the recommendation model, and subscribes to the wizard's next and previous events. Once
 * collection completes, the final readings are copied into the recommendation model for the later
 * steps. The collector starts when the page appears and is disposed when the page is removed from
 * its parent.
 */
using DalveTra.MeteoStation.Mobile.Models.Probe;
using DalveTra.MeteoStation.Nitro.Services.Nitro;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Mobile.Models.NitroTester;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Localization.Text;
using Text = DalveTra.MeteoStation.Localization.Text;
using System;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.UI.Probe.Collection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CollectionWizardPage : WizardPage
    {
        /// <summary>
        /// Set once in the constructor and shared by the connection page, ProbeCollection and
        /// RecommendationFlow, so all three work with the same collector.
        /// </summary>
        public ICollectorService CollectorService { get; private set; }

        public IProbeCollectionViewModel ProbeCollection { get; }
        public RecommendationFlowModel RecommendationFlow { get; }
        private Web.Models.Location initialLocation = null;

        public CollectionWizardPage(ChlorophyllDeviceManufacturer? chlorophyllManufacturer = null)
        {
            InitializeComponent();

            // Dualex uses manual entry, so the connection step cannot be skipped, and the
            // collection page's Next button is enabled by IsValid and runs
            // RequestCollectionEndCommand.
            if (chlorophyllManufacturer == ChlorophyllDeviceManufacturer.Dualex)
            {
                CollectorService = new ManualCollectorService((ChlorophyllDeviceManufacturer)chlorophyllManufacturer);
                ProbeCollection = new ManualProbeCollectionViewModel((ManualCollectorService)CollectorService);

                connectionPage.AllowSkip = false;

                collectionPage.SetBinding(StepPage.AllowNextProperty, new Binding("IsValid", BindingMode.OneWay, source: ProbeCollection));
                collectionPage.SetBinding(StepPage.NextButtonCommandProperty, new Binding("RequestCollectionEndCommand", BindingMode.OneWay, source: ProbeCollection));
            }
            else
            {
                // Any other value, including null, uses the device collector, and a demo request
                // from it moves the wizard past the connection step.
                CollectorService = new CollectorService();
                ProbeCollection = new ProbeCollectionViewModel((CollectorService)CollectorService);

                ((CollectorService)CollectorService).DemoRequested += CollectorService_DemoRequested;

                // AllowSkip is bound through a negating converter to the page's own AllowNext, so
                // Skip is offered only while Next is not allowed.
                connectionPage.SetBinding(StepPage.AllowSkipProperty, new Binding(StepPage.AllowNextProperty.PropertyName,
                    converter: Application.Current.Resources["booleanNegativeConverter"] as Mobile.Converters.BooleanNegativeConverter,
                    source: connectionPage));

                // On this path the collection page has no visible step buttons and starts with
                // Next disabled.
                collectionPage.StepButtonRowHeight = 0;

                collectionPage.AllowNext = false;
            }

            RecommendationFlow = new RecommendationFlowModel(CollectorService);

            connectionPage.PromptDuration = TimeSpan.Zero;
            connectionPage.PromptSliderText = AppResources.SlideToConfirmPrompt.ToUpper();

            string collectionCancelPrompt = Text.Nitro.ProbeCollectionCancelPrompt;

            collectionPage.PromptText = collectionCancelPrompt;

            // The later steps show the cancel prompt and the discard prompt joined on separate
            // lines.
            string variousPage_discardPrompt =
                string.Join(Environment.NewLine, collectionCancelPrompt, Text.Nitro.ProbeCollectionDiscardPrompt);
            associationPage.PromptText = variousPage_discardPrompt;
            varietyPage.PromptText = variousPage_discardPrompt;
            developmentPage.PromptText = variousPage_discardPrompt;
            targetYieldPage.PromptText = variousPage_discardPrompt;

            targetSelectionPage.PromptDuration = TimeSpan.Zero;
            targetSelectionPage.PromptSliderText = AppResources.SlideToConfirmPrompt.ToUpper();

            connectionPage.BindingContext = CollectorService;
            collectionPage.BindingContext = ProbeCollection;

            associationPage.BindingContext = RecommendationFlow;
            varietyPage.BindingContext = RecommendationFlow.Field;
            developmentPage.BindingContext = RecommendationFlow.Field;

            targetYieldPage.BindingContext = RecommendationFlow.TargetYield;
            targetSelectionPage.BindingContext = RecommendationFlow.TargetYield;

            // Stores the final readings on RecommendationFlow only when IsCollectionComplete
            // changes to true; the variety step reads these readings to build its query points.
            ProbeCollection.PropertyChanged += async (s, e) =>
            {
                if (e.PropertyName == nameof(ProbeCollection.IsCollectionComplete) && ProbeCollection.IsCollectionComplete)
                {
                    RecommendationFlow.Readings = await ProbeCollection.GetFinalCollection();
                }
            };

            NextPageRequested += CollectionWizardPage_NextPageRequested;
            PreviousPageRequested += CollectionWizardPage_PreviousPageRequested;
        }

        private void CollectorService_DemoRequested(object sender, EventArgs e) => connectionPage.InvokeNext();

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Starts the collector only while collection is still incomplete, so a page that
            // appears again after collection does not restart it.
            if (!ProbeCollection.IsCollectionComplete)
                CollectorService?.Start();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // A null Parent means the page was removed, so the collector is disposed and the
            // screen is no longer kept on.
            if (Parent == null)
                CleanUp();
		}
        void CleanUp()
        {
            CollectorService.Dispose();
            DeviceDisplay.KeepScreenOn = false;
        }

        private void CollectionWizardPage_PreviousPageRequested(object sender, CancelEventArgs e)
        {
            TransitionToAdjacentPage(isNext: false);
        }

		/// <summary>
		/// Does extra work for the current step, then advances unless the event was cancelled, and
		/// always stops the step's activity indicator. Only the connection step cancels, when
		/// RequestCollectionStart returns false.
		/// </summary>
		async void CollectionWizardPage_NextPageRequested(object sender, CancelEventArgs e)
        {
            var stepPage = CurrentPage as StepPage;

            if (stepPage == connectionPage)
                e.Cancel = !await ProbeCollection.RequestCollectionStart();

            if (stepPage == associationPage)
                PrepareAssociationPage();

            if (stepPage == varietyPage)
            {
                // Turns each reading's position into a location and drops readings with no
                // position data before the field query runs.
                var points = RecommendationFlow.Readings
                    .Select(x => x.Position?.Data?.ToLocation())
                    .Where(x => x != null);

                await RecommendationFlow.Field.InvokeQuery(points);
            }

            if (stepPage == developmentPage)
            {
                // Checked with the current session token each time Next is pressed on the
                // development step.
                var profileService = new ProfileService(TokenServiceHelper.SessionToken);

                if (!await profileService.IsNitrogenRecommendationYieldFeatureAllowed())
                {
                    // Skip Yield pages if not subscribed to yield recommendation
                    TransitionToPage(targetSelectionPage, asNext: true);
                    // The early return skips the normal advance below, so the activity has to be
                    // stopped here as well.
                    stepPage.StopActivity();
                    return;
                }
            }

            if (!e.Cancel)
                TransitionToAdjacentPage(isNext: true);

            stepPage.StopActivity();
        }

        /// <summary>
        /// Runs before leaving the association step. It rebinds the variety and development pages
        /// to the current Field object and copies the area, demo flag and new flag into
        /// TargetYield, so the yield steps use the association result.
        /// </summary>
        private void PrepareAssociationPage()
        {
            varietyPage.BindingContext = RecommendationFlow.Field;
            developmentPage.BindingContext = RecommendationFlow.Field;

            RecommendationFlow.TargetYield.Area = RecommendationFlow.Field.Area;
            RecommendationFlow.TargetYield.IsDemo = RecommendationFlow.Service.IsDemo;
            RecommendationFlow.TargetYield.IsNew = RecommendationFlow.Field.IsNew;
        }
    }
}
