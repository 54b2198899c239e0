/*
 * Shows a list of selectable items in a ListView built in code and loads them once, on first
 * appearance, through the supplied delegate, which receives SelectedItemKey. The load runs off the
 * UI thread. Its results, the preselected item and the list and search-bar handlers are then
 * applied on the main thread. Typed search text narrows the loaded items through Filter, and each
 * list selection is re-raised as ItemSelected so the caller can react and then call Close.
 */
using DalveTra.MeteoStation.Localization;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModalListPage : CommonContentPage
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(ModalListPage), null, BindingMode.OneWay);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(ModalListPage), null, BindingMode.OneWay);
        public static readonly BindableProperty AllowFilterProperty = BindableProperty.Create("AllowFilter", typeof(bool), typeof(ModalListPage), null, BindingMode.OneWay);

        /// <summary>
        /// Supplies the items. It is called with SelectedItemKey, so set that key before the page
        /// first appears.
        /// </summary>
        Func<string, Task<IEnumerable<SelectableListItem>>> dataTask;
        /// <summary>
        /// Holds the full loaded list. Filtering always starts from it, never from the subset
        /// currently shown.
        /// </summary>
        IEnumerable<SelectableListItem> items;
        bool dataLoaded = false;
        ListView listView;

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        /// <summary>
        /// Passes straight through to the ListView instead of using the bindable store, so it needs
        /// listView to exist, which the constructor ensures.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return listView.ItemsSource; }

            set { listView.ItemsSource = value; }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }

            set { SetValue(ItemTemplateProperty, value); }
        }

        public string SelectedItemKey { get; set; }

        public bool AllowFilter
        {
            get { return (bool)GetValue(AllowFilterProperty); }

            set { SetValue(AllowFilterProperty, value); }
        }

        public Func<SelectableListItem, string, bool> Filter { get; set; }

        public ModalListPage(Func<string, Task<IEnumerable<SelectableListItem>>> dataTask, bool autoSwitchTemplate = false)
        {
            this.dataTask = dataTask;

            // No TitleBar here! Modal title is shown, when needed, through DataTemplate
            ShowTitleBar = false;

            // Must run before InitializeListView, which reads Resources and adds to stack, and
            // both come from the XAML.
            InitializeComponent();

            InitializeListView(autoSwitchTemplate);
        }

        private void InitializeListView(bool autoSelectTemplate)
        {
            // Don't autoatically ListViewCachingStrategy.RecycleElement when specific DataTemplate is
            // needed. They wouldn't be persisted, otherwise.
            if (autoSelectTemplate)
                listView = new ListView(ListViewCachingStrategy.RecycleElement);
            else
                listView = new ListView();

            // This binding lets any later assignment to this page's ItemTemplate reach the
            // ListView without touching the list itself.
            listView.SetBinding(Xamarin.Forms.ListView.ItemTemplateProperty, new Binding() { Source = this, Path = "ItemTemplate" });

            // Set initial template.
            if (autoSelectTemplate)
                this.ItemTemplate = (CellDataTemplateSelector)Resources["cellDataTemplateSelector"];
            else
                this.ItemTemplate = (DataTemplate)Resources["twoLineTemplate"];

            stack.Children.Add(listView);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // dataLoaded is set only after the delegate completes, so later appearances skip the
            // reload and keep the current list.
            if (!dataLoaded && dataTask != null)
            {
                container.IsActivityRunning = true;

                ETask.Run(async () =>
                {
                    items = await dataTask.Invoke(SelectedItemKey);

                    dataLoaded = true;
                    SelectableListItem selectedItem = items.FirstOrDefault(x => x.IsSelected);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        listView.ItemsSource = items;

                        if (selectedItem != null)
                        {
                            listView.SelectedItem = selectedItem;

                            // Scroll to center of screen in list,
                            // doesn't work while not in View yet (BeginInvokeOnMainThread is not enough)
                            listView.ScrollTo(selectedItem, ScrollToPosition.Center, false);
                        }

                        // These handlers are attached only after the items are in place. The
                        // preselection above therefore does not reach ItemSelected, and search
                        // text typed during loading is not filtered.
                        listView.ItemSelected += listView_ItemSelected;

                        txtSearchBar.TextChanged += txtSearchBar_TextChanged;

                        container.IsActivityRunning = false;
                    });
                });
            }
        }

        protected void listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ItemSelected?.Invoke(this, e);
        }

        public async Task Close()
        {
            // Picks the pop that matches how the page was shown, judged by whether the modal stack
            // holds any page.
            if (Navigation.ModalStack.Any())
                await Navigation.PopModalAsync();
            else
                await Navigation.TPopAsync();
        }

        private void txtSearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Nothing changes without a Filter or before loading. Matches are sorted by
            // IsFallback, false before true, and OrderBy is stable. So A (fallback), B, C becomes
            // B, C, A.
            if (Filter != null && items != null)
            {
                // Clearing the text restores the full loaded list.
                if (String.IsNullOrEmpty(txtSearchBar.Text))
                    listView.ItemsSource = items;
                else
                    listView.ItemsSource = items.Where(x => Filter(x, txtSearchBar.Text)).OrderBy(x => x.IsFallback).ToArray();
            }
        }

        private void txtSearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            // Pressing search moves focus from the search bar to the list.
            listView.Focus();
        }
    }
}
