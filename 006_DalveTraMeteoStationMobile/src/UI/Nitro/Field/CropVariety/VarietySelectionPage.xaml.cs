/*
 * Shows the field's current crop variety and enables Next only once one is set. Tapping the
 * variety box opens a modal list whose items are loaded by GetVarieties. That load also fills the
 * listed dictionary, and Page_ItemSelected resolves the tapped key against it. The chosen
 * definition is written to the field, shown again, and the modal closes, so a selection can only
 * be resolved after a load has run.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Probe;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Field.CropVariety
{
    /// <summary>
    /// The step of the probe collection wizard that sets the crop variety of the associated field
    /// (BindingContext is its FieldVarietyModel). Next is allowed once the field has a variety.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VarietySelectionPage : StepPage
    {
        /// <summary>
        /// Maps variety ID to definition for the most recent load only; it is cleared and refilled
        /// on every load.
        /// </summary>
        private readonly Dictionary<string, CropVarietyDefinition> listed = new Dictionary<string, CropVarietyDefinition>();

        public VarietySelectionPage()
            : base(true, true)
        {
            InitializeComponent();
            // InitializeComponent has now created txtVariety, so a context that was set earlier is
            // shown here.
            ShowVariety();
        }

        private FieldVarietyModel Model => BindingContext as FieldVarietyModel;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            ShowVariety();
        }

        private void ShowVariety()
        {
            // The base constructor sets a binding context before the entry exists.
            if (txtVariety == null)
            {
                return;
            }

            var variety = Model?.Field?.CropVariety;
            txtVariety.Text = variety?.LocalizedTitle;
            AllowNext = variety != null;
        }

        private async void boxVariety_Tapped(object sender, EventArgs e)
        {
            if (Model?.Field == null)
            {
                return;
            }

            // The field's current variety ID marks the preselected row; it is null when the field
            // has no variety yet.
            var page = new ModalListPage(GetVarieties)
            {
                SelectedItemKey = Model.Field.CropVariety?.ID,
            };

            page.ItemSelected += Page_ItemSelected;

            await Navigation.PushModalAsync(page, true);
        }

        /// <summary>
        /// The catalogue's varieties merged with the default ones; a field that already has a crop
        /// is offered only the varieties of that crop.
        /// </summary>
        private async Task<IEnumerable<SelectableListItem>> GetVarieties(string argument = null)
        {
            IEnumerable<CropVarietyDefinition> custom = Enumerable.Empty<CropVarietyDefinition>();
            // A failed call or null data leaves custom empty, so the default varieties are still
            // offered.
            using (var service = new NitroCatalogService(TokenServiceHelper.SessionToken))
            {
                var result = await service.GetVarieties();
                if (result?.Success == true && result.Data != null)
                {
                    custom = result.Data;
                }
            }

            // A field whose variety has type X is offered only X varieties; with no variety, every
            // type is listed.
            var cropType = Model?.Field?.CropVariety?.Type;
            var varieties = CropVarietyUtility.Merge(CropVarietyUtility.GetDefaultVarieties(), custom, CultureInfo.CurrentUICulture);

            listed.Clear();
            // Entries without an ID are skipped because they cannot be dictionary keys; a repeated
            // ID keeps its last definition.
            foreach (var item in varieties.Where(x => x.ID != null && (cropType == null || x.Type == cropType)))
            {
                listed[item.ID] = item;
            }

            return listed.Values
                .Select(x => (SelectableListItem)new SelectableListItem<ViewCellModel>
                {
                    // Only the row whose ID equals argument starts selected.
                    Data = new ViewCellModel { Key = x.ID, Text = x.LocalizedTitle },
                    IsSelected = x.ID == argument,
                })
                .ToArray();
        }

        private async void Page_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A key that is missing from listed is ignored and leaves the modal open.
            if (sender is ModalListPage page
                && e.SelectedItem is SelectableListItem<ViewCellModel> item
                && item.Data?.Key != null
                && listed.TryGetValue(item.Data.Key, out var selected))
            {
                Model.Field.CropVariety = selected;
                // Refreshing after the assignment shows the new title and enables Next.
                ShowVariety();
                await page.Close();
            }
        }
    }
}
