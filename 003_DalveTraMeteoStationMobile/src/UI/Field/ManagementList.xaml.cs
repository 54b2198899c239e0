/*
 * Shows the user's fields grouped by farm and lets them open, delete or hide them. On first
 * appearance it loads the fields through FieldService in the background, builds the shared grouped
 * collection and binds it to the list. List commands delete a field or toggle hiding for one field
 * or a whole group, saving the hidden state through FieldVisibilityService. Tapping a field opens
 * a SummaryPage, and that page's Updated and Deleted events keep grouped in step until it closes.
 */
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using System.Collections.ObjectModel;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.UI.Field
{
    using Field = DalveTra.MeteoStation.Web.Models.Field;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManagementList : CommonContentPage
    {
        /// <summary>
        /// Set only once loading has finished on the main thread, so appearing again before then
        /// starts another Reload.
        /// </summary>
        private bool isInitialized;

        private ObservableCollection<FarmGroup> grouped { get; set; }

        public ManagementList()
        {
            InitializeComponent();

            // Assigned before any loading because PopulateListView hands list.ShowGroupCommand to
            // FarmGroup.FromFields.
            list.DeleteItemCommand = new Command(async x => await DeleteItem(x));
            list.ShowItemCommand = new Command(async x => await ShowItem(x));
            list.ShowGroupCommand = new Command(async x => await ShowGroup(x));
        }

        protected override void CleanUp()
        {
            base.CleanUp();
            // Detaches the item-tapped handler from the list along with the base page cleanup.
            EListView.CleanUp(list, itemTapped: list_ItemTapped);
        }

        private async void list_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is Field model)
            {
                // All three handlers are removed again in SummaryPage_Closed, so each opened page
                // holds references to this list only while it is open.
                var supervision = new SummaryPage(model) { RequestRemote = true };
                supervision.Closed += SummaryPage_Closed;
                supervision.Updated += SummaryPage_Updated;
                supervision.Deleted += SummaryPage_Deleted;
                await Navigation.TPushAsync(supervision);
            }
        }

        private void SummaryPage_Closed(object sender, System.EventArgs e)
        {
            if (sender is SummaryPage page)
            {
                page.Closed -= SummaryPage_Closed;
                page.Updated -= SummaryPage_Updated;
                page.Deleted -= SummaryPage_Deleted;
            }
        }

        private void SummaryPage_Updated(object sender, System.EventArgs e)
        {
            if (sender is SummaryPage page)
            {
                // Applies the page's edited model to the matching entry, using the key and group
                // selectors FarmGroup defines.
                grouped.UpdateItem(page.Model, FarmGroup.ItemKeySelector, FarmGroup.ItemGroupSelector);
            }
        }

        private void SummaryPage_Deleted(object sender, System.EventArgs e)
        {
            if (sender is SummaryPage page)
            {
                grouped.RemoveItem(page.Model.ID, FarmGroup.ItemKeySelector);
            }
        }

        private void Reload()
        {
            container.IsActivityRunning = true;
            // Loads off the UI thread, so every change to controls inside it goes through
            // MainThread.
            ETask.Run(async () =>
            {
                await PopulateListView();
                MainThread.BeginInvokeOnMainThread(delegate
                {
                    container.IsActivityRunning = false;
                    isInitialized = true;
                });
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!isInitialized)
            {
                Reload();
            }
        }

        private async Task PopulateListView()
        {
            using var service = new FieldService(TokenServiceHelper.SessionToken);
            // Each request that returns data rebuilds grouped and rebinds the list, so the last
            // request with data decides what is shown.
            var requests = service.IndexWithUpdate(false, true);
            foreach (var request in requests)
            {
                try
                {
                    var fields = (await request)?.Data;
                    if (fields is not null)
                    {
                        // Replaces the whole collection, not merging, so earlier groups and their
                        // hidden toggles are discarded.
                        grouped = FarmGroup.FromFields(fields, list.ShowGroupCommand);
                        MainThread.BeginInvokeOnMainThread(delegate
                        {
                            list.ItemsSource = grouped;
                        });
                    }
                }
                catch (KeyNotFoundException)
                {
                }
            }
        }

        private async Task DeleteItem(object parameter)
        {
            // The command parameter must be a boxed int field ID, or this cast throws.
            var id = (int)parameter;
            var prompt = await DisplayActionSheet(AppResources.FieldDeletePrompt, cancel: AppResources.Cancel, destruction: AppResources.DeleteField);
            // Only the destructive button continues; Cancel or dismissing the sheet returns
            // without deleting.
            if (prompt == AppResources.DeleteField)
            {
                container.IsActivityRunning = true;

                using (var service = new FieldService(TokenServiceHelper.SessionToken))
                {
                    var result = await service.Delete(id);
                    // The local list changes only when the server reports success.
                    if (result.Success)
                    {
                        grouped.RemoveItem(id, FarmGroup.ItemKeySelector);
                    }
                }

                container.IsActivityRunning = false;
            }
        }

        private async Task ShowGroup(object parameter)
        {
            var group = (string)parameter;
            var source = GetGroup(group);
            if (source is not null)
            {
                // The group flag flips first and every field is then forced to match it. Example:
                // a visible group with one hidden field becomes hidden, and all its IDs are sent
                // with hidden set to true.
                source.IsHidden = !source.IsHidden;

                foreach (var field in source)
                {
                    field.IsHidden = source.IsHidden;
                }

                using var service = new FieldVisibilityService(TokenServiceHelper.SessionToken);
                await service.SetVisibility(source.Select(x => x.ID), source.IsHidden);
            }
        }

        private async Task ShowItem(object parameter)
        {
            var id = (int)parameter;
            var model = GetField(id);
            if (model is not null)
            {
                // Flipped locally before the server call, so the list reflects the change at once.
                model.IsHidden = !model.IsHidden;

                using var service = new FieldVisibilityService(TokenServiceHelper.SessionToken);
                await service.SetVisibility(new[] { model.ID }, model.IsHidden);
            }
        }

        /// <summary>
        /// Null and empty names are treated as equal, so a group with no name matches a null or
        /// empty parameter.
        /// </summary>
        private FarmGroup GetGroup(string name) => grouped.FirstOrDefault(x => (x.Name ?? string.Empty) == (name ?? string.Empty));

        /// <summary>
        /// Searches the groups in order and returns the first field with this ID, or null when none
        /// matches.
        /// </summary>
        private Field GetField(int id) => grouped.Select(g => g.FirstOrDefault(x => x.ID == id)).FirstOrDefault(x => x is not null);
    }
}
