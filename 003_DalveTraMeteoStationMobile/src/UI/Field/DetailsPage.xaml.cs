/*
 * Sets up a page for editing field details. It fills the crop drop-down and limits both date
 * pickers to five years either side of the current time. When a seeding date is picked, it adjusts
 * the model's end-of-last-growing-season date so that date does not fall after seeding. The Model
 * setter also replaces BindingContext, so assigning a new model rebinds the page. Farm-name
 * autocomplete is attached on first appearance, and changes in its result count scroll the page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using CommonText = DalveTra.MeteoStation.Localization.Text.Common;

namespace DalveTra.MeteoStation.Mobile.UI.Field {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailsPage : StepView {
        private bool isInitialized;
        private int lastResultItemCount;

        public FieldDetailsModel Model {
            get {
                return model;
            }
            set {
                model = value;
                BindingContext = value;
            }
        }
        private FieldDetailsModel model = new FieldDetailsModel();

        public DetailsPage() {
            InitializeComponent();
            var cropTypes = CropPeriod.All.Keys;
            // The first crop key stays at index 0 while the rest are sorted by localized name; an
            // empty key set makes First throw.
            var items = new ObservableCollection<DropDownListItem>(cropTypes.Skip(1).Select(x => CreateListItem(x)).OrderBy(x => x.Name));
            items.Insert(0, CreateListItem(cropTypes.First()));
            ddlCrop.ItemsSource = items;
            DateTime minimumDate = DateTime.Now.AddYears(-5);
            DateTime maximumDate = DateTime.Now.AddYears(5);
            txtSeeding.MinimumDate = minimumDate;
            txtSeeding.MaximumDate = maximumDate;
            txtEndOfLastGrowingSeason.MinimumDate = minimumDate;
            txtEndOfLastGrowingSeason.MaximumDate = maximumDate;
        }

        private DropDownListItem CreateListItem(CropType type) {
            // Name comes from the resource key "Crop" plus the enum name, and Value is the enum's
            // numeric value as text.
            return new DropDownListItem {
                Name = CommonText.ResourceManager.GetString("Crop" + type.ToString()),
                Value = ((int)type).ToString()
            };
        }

        public override void InitializeOnAppearing() {
            base.InitializeOnAppearing();
            // The flag makes the autocomplete service, built with the session token current at
            // that moment, be created only once.
            if (!isInitialized) {
                txtFarmName.AutoCompleteSource = new FarmAutocompleteService(TokenServiceHelper.SessionToken);
                isInitialized = true;
            }
        }

        protected void txtSeeding_DateSelected(object sender, DateTime? e) {
            DateTime? oldDate = Model.SeedingDate;
            DateTime? newDate = e;
            Model.SeedingDate = e;
            if (!Model.SeedingDate.HasValue || !Model.EndOfLastGrowingSeasonDate.HasValue) {
                return;
            }
            // The end date is left unchanged when seeding is on or after it and either falls in
            // the same year or the crop is seeded the following year.
            if (!(Model.SeedingDate < Model.EndOfLastGrowingSeasonDate)) {
                if (Model.SeedingDate?.Year == Model.EndOfLastGrowingSeasonDate?.Year || CropPeriod.IsSeedingFollowingYear(Model.CropType)) {
                    return;
                }
            }
            // Candidates are tried in order, and the first one not later than seeding wins. With
            // old seeding 2023-11-01, new seeding 2024-11-01 and end 2023-10-01, shifting the end
            // by 366 days gives 2024-10-01, which is accepted.
            var candidates = new List<DateTime>();
            try {
                if (oldDate.HasValue && newDate.HasValue && newDate?.Year != oldDate?.Year) {
                    double days = (newDate.Value - oldDate.Value).TotalDays;
                    candidates.Add(Model.EndOfLastGrowingSeasonDate.Value.AddDays(days));
                }
                candidates.Add(Model.EndOfLastGrowingSeasonDate.Value.AddYears(newDate.Value.Year - Model.EndOfLastGrowingSeasonDate.Value.Year));
            } catch (ArgumentOutOfRangeException) {
            }
            // Seeding itself is always a valid fallback, including when a date shift overflowed
            // above.
            candidates.Add(Model.SeedingDate.Value);
            foreach (DateTime candidate in candidates) {
                if (candidate <= Model.SeedingDate) {
                    Model.EndOfLastGrowingSeasonDate = candidate;
                    return;
                }
            }
        }

        protected void txtEndOfLastGrowingSeason_DateSelected(object sender, DateTime? e) {
            Model.EndOfLastGrowingSeasonDate = e;
        }

        private async void txtFarmName_ListUpdated(object sender, ICollection items) {
            // An empty or null list still counts as one row.
            int newResultItemCount = Math.Max(1, items?.Count ?? 0);
            // Each row is 40 units, so going from 1 to 4 rows scrolls by 120.
            int delta = (newResultItemCount - lastResultItemCount) * 40;
            if (delta != 0) {
                await ScrollDeltaAsync(true, 0, delta);
            }
            lastResultItemCount = newResultItemCount;
        }

        private void txtFarmName_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            // Resetting the count means the next list update scrolls by its full height.
            lastResultItemCount = 0;
        }
    }
}
