/*
 * Lets the user pick a plant development stage for the bound FieldVarietyModel. Tapping the stage
 * box opens a modal list built from the model's Stages; choosing an item writes it to the model's
 * Stage and closes the modal.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Probe;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Field.CropVariety
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DevelopmentPage : StepPage
    {
        public DevelopmentPage()
            : base(true, true)
        {
            InitializeComponent();
        }

        private async void boxStage_Tapped(object sender, EventArgs e)
        {
            var template = Resources["singleLineTemplate"] as DataTemplate;
            template.CreateContent();

            var stagesPage = new ModalListPage(GetStages, autoSwitchTemplate: false)
            {
                ItemTemplate = template,
                SelectedItemKey = (BindingContext as FieldVarietyModel)?.Stage?.Stage.ToString(),
            };

            stagesPage.ItemSelected += Page_ItemSelected;

            await Navigation.PushModalAsync(stagesPage, true);
        }

        /// <summary>
        /// The argument is compared with each stage's Stage as a string, the same form used for
        /// SelectedItemKey, so matching items get IsSelected.
        /// </summary>
        private async Task<IEnumerable<SelectableListItem>> GetStages(string argument = null)
        => (BindingContext as FieldVarietyModel).Stages.Select(x => new SelectableListItem<PlantDevelopmentStageModel>
        {
            Data = x,
            IsSelected = x.Stage.ToString() == argument
        }).ToArray();

        private async void Page_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var page = sender as ModalListPage;

            // Events from another sender, or items of another type, are ignored, and the modal
            // stays open.
            if (page != null)
            {
                var stage = e.SelectedItem as SelectableListItem<PlantDevelopmentStageModel>;

                if (stage != null)
                {
                    (BindingContext as FieldVarietyModel).Stage = stage.Data;
                    // The modal closes only after the chosen stage is stored on the model.
                    await page.Close();
                }
            }
        }

    }
}
