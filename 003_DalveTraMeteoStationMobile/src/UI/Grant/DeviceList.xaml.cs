/*
 * Shows the grant step's device list, loading devices in the background the first time the view
 * appears and again after Reset. PopulateListView fetches the model off the UI thread and wraps
 * each device as a selectable item. Back on the main thread it picks a supervisor or owner
 * template, binds the items and marks the list current. Tapping an item toggles its selection and
 * refreshes the count label, while SelectedItems and ItemsForReview read the same shared
 * collection.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.MeteoStation;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.Grant;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.UI.Grant
{
    public partial class DeviceList : StepView
    {
        public GrantIndexModel Model { get; private set; }
        public bool NeedsReview => ItemsForReview.Any();
        public IEnumerable<DeviceAccessQuotaModel> SelectedItems => collection.Where(x => x.IsSelected).Select(x => x.Data.Model);
        /// <summary>
        /// A device needs review when it is selected and its used count has reached its maximum,
        /// for example UsedCount 5 with MaxCount 5.
        /// </summary>
        public IEnumerable<DeviceAccessQuotaModel> ItemsForReview => collection.Where(x => x.IsSelected).Where(x => x.Data.Model.UsedCount >= x.Data.Model.MaxCount).Select(x => x.Data.Model);

        private ICollection<SelectableListItem<GrantListItemModel>> collection;

        private bool isUpToDate;

        public DeviceList() : base(showPrevButton: false)
        {
            InitializeComponent();
        }

        public override void InitializeOnAppearing()
        {
            base.InitializeOnAppearing();

            // The flag is set only after a successful bind, so a failed fetch leaves it false and
            // the next appearance loads again.
            if (!isUpToDate)
            {
                // The list stays disabled while loading so taps cannot hit an unbound or stale
                // collection.
                list.IsEnabled = false;
                StartActivity();

                ETask.Run(PopulateListView);
            }
        }

        public void Reset()
        {
            StopActivity();
            // Clearing the flag makes the next appearance fetch a fresh model.
            isUpToDate = false;
            Model = null;
            collection = null;
        }

        private async Task PopulateListView()
        {
            var service = new GrantService(TokenServiceHelper.SessionToken);
            Model = await service.IndexDevices();
            // A failed request gives no model: the list stays empty and the indicator stops.
            if (Model == null)
            {
                collection = [];
                MainThread.BeginInvokeOnMainThread(() => StopActivity());
                return;
            }
            collection = Model.Devices.Select(x => new SelectableListItem<GrantListItemModel>
            {
                Data = new GrantListItemModel(x, Model.IsSupervisor)
            }).ToArray();

            // The fetch ran on a background task, so changes to controls are posted to the main
            // thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                UpdateTotalSelected();
                StopActivity();

                if (Model.IsSupervisor)
                {
                    list.ItemTemplate = new DataTemplate(typeof(DeviceListItemSupervisorTemplate));
                }
                else
                {
                    list.ItemTemplate = new DataTemplate(typeof(DeviceListItemOwnerTemplate));
                }

                list.SetItemsSource(collection);

                isUpToDate = true;
                list.IsEnabled = true;
            });
        }

        protected void list_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var selected = e.Item as SelectableListItem;
            if (selected != null)
            {
                var isSelected = selected.IsSelected;
                selected.IsSelected = !isSelected;

                UpdateTotalSelected();
            }
            // Clearing the native selection lets the same row be tapped again, leaving IsSelected
            // as the only selection state.
            list.SelectedItem = null;            
        }

        private void UpdateTotalSelected()
        {
            // The collection is null before the first load and after Reset, when no count can be
            // shown.
            if (collection != null)
            {
                var totalSelected = collection.Count(x => x.IsSelected);
                lblTotal.Text = string.Format(AppResources.TotalSelectedTemplate, totalSelected);
            }
        }
    }
}
