/*
 * Shows the user's fields in a list, loading them through a field service on first appearance or
 * when user preferences report JustUpdated. Loading shows the activity indicator, awaits each
 * result of the service's update sequence in order and, on the main thread, replaces both the
 * backing collection and the list view rows with it. Tapping a row opens a summary page whose
 * Updated and Deleted events patch the collection and the rows in place, and whose Closed event
 * detaches those handlers. Two buttons swap this page for the station list or the map.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.MeteoStation;
using System;
using System.Collections.ObjectModel;

namespace DalveTra.MeteoStation.Mobile.UI.Field {
    using Field = DalveTra.MeteoStation.Web.Models.Field;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class List : CommonContentPage {
        /// <summary>
        /// Set only after a whole reload finishes, so appearing again while a load is still running
        /// starts another reload.
        /// </summary>
        bool isInitialized;
        ObservableCollection<Field> fields { get; set; }

        public List() {
			InitializeComponent();
        }

        async void list_ItemTapped(object sender, ItemTappedEventArgs e) {
            ListView.FieldListItem? model = e.Item as ListView.FieldListItem;

            // The page opens only if a field with the same ID is still in the backing collection;
            // the page receives the row's own field object.
            if(model != null && fields.FirstOrDefault(f => f.ID == model.Field?.ID) is Field field) {
                SummaryPage page = new SummaryPage(model.Field);

                page.Closed += SummaryPage_Closed;
                page.Updated += SummaryPage_Updated;
                page.Deleted += SummaryPage_Deleted;

                await Navigation.TPushAsync(page);
            }
        }

        void SummaryPage_Closed(object? sender, EventArgs e) {
            if (sender is SummaryPage page) {
                page.Closed -= SummaryPage_Closed;
                page.Updated -= SummaryPage_Updated;
                page.Deleted -= SummaryPage_Deleted;
            }
        }

        /// <summary>
        /// Swaps the stored field for the page's model at the same position so order is kept: a
        /// match at index 2 of 5 is removed and the model inserted at 2, leaving 5 items.
        /// </summary>
        void SummaryPage_Updated(object? sender, EventArgs e) {
            if (sender is SummaryPage page) {
                Field? field = fields.FirstOrDefault(x => x.ID == page.Model?.ID);

                if (field != null) {
                    int index = fields.IndexOf(field);

                    if(0 <= index && index < fields.Count) {
                        fields.RemoveAt(index);
                        fields.Insert(index, page.Model);
                    }

                    // Runs even when the range check skipped the swap, so the row is refreshed
                    // either way.
                    this.list.Update(page.Model);
                }
            }
        }

        void SummaryPage_Deleted(object? sender, EventArgs e) {
            if (sender is SummaryPage page) {
                Field? field = fields.FirstOrDefault(x => x.ID == page.Model?.ID);

                if (field != null) {
                    fields.Remove(field);
                    this.list.Remove(field);
                }
            }
        }

        void Reload() {
            this.container.IsActivityRunning = true;

            // start loading objects in a background thread.
            ETask.Run(async () => {
                await PopulateListView();
                // isInitialized is set only after every result has been awaited, together with
                // hiding the indicator on the main thread.
                MainThread.BeginInvokeOnMainThread(() => {
                    this.container.IsActivityRunning = false;
                    this.isInitialized = true;
                });
            });
        }

        protected override void OnAppearing() {
            base.OnAppearing();

            if(UserPreferencesService.Instance.JustUpdated || !isInitialized) {
                Reload();
            }
        }

        async Task PopulateListView() {
            using(FieldService service = new FieldService(TokenServiceHelper.SessionToken)) {
                IEnumerable<Task<StatusModel<ObservableCollection<Field>>>> tasks = service.IndexWithUpdate();

                // Results are awaited one after another; each non-null one replaces the whole
                // collection and the rows, so with three results the list is refilled up to three
                // times and ends with the last non-null data.
                foreach(Task<StatusModel<ObservableCollection<Field>>> task in tasks) {
                    try {
                        StatusModel<ObservableCollection<Field>>? model = await task;

                        ObservableCollection<Field>? data = model?.Data;

                        if(data != null) {
                            MainThread.BeginInvokeOnMainThread(() => {
                                // Uses the result just awaited, so the collection matches the
                                // rows shown.
                                this.fields = data;
                                this.list.Populate(data);
                            });
                        }
                    } catch(KeyNotFoundException) {
                        // Justification: If a KeyNotFoundException is thrown we ignore it since it means the operation was cancelled.
                    }
                }
            }
        }

        async void btnObject_Clicked(object sender, EventArgs e) {
            await this.ReplaceWith<MeteoStation.List>();
        }

        async void btnMap_Clicked(object sender, EventArgs e) {
            Map.MeteoMapPage page = new Map.MeteoMapPage(showsMeteobots: false);
            await this.ReplaceWith(page);
        }
	}
}
