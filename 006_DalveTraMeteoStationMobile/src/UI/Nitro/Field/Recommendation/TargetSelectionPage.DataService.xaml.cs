/*
 * Prepares a target selection step: the constructor builds the controls, then fills the fertilizer
 * list, a default nitrogen percentage and the selected field's area.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Field.Recommendation
{
    using System.Linq;
    using DalveTra.MeteoStation.Localization;
    using DalveTra.MeteoStation.MobileData;
    using DalveTra.MeteoStation.Mobile.Infra.Nitro;
    using DalveTra.MeteoStation.Web.Models.Nitro;
    using Splat;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TargetSelectionPage : StepPage
    {
        public TargetSelectionPage()
        {
            // Must run first, since it creates the named controls used below.
            this.InitializeComponent();

            // Each definition becomes a pair of station name and translated label, kept in the
            // array's order.
            this.ddlFertilizer.BackingData = acceptedFertilizerDefinitions.Select(
                def => (def.ToMeteostationName(), def.ToTranslatedText())).ToList();

            this.txtNitrogenPercent.Text = "46";

            // Needs IDataService registered with Splat and a field already selected when the page
            // is built.
            this.txtArea.Text =
                Locator.Current.GetService<IDataService>()
                .State.CurrentFieldLocalization.SelectedField.HectaresText;
        }

        public override ActionBarState ActionBarState
            => ProcessActionBarState.StepOpened(this);

        /// <summary>
        /// Static, so it exists before any constructor runs; its order sets the order of the
        /// dropdown entries.
        /// </summary>
        private static readonly FertilizerDefinition[]
            acceptedFertilizerDefinitions = new[]
            {
                FertilizerDefinition.Nitrogen,
                FertilizerDefinition.AmmoniumNitrate,
                FertilizerDefinition.AmmoniumSulphate,
                FertilizerDefinition.CalciumAmmoniumNitrate,
                FertilizerDefinition.Urea,
                FertilizerDefinition.UreaAmmoniumNitrate,
                FertilizerDefinition.UreaAmmoniumNitrateSulphur,
                FertilizerDefinition.Other
            };
    }
}
