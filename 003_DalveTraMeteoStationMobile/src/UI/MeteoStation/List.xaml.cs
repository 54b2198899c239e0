/*
 * Loads the user's devices in the background, groups the accessible ones into sections with the
 * user's chosen units, and lets the user filter them by position name or open one on a dashboard.
 * OnAppearing drives loading: the raw response is kept for navigation lookups, and grouped rows
 * are kept for display and filtering. The Fields button's visibility comes from a profile check
 * until the first successful load, and afterwards from SubscriptionRefreshMessage, registered in
 * OnAppearing and unregistered on Unloaded. Filtering runs on each keystroke except on iOS, where
 * it runs when search ends.
 */
using System.Linq;
using Microsoft.Maui.Layouts;
using CommunityToolkit.Mvvm.Messaging;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Messages;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.Field;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Mobile.UI.Measurement;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation;

public partial class List : CommonContentPage
{
    /// <summary>
    /// Set only after a fetch succeeds while the page is visible. Until then, every appearance
    /// repeats the device fetch and the field-feature check.
    /// </summary>
    bool isInitialized;
    bool isSubscribedToAppEvents;
    /// <summary>
    /// Raw service response, including inaccessible devices. GoToItem looks devices up here by ID.
    /// </summary>
    DevicesModel? deviceModelList;
    /// <summary>
    /// Grouped, unfiltered rows. Each filter is derived from this list, so clearing the search
    /// restores it in full.
    /// </summary>
    public List<ListGroup<DeviceListModel>> deviceListModelList;

    public List()
    {
        InitializeComponent();

        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            // iOS only: a dimming overlay whose visibility is bound to the search field's focus.
            var overlayOnSearchActive = new BoxView() { Color = (Color)Application.Current!.Resources["colorDarkSemiTransparentOverlay"] };
            overlayOnSearchActive.SetBinding(BoxView.IsVisibleProperty, new Binding(nameof(txtSearchText.IsFocused), source: txtSearchText));

            // One recognizer is shared by the overlay and the search symbol, so tapping either
            // ends the search.
            var tapGestureRecognizerForSearchCancel = new TapGestureRecognizer();
            tapGestureRecognizerForSearchCancel.Tapped += TapGestureRecognizerForSearchCancel_Tapped;

            overlayOnSearchActive.GestureRecognizers.Add(tapGestureRecognizerForSearchCancel);
            lblSymbolSearch.GestureRecognizers.Add(tapGestureRecognizerForSearchCancel);

            // X and size are proportional while Y is absolute, so the overlay spans the full width
            // and starts 60 units down, leaving the search bar uncovered.
            AbsoluteLayout.SetLayoutBounds(overlayOnSearchActive, new Rect(0, 60, 1, 1));
            AbsoluteLayout.SetLayoutFlags(overlayOnSearchActive, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.SizeProportional);

            absoluteLayout.Add(overlayOnSearchActive);
        }

        // Off iOS, filtering follows every text change. On iOS it waits for StopSearching.
        if (DeviceInfo.Platform != DevicePlatform.iOS)
        {
            txtSearchText.TextChanged += txtSearchText_TextChanged;
        }

