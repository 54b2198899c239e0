/*
 * A wizard step that lets the user choose a fertilizer for a target-yield recommendation. The
 * constructor fills the drop-down from a fixed list of fertilizer definitions, with a blank entry
 * placed first. When the selection changes, the chosen entry is matched back to its definition,
 * and the result is stored on the bound TargetYieldRecommendationModel. Appearing and disappearing
 * set and clear that model's IsReached flag, so BindingContext must already hold that model.
 */
using System.Collections.ObjectModel;
using System.Linq;
using DalveTra.MeteoStation.Mobile.Models.Probe;
using DalveTra.MeteoStation.Web.Models.Nitro;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;
using Text = DalveTra.MeteoStation.Localization.Text;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Field.Recommendation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TargetSelectionPage : StepPage
    {
        #region Nitro.Field.Reccomendation.TargetSelectionPage (ctor)

        /// <summary>
        /// Sets which fertilizers are offered and in what order, and serves as the lookup table
        /// when a selection is matched back.
        /// </summary>
        private static readonly FertilizerDefinition[] acceptedFertilizerDefinitions = new[]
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

        public TargetSelectionPage() : base(true, true)
        {
            InitializeComponent();

            var options = new ObservableCollection<DropDownListItem>(
                acceptedFertilizerDefinitions.Select(x => CreateListItem(x))
                );
            // The blank item goes in at index 0, ahead of every fertilizer entry.
            options.Insert(0, new DropDownListItem());

            ddlFertilizer.ItemsSource = options;
        }

        #endregion

        #region Nitro.Field.Reccomendation.TargetSelectionPage (methods & events)

        public override void InitializeOnAppearing()
        {
            base.InitializeOnAppearing();

            var recommendation = BindingContext as TargetYieldRecommendationModel;
            recommendation.IsReached = true;
        }

        public override void CleanUpOnDisappearing()
        {
            base.CleanUpOnDisappearing();

            var recommendation = BindingContext as TargetYieldRecommendationModel;
            // Clears the flag that InitializeOnAppearing set.
            recommendation.IsReached = false;
        }

        private DropDownListItem CreateListItem(FertilizerDefinition definition)
        {
            return new DropDownListItem()
            {
                Name = Text.Nitro.ResourceManager.GetString($"FertilizerType{definition.Type}"),
                Value = definition.Type.ToString()
            };
        }

        private void ddlFertilizer_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // A null selection, or a Value that matches no definition, leaves fertilizer null.
            var fertilizer = acceptedFertilizerDefinitions
                            .Where(x => x.Type.ToString() == (e.SelectedItem as DropDownListItem)?.Value)
                            .FirstOrDefault();

            var recommendation = BindingContext as TargetYieldRecommendationModel;
            // Each pick is stored as a new FertilizerDefinitionModel; no match clears Fertilizer.
            recommendation.Fertilizer = null != fertilizer ? new FertilizerDefinitionModel(fertilizer) : null;
        }

        #endregion
    }
}
