/*
 * Shows a modal list of selectable items, loads the items asynchronously the first time the page
 * appears, and can filter them as the search text changes. The data delegate receives
 * SelectedItemKey, and its result is kept in a field so filtering can rebuild the list. The first
 * item marked IsSelected is preselected and scrolled into view. The selection, tap and search
 * handlers are attached only after loading finishes. Selections and taps are forwarded to both the
 * events and the public commands, and can optionally close the page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;

namespace DalveTra.MeteoStation.Mobile.UI;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ModalListPage : CommonContentPage
{
	public IEnumerable ItemsSource
	{
		get => (IEnumerable)GetValue(ItemsSourceProperty);
		set => SetValue(ItemsSourceProperty, value);
	}
	
	public static readonly BindableProperty ItemsSourceProperty =
		BindableProperty.Create(
			nameof(ItemsSource),
			typeof(IEnumerable),
			typeof(ModalListPage),
			default(IEnumerable),
			BindingMode.OneWay);

	public DataTemplate ItemTemplate
	{
		get => (DataTemplate)GetValue(ItemTemplateProperty);
		set => SetValue(ItemTemplateProperty, value);
	}
	
	public static readonly BindableProperty ItemTemplateProperty =
		BindableProperty.Create(
			nameof(ItemTemplate),
			typeof(DataTemplate),
			typeof(ModalListPage),
			default(DataTemplate),
			BindingMode.OneWay);
	
	/// <summary>
	/// A plain property, not bindable. It is passed to the data delegate, so it must be set before
	/// the page first appears.
	/// </summary>
	public string SelectedItemKey { get; set; }
	
	public bool AllowFilter
	{
		get => (bool)GetValue(AllowFilterProperty);
		set => SetValue(AllowFilterProperty, value);
	}
	
	public static readonly BindableProperty AllowFilterProperty =
		BindableProperty.Create(
			nameof(AllowFilter),
			typeof(bool),
			typeof(ModalListPage),
			default(bool),
			BindingMode.OneWay);
	
	public string Prompt
	{
		get => (string)GetValue(PromptProperty);
		set => SetValue(PromptProperty, value);
	}
	
	public static readonly BindableProperty PromptProperty =
		BindableProperty.Create(
			nameof(Prompt),
			typeof(string),
			typeof(ModalListPage),
			default(string),
			BindingMode.OneWay);
	
	/// <summary>
	/// Called with an item and the current search text. While it is null, typing in the search bar
	/// changes nothing.
	/// </summary>
	public Func<SelectableListItem, string, bool> Filter { get; set; }
	
	public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

	public event EventHandler<ItemTappedEventArgs> ItemTapped;

	public Command<SelectedItemChangedEventArgs> ItemSelectedCommand;

	public Command<ItemTappedEventArgs> ItemTappedCommand;

	private Func<string, Task<IEnumerable<SelectableListItem>>> dataTask;

	private IEnumerable<SelectableListItem> items;

	/// <summary>
	/// Set once the data arrives, so that later appearances of the page do not reload it.
	/// </summary>
	private bool dataLoaded;

	private bool autoSwitchTemplate;
	private bool autoCloseAfterSelected;
	private bool autoCloseAfterTapped;
	/// <summary>
	/// Stops a second pop, for example when both auto-close flags are set and one tap raises both a
	/// selection and a tap.
	/// </summary>
	private bool isClosed;

	private ListView listView;
	
	private ListViewSelectionMode selectionMode = ListViewSelectionMode.Single;

	public ModalListPage(Func<string, Task<IEnumerable<SelectableListItem>>> dataTask, ListViewSelectionMode selectionMode = ListViewSelectionMode.Single, bool autoSwitchTemplate = false, bool autoCloseAfterSelected = false, bool autoCloseAfterTapped = false)
	{
		this.dataTask = dataTask;
		this.selectionMode = selectionMode;
		this.autoSwitchTemplate = autoSwitchTemplate;
		this.autoCloseAfterSelected = autoCloseAfterSelected;
		this.autoCloseAfterTapped = autoCloseAfterTapped;
		InitializeComponent();
	}
	
	/// <summary>
	/// Uses the app's caching strategy and the template selector only in auto-template mode, and
	/// otherwise the default ListView with the two-line template. A template already set by the
	/// caller is kept.
	/// </summary>
	private void InitializeListView(ListViewSelectionMode selectionMode, bool autoSelectTemplate)
	{
		if (autoSelectTemplate)
		{
			listView = new ListView(App.ListViewElementCachingStrategy);
		}
		else
		{
			listView = new ListView();
		}
		listView.IsGroupingEnabled = false;
		listView.HasUnevenRows = true;
		if(ItemTemplate == null)
		{
			if (autoSelectTemplate)
			{
				ItemTemplate = (CellDataTemplateSelector)Resources["cellDataTemplateSelector"];
			}
			else
			{
				ItemTemplate = (DataTemplate)Resources["twoLineTemplate"];
			}
		}
		listView.SelectionMode = selectionMode;
		// Binds to the page's own properties, so setting ItemTemplate or ItemsSource on the page
		// reaches the list.
		listView.SetBinding(ListView.ItemTemplateProperty, new Binding("ItemTemplate", source: this));
		listView.SetBinding(ListView.ItemsSourceProperty, new Binding("ItemsSource", source: this));
		grid.AddWithSpan(listView, 2, 0, 1, 2);
	}
	
	protected override void OnAppearing()
	{
		base.OnAppearing();
		if (!dataLoaded&&dataTask!=null)
		{
			container.IsActivityRunning = true;
			InitializeListView(selectionMode, autoSwitchTemplate);
			ETask.Run(async () =>
			{
				items = await dataTask.Invoke(SelectedItemKey);
				dataLoaded = true;
				var selectedItem = items.FirstOrDefault(x => x.IsSelected);
				// The loaded items are applied on the main thread because UI controls must be
				// changed there.
				MainThread.BeginInvokeOnMainThread(() =>
				{
					// The list is shown as a copy, while items keeps the full set for filtering.
					listView.ItemsSource = new ObservableCollection<SelectableListItem>(items);
					if (selectedItem != null)
					{
						listView.SelectedItem = selectedItem;
						listView.ScrollTo(selectedItem, ScrollToPosition.Center, false);
					}
					// These handlers are attached after the preselection is set, so setting it
					// neither raises ItemSelected nor triggers auto-close.
					listView.ItemSelected += listView_ItemSelected;
					listView.ItemTapped += listView_ItemTapped;
					txtSearchBar.TextChanged += txtSearchBar_TextChanged;
					container.IsActivityRunning = false;
				});
			});
		}
	}

	protected async void listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
	{
		ItemSelected?.Invoke(this, e);
		ItemSelectedCommand?.Execute(e);
		if(autoCloseAfterSelected)
		{
			await Close();
		}
	}

	private async void listView_ItemTapped(object sender, ItemTappedEventArgs e)
	{
		ItemTapped?.Invoke(this, e);
		ItemTappedCommand?.Execute(e);
		if(autoCloseAfterTapped)
		{
			await Close();
		}
	}

	/// <summary>
	/// If any modal page is open, the top modal is popped. Otherwise the page is popped only when
	/// it is last on the navigation stack. If neither applies, nothing happens and isClosed stays
	/// false, so a later call can still close the page.
	/// </summary>
	public async Task Close()
	{
		if (!isClosed)
		{
			if(this.Navigation.ModalStack.Any())
			{
				isClosed = true;
				await this.Navigation.PopModalAsync();
			}
			else if(this.Navigation.NavigationStack.LastOrDefault()==this)
			{
				isClosed = true;
				await Navigation.TPopAsync();
			}
		}
	}

	private void txtSearchBar_TextChanged(object sender, TextChangedEventArgs e)
	{
		if ((Filter != null) && (items != null))
		{
			// Clearing the search text restores the full loaded list.
			if (string.IsNullOrEmpty(txtSearchBar.Text))
			{
				listView.ItemsSource = new ObservableCollection<SelectableListItem>(items);
			}
			else
			{
				// False sorts before true, so fallback items go to the end. OrderBy is stable, so
				// with matches A(fallback), B and C the list shows B, C, A.
				listView.ItemsSource = new ObservableCollection<SelectableListItem>(
					items.Where(x => Filter(x, txtSearchBar.Text)).OrderBy(x => x.IsFallback).ToArray()
				);
			}
		}
	}

	private void txtSearchBar_SearchButtonPressed(object sender, EventArgs e)
	{
		// Moves focus from the search bar to the list.
		listView.Focus();
	}
}