        Unloaded += List_Unloaded;
    }

    void List_Unloaded(object? sender, EventArgs e)
    {
        if (isSubscribedToAppEvents)
        {
            // unsubscribe to app events
            WeakReferenceMessenger.Default.Unregister<SubscriptionRefreshMessage>(this);

            isSubscribedToAppEvents = false;
        }

        Unloaded -= List_Unloaded;
    }

    async void list_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        await GoToItem(e.Item);
    }

    async Task GoToItem(object item)
    {

        // The tapped row is matched to its full device model through DeviceID, because the
        // dashboard needs the full model rather than the row.
        var deviceModel = deviceModelList!.Items.FirstOrDefault(x => x.ID == (item as DeviceListModel)!.DeviceID);
        await Navigation.TPushAsync(new DashboardPage(deviceModel!));
        return;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (!isInitialized)
        {
            // Field availability is rechecked in the background, and the result is applied on the
            // main thread.
            ETask.Run(async () =>
            {
                using (var profileService = new ProfileService(TokenServiceHelper.SessionToken))
                {
                    var refreshedProfileIsFieldAvailable = await profileService.IsFieldFeatureAllowed();
                    MainThread.BeginInvokeOnMainThread(() => btnObject.IsVisible = refreshedProfileIsFieldAvailable);
                }
            });
        }

        // JustUpdated forces a rebuild so that changed measurement units appear in the rows.
        if (UserPreferencesService.Instance.JustUpdated || !isInitialized)
        {
            container.IsActivityRunning = true;

            ETask.Run(async () =>
            {
                using (var service = new DeviceService(TokenServiceHelper.SessionToken))
                {
                    var devices = await service.GetDevices();
                    // A failed request gives no list: the rows shown stay and the indicator stops.
                    if (devices == null)
                    {
                        MainThread.BeginInvokeOnMainThread(() => container.IsActivityRunning = false);
                        return;
                    }
                    this.deviceModelList = devices;

                    // If the page is hidden when the response arrives, the models are stored but
                    // no rows are built and isInitialized stays false, so the next appearance
                    // fetches again.
                    if (IsVisible)
                    {
                        var temperatureUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.AirTemperature);
                        var precipitationUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.Precipitation);
                        var windSpeedUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.WindSpeed);

                        var cultureInfo = DependencyService.Get<ILocalizeService>().GetCurrentCultureInfo();

                        // Only accessible devices are listed. Grouping uses the current culture.
                        var groups = DeviceListGroup.GetGroups(this.deviceModelList.Items.Where(x => x.IsAccessible), cultureInfo);
                        this.deviceListModelList = groups.Select(g => new ListGroup<DeviceListModel>(
                            g.Key,
                            g.Select(x => new DeviceListModel(x)
                                .SetTemperatureUnit(temperatureUnit)
                                .SetPrecipitationUnit(precipitationUnit)
                                .SetWindSpeedUnit(windSpeedUnit))))
                            .ToList();

                        // The text-change handler ignores input while loading, so a search typed
                        // during the load is applied here once the rows are set.
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            list.SetItemsSource(this.deviceListModelList);
                            container.IsActivityRunning = false;

                            var searchTerm = GetSearchTermClean();

                            if (!string.IsNullOrEmpty(searchTerm))
                            {
                                FilterListView(searchTerm);
                            }
                        });

                        // This is set on the background task, possibly before the main-thread
                        // update above runs.
                        this.isInitialized = true;
                    }
                }
            });
        }

        if (!isSubscribedToAppEvents)
        {
            isSubscribedToAppEvents = true;
            // The flag is set before registering so that repeated appearances do not register
            // twice.
            WeakReferenceMessenger.Default.Register<List, SubscriptionRefreshMessage>(this, SyncFeatureSet);
        }

        // version check
        NotificationHelper.CheckForNotificationsIfStale();
    }

    void SyncFeatureSet(List recipient, SubscriptionRefreshMessage m)
    {
        MainThread.BeginInvokeOnMainThread(() =>
        {
            // A null result from IsFeatureAllowed hides the button.
            btnObject.IsVisible = ProfileService.IsFeatureAllowed(m.Subscriptions, Feature.Fields) ?? false;
        });
    }

    async void btnObject_Clicked(object sender, EventArgs e)
    {
        await this.ReplaceWith<Field.List>();
    }

    async void btnMap_Clicked(object sender, EventArgs e)
    {
        var meteoMapPage = new MeteoMapPage(true);
        await this.ReplaceWith(meteoMapPage);
    }

    /// <summary>
    /// Normalizes the search term, for example "  North " becomes "north". A null Text stays null.
    /// </summary>
    private string? GetSearchTermClean() => txtSearchText.Text?.Trim().ToLower();

    void txtSearchText_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Input typed while loading is skipped here and applied when loading finishes.
        if (container.IsActivityRunning)
        {
            return;
        }

        FilterListView(GetSearchTermClean());
    }

    void FilterListView(string? searchText)
    {
        // Before the first load there are no rows, so nothing changes.
        if (this.deviceListModelList != null)
        {
            if (string.IsNullOrEmpty(searchText))
            {
                list.SetItemsSource(this.deviceListModelList);
                return;
            }

            // Matching is a case-insensitive substring test on PositionName: "north" matches
            // "North Field", and rows without a position name never match. Groups left with no
            // matching rows are dropped.
            var filteredGroups = this.deviceListModelList
                .Select(g => new ListGroup<DeviceListModel>(g.Key, g.Where(x => !string.IsNullOrEmpty(x.PositionName) && x.PositionName.ToLower().Contains(searchText))))
                .Where(g => g.Any())
                .ToList();
            
            list.SetItemsSource(filteredGroups);
        }
    }

    void txtSearchText_SearchButtonPressed(object? sender, EventArgs e)
    {
        StopSearching();
    }

    void TapGestureRecognizerForSearchCancel_Tapped(object? sender, TappedEventArgs e)
    {
        StopSearching();
    }

    void StopSearching()
    {
        // On iOS the filter is applied only here, because TextChanged is not wired on that
        // platform.
        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            FilterListView(GetSearchTermClean());
        }

        txtSearchText.Unfocus();
    }
}
