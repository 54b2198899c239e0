/*
 * Shows a map page that switches between device markers and field regions, loading each set
 * through streamed service results and restoring a separate camera view for each mode. OnAppearing
 * sets up the tab bar, starts the reloads and registers for subscription refresh messages. Each
 * streamed result is passed to the main thread, where CreateMap builds the map view once and
 * RefreshMapView clears and redraws the active set after waiting for the map's ready signal. The
 * showsMeteobots flag decides which set is drawn, which tab bar shows and which static camera view
 * is read and written, and it changes only through UpdateObjectSwitchContext. Camera views are
 * loaded from a settings manager on first appearance, updated whenever the camera goes idle and
 * saved on background tasks, while marker taps show a device card and a second tap on the same
 * marker opens its dashboard.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Map;

using CommunityToolkit.Mvvm.Messaging;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.MeteoStation;
using DalveTra.MeteoStation.Mobile.Models.Messages;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI;
using DalveTra.MeteoStation.Mobile.UI.Field;
using DalveTra.MeteoStation.Mobile.UI.MeteoStation;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.UI.Measurement;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Web.Models.Enum;
using System.Collections.ObjectModel;

public partial class MeteoMapPage : CommonContentPage
{
    #region Properties

    /// <summary>
    /// Defaults to false, so the object toggle stays hidden until the profile check in OnAppearing
    /// or a subscription refresh message reports that field access is allowed.
    /// </summary>
    public static readonly BindableProperty ShowObjectButtonProperty = BindableProperty.Create(nameof(ShowObjectButton), typeof(bool), typeof(MeteoMapPage), false, BindingMode.TwoWay);
    /// <summary>
    /// Set by UpdateObjectSwitchContext to one of two glyph strings, depending on which object set
    /// is about to be shown.
    /// </summary>
    public static readonly BindableProperty ObjectButtonTextProperty = BindableProperty.Create(nameof(ObjectButtonText), typeof(string), typeof(MeteoMapPage), null, BindingMode.TwoWay);
    /// <summary>
    /// Starts with the image assigned in the constructor and is set to null when the page switches
    /// to fields.
    /// </summary>
    public static readonly BindableProperty ObjectButtonImageProperty = BindableProperty.Create(nameof(ObjectButtonImage), typeof(ImageSource), typeof(MeteoMapPage), null, BindingMode.TwoWay);

    public bool ShowObjectButton { get => (bool)GetValue(ShowObjectButtonProperty); set => SetValue(ShowObjectButtonProperty, value); }
    public string ObjectButtonText { get => (string)GetValue(ObjectButtonTextProperty); set => SetValue(ObjectButtonTextProperty, value); }
    public ImageSource ObjectButtonImage { get => (ImageSource)GetValue(ObjectButtonImageProperty); set => SetValue(ObjectButtonImageProperty, value); }

    #endregion

    #region Fields

    /// <summary>
    /// Lock object for CreateMap, so the null check on map and the creation of the map view happen
    /// as one step.
    /// </summary>
    private object mapSyncRoot = new();
    /// <summary>
    /// Created once by CreateMap and kept for the page's lifetime. ClearDevices and ClearFields
    /// check it for null; the drawing paths run after CreateMap and the ready wait in
    /// RefreshMapView.
    /// </summary>
    private MeteoMapView? map;
    /// <summary>
    /// Marker whose card is currently filled in. A second tap on the same instance opens the
    /// dashboard instead of rebuilding the card.
    /// </summary>
    private IMapMarker? tappedMarker;
    /// <summary>
    /// Field statistic chosen on the field tab bar. While null, ShowFields gives each region the
    /// first key of its measurement dictionary.
    /// </summary>
    private string? lastFieldStatisticKey;
    /// <summary>
    /// Measure type shown on every device marker. ShowDevices applies it to each new marker, so it
    /// survives redraws.
    /// </summary>
    private MeasureType lastMarkerMeasureType = MeasureType.AirTemperature;
    /// <summary>
    /// Created lazily in SyncFeatureSetTabBar and reused, so AddOrRemove always acts on the same
    /// instance.
    /// </summary>
    private FormattedTabButton? btnPrecipitation;
    private FormattedTabButton? btnWindSpeed;
    /// <summary>
    /// Set by Map_MapReady. btnObject_Clicked ignores taps until it is true.
    /// </summary>
    private bool isMapReady = false;
    /// <summary>
    /// Completed once when the map reports ready. RefreshMapView awaits it so no markers or regions
    /// are added before then, and TrySetResult makes repeated ready events harmless.
    /// </summary>
    private TaskCompletionSource<bool> mapReady = new();
    /// <summary>
    /// Set only by a reload task whose stream ends while the page is visible. Until then every
    /// OnAppearing reloads both sets, and the caption refresh is skipped.
    /// </summary>
    private bool isInitialized = false;
    /// <summary>
    /// Tracks the messenger registration, so OnAppearing registers once and the Unloaded handler
    /// unregisters only what was registered.
    /// </summary>
    bool isSubscribedToAppEvents = false;
    /// <summary>
    /// Guards SubscribeToMapEvents so each map handler is attached at most once.
    /// </summary>
    bool isSubscribedToMapEvents = false;
    /// <summary>
    /// Selector feature found by the previous RefreshTabBarContainer run. It is null before the
    /// first run, so the first evaluation never forces a profile refresh.
    /// </summary>
    private Feature? deviceMeasurementSelector = null;

    /// <summary>
    /// True shows device markers, false shows field regions.
    /// </summary>
    bool showsMeteobots = true;
    /// <summary>
    /// Toggled by btnTrack and passed to ChangeTrackingState.
    /// </summary>
    private bool trackLocation;
    /// <summary>
    /// Loads and saves the device and field camera views.
    /// </summary>
    private MeteoMapPageSettingsManager settingsManager = new MeteoMapPageSettingsManager();
    /// <summary>
    /// Latest non-null device data. It is used for redraws without new data and for group lookups
    /// in UpdateMessageCard.
    /// </summary>
    private DevicesModel? devices;
    /// <summary>
    /// Latest non-null field data, redrawn when switching to fields without new data.
    /// </summary>
    private ObservableCollection<Field>? fields;
    /// <summary>
    /// Obtained when tracking starts; unsubscribed, disposed and set to null when tracking stops or
    /// the page disappears.
    /// </summary>
    private ILocationService locationService;
    /// <summary>
    /// Created on the first location update. ClearDevices sets it to null because clearing the
    /// markers removes it from the map as well.
    /// </summary>
    private CurrentLocationMarker currentLocationMarker;

    /// <summary>
    /// Static, so the view is shared by every instance of this page and a new page opens where an
    /// earlier one left the device camera.
    /// </summary>
    private static CameraView? lastDeviceCameraView;
    private static CameraView? lastFieldCameraView;
    /// <summary>
    /// True once a device camera was loaded from settings or saved for the first device data. While
    /// false, the first device result fits the camera to the device bounds and moves it there.
    /// </summary>
    private bool hasStoredDeviceCamera;
    private bool hasStoredFieldCamera;
    /// <summary>
    /// Set while a refresh timer is pending, so ScheduleRefresh does not stack timers.
    /// </summary>
    private bool isRefreshScheduled;

    #endregion

    #region Constructor

    /// <summary>
    /// Hooks Unloaded so the map handler and messenger registration are released once the page
    /// leaves the navigation stack.
    /// </summary>
    public MeteoMapPage() : base(true)
    {
        InitializeComponent();
        Unloaded += MeteoMapPage_Unloaded;

        // Writes the default (false) explicitly and sets the image shown on the object button in
        // device mode.
        ShowObjectButton = (bool)ShowObjectButtonProperty.DefaultValue;
        ObjectButtonImage = "field.png";
    }

    /// <summary>
    /// A page that is still on the navigation stack is left untouched, so only a removed page
    /// disconnects its map handler, drops its messenger registration and detaches this handler.
    /// </summary>
    private void MeteoMapPage_Unloaded(object? sender, EventArgs e)
    {
        // FIXED: when navigation back
        if (!Navigation.NavigationStack.Contains(this))
        {
            // FIXED: type 'Native type XXX has been collected'
            map?.Handler?.DisconnectHandler();
            // Unregisters only when OnAppearing registered, and clears the flag so the state stays
            // consistent.
            if (isSubscribedToAppEvents)
            {
                WeakReferenceMessenger.Default.Unregister<SubscriptionRefreshMessage>(this);
                isSubscribedToAppEvents = false;
            }

            // Detaches itself, so later Unloaded events on this instance do nothing.
            Unloaded -= MeteoMapPage_Unloaded;
        }
    }

    /// <summary>
    /// Sets the mode through UpdateObjectSwitchContext, so the button text matches it. No camera is
    /// moved here; that happens once data arrives.
    /// </summary>
    public MeteoMapPage(bool showsMeteobots) : this()
    {
        // FIXED: change initialization of 'showsMeteobots' to move camera judicially
        // during insertion into InitialPage.Items and after OnAppeared is called
        this.UpdateObjectSwitchContext(showsMeteobots);
    }

    #endregion

    #region Overrides

	/// <summary>
	/// Refreshes captions, tab bar and data each time the page appears, and registers for
	/// subscription refresh messages once.
	/// </summary>
	protected override void OnAppearing()
	{
		base.OnAppearing();

        // On later appearances the field statistic captions are read again from the Common
        // resources, so they match the current resource strings. The first appearance skips this
        // step.
        if (isInitialized)
        {
            btnPrecipitationYear.ButtonText = Common.PrecipitationSinceYearStart.ToUpper();
            btnPrecipitationSowing.ButtonText = Common.PrecipitationSinceSowing.ToUpper();
            btnAirTemperatureSum.ButtonText = Common.AirTemperatureSum.ToUpper();
            btnPrecipitationLast.ButtonText = Common.PrecipitationLastDate.ToUpper();
            btnPrecipitationExpected.ButtonText = Common.PrecipitationExpected.ToUpper();
        }

        // FIXED: always maintain RefreshTabBarContainer, otherwise
        // a. current page will show the wrong tab bar on OnAppearing
        // b. if TranslateExtension is used on some UI element, all controls will lose their
        //    position or be invisible until another RefreshTabBarContainer is called (pressing the middle button)
        this.RefreshTabBarContainer(this.showsMeteobots, false);
        // First appearance only: stored cameras are loaded and the profile service is asked on a
        // background task whether the field feature is allowed. The answer is applied on the main
        // thread.
        if (!isInitialized)
		{
			ETask.Run(async () =>
			{
                // Sets the hasStored flags on this background task, but assigns the static camera
                // views through the main thread.
                LoadCameras();
                using (var service = new ProfileService(TokenServiceHelper.SessionToken))
                {
                    var showObjectButton = await service.IsFieldFeatureAllowed();
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        this.ShowObjectButton = showObjectButton;
                    });
                }
            });
		}

        // Reloads both sets with cache allowed when preferences have just changed or the page has
        // never finished a visible reload. Otherwise the data already in memory is redrawn.
        if (UserPreferencesService.Instance.JustUpdated || !this.isInitialized)
        {
            ReloadDevices(allowCache: true);
            ReloadFields(allowCache: true);
        }
        else if (this.map != null)
        {
            // BEGIN HACK
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                // Passes isCached false, so the redraw also schedules the refresh command.
                await RefreshMapView(this.showsMeteobots, false);
            });
            // END HACK
        }

		// FIXED: subscription refresh
		// when changing app language and returning, sometimes subscription becomes unauthorized
		// this way RefreshTabBarContainer(...) is called for the feature set evaluate
		if (!this.isSubscribedToAppEvents)
		{
			// Set before registering. The weak messenger does not keep the page alive, and
			// SyncFeatureSet receives each message.
			this.isSubscribedToAppEvents = true;
			WeakReferenceMessenger.Default.Register<MeteoMapPage, SubscriptionRefreshMessage>(this, SyncFeatureSet);
		}

        NotificationHelper.CheckForNotificationsIfStale();
    }

    /// <summary>
    /// Applies subscription features from a message that may arrive on any thread, so all work is
    /// posted to the main thread. When both selector features are allowed, the full selector wins
    /// over the basic one.
    /// </summary>
    private void SyncFeatureSet(MeteoMapPage recipient, SubscriptionRefreshMessage m)
    {
		// FIXED: System.InvalidOperationException: The current thread is not the main thread.
		MainThread.BeginInvokeOnMainThread(async () =>
		{
            // Remembers whether the object button was visible before the message, to detect when
            // field access is lost.
            var lastMapSelectorAllowed = ShowObjectButton;

            // A null answer from IsFeatureAllowed counts as not allowed.
            this.ShowObjectButton = ProfileService.IsFeatureAllowed(m.Subscriptions, Feature.FieldAccess) ?? false;

            // Stays None when neither selector is allowed, which hides both tab bars in
            // SyncFeatureSetTabBar.
            var measureSelectorFeature = Feature.None;
            if (ProfileService.IsFeatureAllowed(m.Subscriptions, Feature.MapDeviceMeasurementSelectorFull) ?? false)
            {
                measureSelectorFeature = Feature.MapDeviceMeasurementSelectorFull;
            }
            else if (ProfileService.IsFeatureAllowed(m.Subscriptions, Feature.MapDeviceMeasurementSelector) ?? false)
            {
                measureSelectorFeature = Feature.MapDeviceMeasurementSelector;
            }

            this.SyncFeatureSetTabBar(this.showsMeteobots, measureSelectorFeature);

            // FIXED: assigned Field feature > Device feature
            // error when Field button is clicked because map camera & marker count are messy
            if (!this.showsMeteobots)
            {
                // Example: in field mode the button goes from visible to hidden, so
                // ToggleObjectContext switches the page back to devices.
                if (lastMapSelectorAllowed && !ShowObjectButton)
                {
                    await ToggleObjectContext();
                }
            }
        });
    }

    /// <summary>
    /// Called for the refresh command. It hides the command and reloads only the active set without
    /// cache, which shows the background busy state. It returns success at once because the reload
    /// runs on its own task.
    /// </summary>
    protected async override Task<StatusModel?> QueryData(object? parameter)
    {
        MainThread.BeginInvokeOnMainThread(() =>
        {
            RefreshCommandIsVisible = false;
        });

        if (this.showsMeteobots)
        {
            this.ReloadDevices(false);
        }
        else
        {
            this.ReloadFields(false);
        }

        return new StatusModel() { Success = true };
    }

	#endregion

	#region Map service

	/// <summary>
	/// Builds the map view on the first call, using cameraView as its starting camera. Later calls
	/// ignore cameraView and only attach event handlers if asked. The empty-data paths pass null
	/// and false, so a map exists without tap or camera handlers until real data arrives.
	/// </summary>
	private void CreateMap(CameraView cameraView, bool subscribeToEvents = true)
    {
        lock (mapSyncRoot)
        {
			if (this.map == null)
			{
                this.map = new MeteoMapView(cameraView);
				this.map.MapReady += Map_MapReady;

                // With clustering off, each device keeps its own marker.
                this.map.AllowClustering = false;
                this.map.VerticalOptions = LayoutOptions.Fill;
                this.map.HorizontalOptions = LayoutOptions.Fill;

				// The container and the overlay share this map instance. SwitchFieldStatistic
				// later refreshes the overlay to redraw region text.
				this.container.Content = this.map;
                this.mapOverlay.MapView = this.map;
			}
            
            if (subscribeToEvents)
            {
                this.SubscribeToMapEvents();
            }
        }
    }

    /// <summary>
    /// Attaches tap and camera handlers once. Only CreateMap calls it, after map has been assigned
    /// inside the lock.
    /// </summary>
    private void SubscribeToMapEvents()
    {
        if (!this.isSubscribedToMapEvents)
        {
            this.isSubscribedToMapEvents = true;
            
            this.map.MarkerTap += Map_MarkerTap;
            this.map.FieldTap += Map_FieldTap;
            
            // FIXED: white areas after camera animation on Android
            this.map.CameraMove += Map_CameraMove;
            // Idle events store and save the camera view for the mode that is showing.
            this.map.CameraIdle += Map_CameraIdle;
        }
    }

    /// <summary>
    /// Reads showsMeteobots when the event arrives, so the view is stored for whichever set is on
    /// screen at that moment.
    /// </summary>
    private void Map_CameraIdle(object? sender, CameraEventArgs e)
    {
        HandleCameraChange(e.CameraView, this.showsMeteobots);
    }

	private void Map_CameraMove(object? sender, CameraEventArgs e)
	{
	}

	/// <summary>
	/// Sets both the flag used by the object button and the task that RefreshMapView awaits.
	/// </summary>
	private void Map_MapReady(object? sender, EventArgs e)
    {
        this.isMapReady = true;
        this.mapReady.TrySetResult(true);
    }

    // BEGIN HACK
    private void MoveCameraFromBackgroundThread(CameraView cameraView)
    {
        // Posts the move to the main thread so reload callbacks can request it after their redraw.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            await this.MoveCameraWithRetry(cameraView);
        });
    }

    /// <summary>
    /// If the first move throws, it is tried once more after one second. An exception on the second
    /// try is caught and the move is given up.
    /// </summary>
    private async Task MoveCameraWithRetry(CameraView cameraView)
    {
        try
        {
            this.MoveCamera(cameraView);
        }
        catch
        {
            await Task.Delay(1000);
            try
            {
                this.MoveCamera(cameraView);
            }
            catch
            {
            }
        }
    }
    // END HACK

    private void AutoAdjustCamera(bool showsMeteobots)
    {
        // Fits the camera to all markers or all fields. ToggleObjectContext uses it when the
        // target mode has no stored view.
        if (showsMeteobots)
        {
            this.map.AutoAdjustCameraForMarkers();
        }
        else
        {
            this.map.AutoAdjustCameraForFields();
        }
    }

    private void MoveCamera(CameraView cameraView)
    {
        this.map.MoveCamera(cameraView);
    }

	#endregion
	
	#region Devices

    /// <summary>
    /// Enumerates GetDevicesWithUpdate as a sequence of tasks awaited one after another on a
    /// background task, so several results may arrive and each is drawn as it comes. allowCache
    /// true drives the foreground busy indicator, false the background one.
    /// </summary>
    private void ReloadDevices(bool allowCache = true)
    {
        if (allowCache)
        {
            // Set before the background task starts, so the busy indicator shows at once. A reload
            // without cache shows no foreground busy state here.
            this.IsBusyForeground = true;
        }

        ETask.Run(async () =>
        {
            using (var service = new DeviceService(TokenServiceHelper.SessionToken))
            {
                foreach (var task in service.GetDevicesWithUpdate(allowCache))
                {
                    // FIXED: show busy for background reload
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        if (allowCache)
                        {
                            this.IsBusyForeground = true;
                        }
                        else
                        {
                            this.IsBusyBackground = true;
                        }
                    });

                    try
                    {
                        // The await is inside the try, so a KeyNotFoundException thrown by the
                        // task is caught below.
                        var taskResult = await task;
                        var devices = taskResult?.Data;
                        if (devices != null)
                        {
                            // Stored even when the page is hidden, so a later redraw or mode
                            // switch uses the newest data.
                            this.devices = devices;
                            if (this.IsVisible)
                            {
                                MainThread.BeginInvokeOnMainThread(async () =>
                                {
                                    // Checks the mode again on the main thread, because it can
                                    // change after the background check. Device data that arrives
                                    // in field mode is kept in this.devices but not drawn.
                                    if (!this.showsMeteobots || devices == null)
                                    {
                                        return;
                                    }

                                    if (allowCache)
                                    {
                                        this.IsBusyForeground = false;
                                    }
                                    else
                                    {
                                        this.IsBusyBackground = false;
                                    }

                                    // Example: with no stored camera, the first result computes
                                    // the device bounds, saves them, sets the flag and moves the
                                    // camera after the redraw. Later results use
                                    // lastDeviceCameraView, or recompute the bounds while it is
                                    // still null, without moving.
                                    var moveCamera = !this.hasStoredDeviceCamera;
                                    CameraView cameraView;
                                    if (!this.hasStoredDeviceCamera || lastDeviceCameraView == null)
                                    {
                                        cameraView = CameraView.FromLocationBounds(devices.Items.GetOwnOrDefaultBounds());
                                        if (!this.hasStoredDeviceCamera)
                                        {
                                            this.hasStoredDeviceCamera = true;
                                            this.SaveCameraInBackground(cameraView, this.showsMeteobots);
                                        }
                                    }
                                    else
                                    {
                                        cameraView = lastDeviceCameraView;
                                    }

                                    // The camera argument only matters if this call creates the
                                    // map.
                                    this.CreateMap(cameraView, true);

                                    // Passes IsCached, so a result that is not cached also
                                    // schedules the refresh command.
                                    await RefreshMapView(this.showsMeteobots, taskResult.IsCached, devices, null);
                                    if (moveCamera)
                                    {
                                        // The move is posted after the redraw completes.
                                        this.MoveCameraFromBackgroundThread(cameraView);
                                    }
                                });
                            }
                        }
                        else
                        {
                            // FIXED: when leaving page with switch to MeteoBots
                            // only sync services that are 'Visible' this time, otherwise
                            // after restore from camera view settings, switch button will not work
                            if (this.IsVisible && this.showsMeteobots)
                            {
                                MainThread.BeginInvokeOnMainThread(() =>
                                {
                                    // With no data, a bare map without handlers is still created.
                                    // A result that is not cached also schedules the refresh
                                    // command.
                                    this.CreateMap(null, false);
                                    if (taskResult != null && !taskResult.IsCached)
                                    {
                                        ScheduleRefresh();
                                    }
                                });
                            }
                        }
                        // Each awaited result that does not throw is handed to WidgetService, even
                        // one without data.
                        WidgetService.SaveAndRefresh(taskResult);
                    }
                    catch (KeyNotFoundException)
                    {
                        // The bare map is created only in device mode. Exceptions other than
                        // KeyNotFoundException leave the task.
                        if (this.showsMeteobots)
                        {
                            MainThread.BeginInvokeOnMainThread(() => this.CreateMap(null, false));
                        }
                    }

                    // Clears the busy state after each handled result.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        if (allowCache)
                        {
                            this.IsBusyForeground = false;
                        }
                        else
                        {
                            this.IsBusyBackground = false;
                        }
                    });
                }
            }

            // FIXED: first streamed update when the map is not visible yet, only
            // accept data when map is visible, otherwise it restores from wrong camera view cache
            if (this.IsVisible)
            {
                // If the page is hidden when the stream ends, isInitialized stays false and the
                // next OnAppearing reloads with cache again.
                this.isInitialized = true;
            }
        });
    }

    /// <summary>
    /// Adds one marker for each device that has a last position and skips devices without one. Each
    /// marker gets the active state and the currently selected measure type, and the data is kept
    /// for later redraws.
    /// </summary>
    private void ShowDevices(DevicesModel devices, bool isCached)
    {
        if (devices != null)
        {
            foreach (var device in devices.Items.Where(m => m.LastPosition != null))
            {
                var marker = new DeviceMarker(device);
                marker.IsActive = device.IsActive;
                marker.DisplayedMeasureType = this.lastMarkerMeasureType;
                this.map.Markers.Add(marker);
            }
            
            this.devices = devices;
        }
    }

    #endregion

    #region Fields

    /// <summary>
    /// Same streaming pattern as ReloadDevices, for fields. The await is inside the try, so a
    /// KeyNotFoundException from the task itself is also caught. Widgets are not updated for
    /// fields.
    /// </summary>
    private void ReloadFields(bool allowCache = true)
    {
        if (allowCache)
        {
            this.IsBusyForeground = true;
        }

        ETask.Run(async () =>
        {
            using (var service = new FieldService(TokenServiceHelper.SessionToken))
            {
                // Streams field results in the same way as GetDevicesWithUpdate in ReloadDevices.
                foreach (var task in service.IndexWithUpdate(true, allowCache))
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        if (allowCache)
                        {
                            this.IsBusyForeground = true;
                        }
                        else
                        {
                            this.IsBusyBackground = true;
                        }
                    });

                    try
                    {
                        var taskResult = await task;
                        var fields = taskResult?.Data;
                        if (fields != null)
                        {
                            this.fields = fields;
                            if (this.IsVisible)
                            {
                                MainThread.BeginInvokeOnMainThread(async () =>
                                {
                                    // Field data is drawn only while in field mode; otherwise it
                                    // is just stored.
                                    if (this.showsMeteobots || fields == null)
                                    {
                                        return;
                                    }

                                    if (allowCache)
                                    {
                                        this.IsBusyForeground = false;
                                    }
                                    else
                                    {
                                        this.IsBusyBackground = false;
                                    }

                                    // Same camera rule as for devices, using the bounds of all
                                    // fields and the field camera flag and view.
                                    var moveCamera = !this.hasStoredFieldCamera;
                                    CameraView cameraView;
                                    if (!this.hasStoredFieldCamera || lastFieldCameraView == null)
                                    {
                                        cameraView = CameraView.FromLocationBounds(fields.GetBounds());
                                        if (!this.hasStoredFieldCamera)
                                        {
                                            this.hasStoredFieldCamera = true;
                                            this.SaveCameraInBackground(cameraView, this.showsMeteobots);
                                        }
                                    }
                                    else
                                    {
                                        cameraView = lastFieldCameraView;
                                    }

                                    this.CreateMap(cameraView, true);

                                    await RefreshMapView(this.showsMeteobots, taskResult.IsCached, null, fields);
                                    if (moveCamera)
                                    {
                                        this.MoveCameraFromBackgroundThread(cameraView);
                                    }
                                });
                            }
                        }
                        else
                        {
                            // Empty field data creates a bare map only while the page is visible
                            // and in field mode.
                            if (this.IsVisible && !this.showsMeteobots)
                            {
                                MainThread.BeginInvokeOnMainThread(() =>
                                {
                                    this.CreateMap(null, false);
                                    if (taskResult != null && !taskResult.IsCached)
                                    {
                                        ScheduleRefresh();
                                    }
                                });
                            }
                        }
                    }
                    catch (KeyNotFoundException)
                    {
                        if (!this.showsMeteobots)
                        {
                            MainThread.BeginInvokeOnMainThread(() => this.CreateMap(null, false));
                        }
                    }

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        if (allowCache)
                        {
                            this.IsBusyForeground = false;
                        }
                        else
                        {
                            this.IsBusyBackground = false;
                        }
                    });
                }
            }

            // FIXED: first streamed update when the map is not visible yet, only
            // accept data when map is visible, otherwise it restores from wrong camera view cache
            if (this.IsVisible)
            {
                this.isInitialized = true;
            }
        });
    }

    /// <summary>
    /// Builds one region for each visible field with at least three boundary points. Each region
    /// carries five statistic measurements keyed by resource names. Missing statistic values become
    /// 0 and missing dates stay null.
    /// </summary>
    private void ShowFields(ObservableCollection<Field>? fields)
    {
        if (fields != null)
        {
            var index = 0;

            // Units are read once for the whole batch, not once per field.
            var precipitationUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.Precipitation);
            var windSpeedUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.WindSpeed);
            var airTemperatureUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.AirTemperature);
            // Example: a field with only two boundary points is skipped, because a region needs
            // more than two.
            foreach (var subject in fields.Where(f => !f.IsHidden).Where(f => f.Bounds != null && f.Bounds.Length > 2))
            {
                index++;
                Dictionary<string, IMeasureModel> measurements = new();
                // Each null link in the statistics chain falls back to 0.
                decimal precipitationSinceYearStart = subject.Statistics?.Precipitation?.SinceStartOfYear?.Value ?? 0;
                decimal precipitationSinceSowing = subject.Statistics?.Precipitation?.SinceSeeding?.Value ?? 0;
                decimal airTemperatureSum = subject.Statistics?.Temperature?.SumSinceVegetation ?? 0;
                DateTime? precipitationLastDate = subject.Statistics?.Precipitation?.Last?.Key;
                decimal precipitationLast = subject.Statistics?.Precipitation?.Last?.Value ?? 0;
                DateTime? precipitationExpectedDate = subject.Statistics?.Precipitation?.Expected?.Key;
                decimal precipitationExpected = subject.Statistics?.Precipitation?.Expected?.Value ?? 0;

                // All five keys are distinct, so Add never throws here.
                measurements.Add(nameof(Common.PrecipitationSinceYearStart), new MeasureModel(precipitationSinceYearStart, MeasureType.Precipitation, precipitationUnit, AggregationTimeSpan.SinceYearStart));
                measurements.Add(nameof(Common.PrecipitationSinceSowing), new MeasureModel(precipitationSinceSowing, MeasureType.Precipitation, precipitationUnit, AggregationTimeSpan.SinceSeeding));
                measurements.Add(nameof(Common.AirTemperatureSum), new MeasureModel(airTemperatureSum, MeasureType.AirTemperature, airTemperatureUnit));
                // For the last and expected precipitation, the date goes into Timestamp and the
                // amount into the value.
                measurements.Add(nameof(Common.PrecipitationLastDate), new MeasureModel(precipitationLast, MeasureType.Precipitation, precipitationUnit, AggregationTimeSpan.SinceYearStart) { Timestamp = precipitationLastDate });
                measurements.Add(nameof(Common.PrecipitationExpected), new MeasureModel(precipitationExpected, MeasureType.Precipitation, precipitationUnit, AggregationTimeSpan.SinceYearStart) { Timestamp = precipitationExpectedDate });

                // Applies the previously chosen statistic to regions drawn later, so a redraw
                // keeps the user's choice.
                var region = new FieldRegion(subject, measurements)
                {
                    MeasureKey = lastFieldStatisticKey ?? measurements.First().Key
                };

                this.map.Regions.Add(region);
            }
            
            this.fields = fields;
        }
    }

    #endregion

    #region Clearing

    /// <summary>
    /// Setting the location marker field to null lets UpdateCurrentLocationMarker add a fresh
    /// marker after the clear.
    /// </summary>
    private void ClearDevices()
    {
        if (this.map != null)
        {
            this.currentLocationMarker = null;
            this.map.Markers.Clear();
        }
    }

    private void ClearFields()
    {
        if (this.map != null)
        {
            this.map.Regions.Clear();
        }
    }

    #endregion

    #region Page content logic

    /// <summary>
    /// Finds the measurement selector on a background task, using the loaded device data first and
    /// the profile service otherwise. When the selector differs from the previous run, a profile
    /// refresh is triggered. The tab bar is then updated on the main thread.
    /// </summary>
    private void RefreshTabBarContainer(bool toMeteobots, bool animate = true)
    {
        ETask.Run(async () =>
        {
            Feature measurementSelector;
            var forceFeatureSetRefresh = false;
            using (var service = new ProfileService(TokenServiceHelper.SessionToken))
            {
                // FIXED: grid with tab buttons is empty when features are evaluated very fast on first page visit
                measurementSelector = this.devices?.MeasurementSelector ?? await service.GetMapDeviceMeasurementSelector();
                // Example: the previous run gave the basic selector and this one gives the full
                // selector, so a profile refresh is forced. On the first run nothing is compared.
                if (this.deviceMeasurementSelector.HasValue)
                {
                    if (this.deviceMeasurementSelector != measurementSelector)
                    {
                        forceFeatureSetRefresh = true; // FIXED: set new measurement group
                    }
                }
            }

            this.deviceMeasurementSelector = measurementSelector;
            if (forceFeatureSetRefresh)
            {
                ProfileService.TriggerRefresh(TokenServiceHelper.SessionToken);
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                this.SyncFeatureSetTabBar(toMeteobots, measurementSelector);
            });
        });
    }

    /// <summary>
    /// Either selector feature shows a tab bar for the current mode. Only the full selector adds
    /// the precipitation and wind buttons to the marker tabs; any other feature hides both tab
    /// bars.
    /// </summary>
    private void SyncFeatureSetTabBar(bool toMeteobots, Feature measurementSelector)
    {
        if (measurementSelector == Feature.MapDeviceMeasurementSelectorFull || measurementSelector == Feature.MapDeviceMeasurementSelector)
        {
            if (toMeteobots)
            {
                // Created once and reused, so AddOrRemove can find the same instance on later
                // calls.
                this.btnPrecipitation ??= new FormattedTabButton()
                {
                    CommandParameter = nameof(MeasureType.Precipitation),
                    ImageSource = "Precipitation.png",
                    ContentPadding = 4,
                    Accent = (Color)Application.Current.Resources["colorRain"]
                };

                this.btnWindSpeed ??= new FormattedTabButton()
                {
                    CommandParameter = nameof(MeasureType.WindSpeed),
                    ImageSource = "WindSpeed.png",
                    ContentPadding = 4,
                    Accent = (Color)Application.Current.Resources["colorWind"]
                };

                // Example: full selector adds both buttons; basic selector removes them again if
                // they were added earlier.
                var showsMeteobotPrecipitationSelector = measurementSelector == Feature.MapDeviceMeasurementSelectorFull;
                // FIXED: change code, refresh TabBar content
                this.tabBarMarkers.AddOrRemove(this.btnPrecipitation, showsMeteobotPrecipitationSelector);
                this.tabBarMarkers.AddOrRemove(this.btnWindSpeed, showsMeteobotPrecipitationSelector);

                // FIXED: fill all spaces > when no visibile control is in container (markerCard or messageCard) show measure buttons
                tabBarContainerMarkers.IsVisible = !messageCard.IsVisible && !markerCard.IsVisible;
                tabBarContainerFields.IsVisible = false;
                // Keeps the label in step with the measure type shown on the markers.
                this.RefreshSelectedMeasureUnitLabel(this.lastMarkerMeasureType);
            }
            else
            {
                // Field mode shows the field tabs for either selector level.
                tabBarContainerFields.IsVisible = true;
                tabBarContainerMarkers.IsVisible = false;
            }
        }
        else
        {
            tabBarContainerMarkers.IsVisible = false;
            tabBarContainerFields.IsVisible = false;
        }
    }

    /// <summary>
    /// Switches to the other set through RefreshMapView. showsMeteobots is already flipped
    /// afterwards, so the camera view read here belongs to the new mode. Without a stored view, the
    /// camera fits the new objects.
    /// </summary>
    private async Task ToggleObjectContext()
    {
        await RefreshMapView(!this.showsMeteobots, false);

        var cameraView = this.showsMeteobots ? lastDeviceCameraView : lastFieldCameraView;
        if (cameraView != null)
        {
            this.MoveCamera(cameraView);
        }
        else
        {
            this.AutoAdjustCamera(this.showsMeteobots);
        }
    }

    /// <summary>
    /// Waits for the map, sets the mode, then clears and draws the target set, using passed data or
    /// the stored data. It then updates the tab bar and overlay mode and, for data that is not
    /// cached, schedules the refresh command.
    /// </summary>
    private async Task RefreshMapView(bool toMeteobots, bool isCached, DevicesModel? devices = null, ObservableCollection<Field>? fields = null)
    {
        if (!this.mapReady.Task.IsCompleted)
        {
            // The task completes only once, so after the first ready event later calls go straight
            // through.
            await this.mapReady.Task; // make sure that the map is initialized
        }

        // Also updates the object button, and returns true only when the mode actually changed.
        var switchButtonChanged = this.UpdateObjectSwitchContext(toMeteobots);
        if (toMeteobots)
        {
            this.ClearFields();
            // When the mode stays, the set is cleared before redrawing so markers are not
            // duplicated. After a switch, it was already cleared when the page last left this
            // mode.
            if (!switchButtonChanged)
            {
                this.ClearDevices();
            }

            this.ShowDevices(devices ?? this.devices, isCached);

            if (switchButtonChanged)
            {
                // The marker tab bar fades in only when arriving from field mode.
                this.tabBarContainerMarkers.FadeIn(false);
            }
        }
        else
        {
            this.ClearDevices();
            if (!switchButtonChanged)
            {
                this.ClearFields();
            }

            this.ShowFields(fields ?? this.fields);
            // Device cards make no sense over fields, so both are hidden.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await markerCard.Hide();
            });
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await messageCard.Hide(false);
            });
        }

        this.RefreshTabBarContainer(toMeteobots);
        // Field mode draws region text through the custom overlay; device mode does not.
        this.map.UseCustomTextOverlay = !toMeteobots;

        if (!isCached)
        {
            ScheduleRefresh();
        }
    }

    /// <summary>
    /// Starts a one-shot timer. 0.1 minutes is 6 seconds, after which the refresh command becomes
    /// visible and the flag is cleared. Calls made while the flag is set start no new timer.
    /// </summary>
    private void ScheduleRefresh()
    {
        if (!this.isRefreshScheduled)
        {
            // FIXED: this setting beforehand on main-thread prevented multiple refresh tasks from running
            Dispatcher.StartTimer(TimeSpan.FromMinutes(0.1), () =>
            {
                // FIXED: main-thread invocation not working on iOS in background thread ...
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    this.RefreshCommandIsVisible = true;
                });
                this.isRefreshScheduled = false;
                return false; // Returning false will cancel this timer
            });
       	}
        this.isRefreshScheduled = true;
    }

    /// <returns>True if objects to be shown on map have changed (i.e. Meteobots / Fields) or false otherwise</returns>
    private bool UpdateObjectSwitchContext(bool toMeteobots)
    {
        // Button properties are set on the main thread, so this method can be called from any
        // thread.
        if (toMeteobots)
        {
            MainThread.BeginInvokeOnMainThread(() => ObjectButtonText = "\uf0ac");
        }
        else
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ObjectButtonText = "\uf041";
                // In field mode the image is removed and only the glyph text remains. Device mode
                // leaves the image as it is.
                ObjectButtonImage = null;
            });
        }

        // Example: showing fields and called with true, the flag flips and true is returned.
        // Called again with true, false is returned.
        if (this.showsMeteobots != toMeteobots)
        {
            this.showsMeteobots = toMeteobots;
            
            return true;
        }

        return false;
    }

    /// <summary>
    /// Appends ten random square fields with 0.2-degree sides to this.fields, which must already
    /// exist, and draws them. Latitudes start between 41.5 and 43.5, longitudes between 22.5 and
    /// 26.5.
    /// </summary>
    private void AddSampleFields()
    {
        var random = new Random();
        for (var i = 0; i < 10; i++)
        {
            double lat = 41.5 + random.Next(2) + random.NextDouble();
            double lng = 22.5 + random.Next(4) + random.NextDouble();

            var points = new Location[]
            {
                new Location(lat, lng),
                new Location(lat, lng + 0.2),
                new Location(lat + 0.2, lng + 0.2),
                new Location(lat + 0.2, lng)
            };

            var field = new Field() { Name = i.ToString(), Bounds = points };
            this.fields.Add(field);
        }

        ShowFields(this.fields);
    }

    #endregion

    #region Map events

    /// <summary>
    /// Opens the summary page for the tapped region. A region that is not a FieldRegion passes a
    /// null field.
    /// </summary>
    private async void Map_FieldTap(object? sender, RegionTapEventArgs e)
    {
        if (e.Region != null)
        {
            var page = new SummaryPage((e.Region as FieldRegion)?.Field);
            await Navigation.TPushAsync(page);
        }
    }

    /// <summary>
    /// Handles only taps that hit exactly one marker, and ignores markers that are not
    /// DeviceMarker. The first tap builds and shows a card; a second tap on the same marker opens
    /// the dashboard if the device is accessible.
    /// </summary>
    private void Map_MarkerTap(object? sender, MarkerTapEventArgs e)
    {
        if (e.Markers.Length == 1)
        {
            var marker = e.Markers.First() as DeviceMarker;
            if (marker != null)
            {
                // Compares references, so a redraw that creates new marker objects makes the next
                // tap a first tap again.
                if (this.tappedMarker == marker)
                {
                    if (marker.IsAccessible)
                    {
                        this.NavigateToMarkerDashboard(marker);
                    }
                }
                else
                {
                    // The card model is built off the main thread; only the UI changes are posted
                    // back.
                    ETask.Run(() =>
                    {
                        // Accessible devices get the data card. Others get the message card, which
                        // also carries the device's group.
                        if (marker.IsAccessible)
                        {
                            // FIXED: markerCard might be hidden while tapping the same marker again, updating markerCard content first
                            var model = this.UpdateMarkerCard(marker);

                            // Dispatcher = To synchronize events between two tasks
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                this.tabBarContainerMarkers.FadeOut(false);
                                this.messageCard.Hide(false);
                                // Set only once the card content is ready, so a second tap
                                // compares against the marker that is actually shown.
                                this.tappedMarker = marker;

                                // FIXED: if called before messageCard.Hide(); it might show the wrong sensor data ...
                                if (model != null)
                                {
                                    markerCard.BindingContext = model;
                                }
                                this.markerCard.Show();
                            });
                        }
                        else
                        {
                            // FIXED: markerCard might be hidden while tapping the same marker again, updating markerCard content first
                            var model = this.UpdateMessageCard(marker);

                            // Dispatcher = To synchronize events between two tasks
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                this.tabBarContainerMarkers.FadeOut(false);
                                this.markerCard.Hide();
                                this.tappedMarker = marker;

                                // FIXED: if called before messageCard.Hide(); it might show the wrong sensor data ...
                                if (model != null)
                                {
                                    messageCard.BindingContext = model;
                                }
                                this.messageCard.Show();
                            });
                        }
                    });
                }
            }
        }
    }

    /// <summary>
    /// Opens the dashboard for a device marker; null or other marker types do nothing.
    /// </summary>
    private async void NavigateToMarkerDashboard(IMapMarker marker)
    {
        if (marker != null)
        {
            var deviceMarker = marker as DeviceMarker;
            if (deviceMarker != null)
            {
                var page = new DashboardPage(deviceMarker.Device);
                await Navigation.TPushAsync(page);
            }
        }
    }

    /// <summary>
    /// Uses the marker remembered by the last tap, since the card itself carries no marker
    /// reference.
    /// </summary>
    private async void markerCard_Tapped(object? sender, EventArgs e)
    {
        this.NavigateToMarkerDashboard(this.tappedMarker);
    }

    /// <summary>
    /// Runs the card model's TapCommand. Nothing happens when the binding context is not a
    /// DeviceCardModel.
    /// </summary>
    private async void messageCard_Tapped(object? sender, EventArgs e)
    {
        ((sender as CardMessageView)?.BindingContext as DeviceCardModel)?.TapCommand?.Execute(null);
    }


    /// <summary>
    /// Brings back the marker tab bar that the marker tap faded out.
    /// </summary>
    private async void card_Dismissed(object? sender, EventArgs e)
    {
        this.tabBarContainerMarkers.FadeIn(false);
    }

    /// <summary>
    /// Builds the data card model from the marker's device, or null for no marker.
    /// </summary>
    private DeviceCardModel? UpdateMarkerCard(DeviceMarker marker)
    {
        if (marker != null)
        {
            return DeviceCardModel.FromDeviceModel(marker.Device);
        }

        return null;
    }

    /// <summary>
    /// Finds the first device group whose IDs contain this device; the group may be null. Needs
    /// this.devices to be loaded.
    /// </summary>
    private DeviceCardModel? UpdateMessageCard(DeviceMarker marker)
    {
        if (marker != null)
        {
            var group = this.devices.Groups.FirstOrDefault(x => x.DeviceIDs.Contains(marker.Device.ID));
            return DeviceCardModel.FromDeviceModel(marker.Device, group, page: this);
        }

        return null;
    }

    #endregion

    #region Map controls

    /// <summary>
    /// Flips tracking and picks one of two glyphs for the button, then starts or stops location
    /// updates.
    /// </summary>
    private void btnTrack_Clicked(object sender, EventArgs e)
    {
        // Toggle the trackLocation value when the button is clicked
        this.trackLocation = !this.trackLocation;

        // Update the button text based on the new state
        if (this.trackLocation)
        {
            this.btnTrack.Text = "\uf0ac";
        }
        else
        {
            this.btnTrack.Text = "\uf05b";
        }

        // Handle the tracking state change
        this.ChangeTrackingState(this.trackLocation);
    }

    /// <summary>
    /// Taps before the map is ready are ignored, so the toggle never runs against an unready map.
    /// </summary>
    private async void btnObject_Clicked(object sender, EventArgs e)
    {
        if (this.isMapReady)
        {
            await this.ToggleObjectContext();
        }
    }

    /// <summary>
    /// Replaces this page with the list that matches the current mode.
    /// </summary>
    private async void btnList_Clicked(object sender, EventArgs e)
    {
        if (this.showsMeteobots)
        {
            await this.ReplaceWith<UI.MeteoStation.List>();
        }
        else
        {
            await this.ReplaceWith<UI.Field.List>();
        }
    }

    #endregion

    #region Tabbar commands

    /// <summary>
    /// The button's command parameter is a measure type name.
    /// </summary>
    private void tabBarMarkers_Command(object sender, CommandEventArgs e)
    {
        this.SwitchMarkerMeasureType(e.CommandParameter);
    }

    /// <summary>
    /// The command parameter is passed on as the statistic key.
    /// </summary>
    private void tabBarFields_Command(object sender, CommandEventArgs e)
    {
        this.SwitchFieldStatistic(e.CommandParameter);
    }

    /// <summary>
    /// Example: "Precipitation" parses to MeasureType.Precipitation, is stored, and all markers are
    /// rebuilt to show it. Strings that do not parse change nothing.
    /// </summary>
    private void SwitchMarkerMeasureType(string key)
    {
        if (Enum.TryParse<MeasureType>(key, out var measureType))
        {
            this.lastMarkerMeasureType = measureType;
            this.RefreshSelectedMeasureUnitLabel(measureType);
            this.SwitchMarkerMeasureTypeByCollectionReset();
        }
    }

    /// <summary>
    /// Updates the measure type on existing markers in place instead of rebuilding them.
    /// </summary>
    private void SwitchMarkerMeasureTypeByPropertyEvent(MeasureType measureType)
    {
        foreach (var marker in this.map.Markers)
        {
            if (marker is DeviceMarker)
            {
                (marker as DeviceMarker).DisplayedMeasureType = measureType;
            }
        }
    }

    /// <summary>
    /// Rebuilds all markers from stored data; this also drops the current location marker.
    /// </summary>
    private void SwitchMarkerMeasureTypeByCollectionReset()
    {
        this.ClearDevices();
        this.ShowDevices(this.devices, true);
    }

    /// <summary>
    /// Builds the label from the uppercased measure type name and its unit. Earth temperature
    /// shares the air temperature unit; types without a mapped unit get an empty string, which
    /// leaves the name followed by a space.
    /// </summary>
    private void RefreshSelectedMeasureUnitLabel(MeasureType measureType)
    {
        var temperatureUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.AirTemperature);
        var precipitationUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.Precipitation);
        var windSpeedUnit = UserPreferencesService.Instance.GetMeasureUnit(MeasureType.WindSpeed);

        var measureTypeName = MeasureModel.TranslateMeasureTypeName(measureType).ToUpper();
        string measureUnit = measureType switch
        {
            MeasureType.AirTemperature or MeasureType.EarthTemperature => temperatureUnit,
            MeasureType.Precipitation => precipitationUnit,
            MeasureType.WindSpeed => windSpeedUnit,
            _ => string.Empty,
        };

        MainThread.BeginInvokeOnMainThread(() =>
        {
            this.lblSelectedMeasureUnit.Text = $"{measureTypeName} {measureUnit}";
        });
    }

    /// <summary>
    /// Stores the key for later redraws and sets it on every region. The overlay is then refreshed,
    /// because it draws the region text in field mode.
    /// </summary>
    private void SwitchFieldStatistic(string? key)
    {
        this.lastFieldStatisticKey = key;
        foreach (var region in this.map.Regions)
        {
            (region as FieldRegion).MeasureKey = key;
        }

        this.mapOverlay.Refresh();
    }

    #endregion

    #region Location tracking

    /// <summary>
    /// Turning on creates the service only if none exists, subscribes, initializes it and shows the
    /// last known location at once. Turning off releases the service and removes the location
    /// marker.
    /// </summary>
    protected void ChangeTrackingState(bool state)
    {
        if (state)
        {
            if (this.locationService == null)
            {
                this.locationService = DependencyService.Get<ILocationService>();
                this.locationService.LocationChanged += LocationService_LocationChanged;
                this.locationService.PermissionGranted += LocationService_PermissionGranted;
                this.locationService.Initialize();

                var location = this.locationService.GetLastKnownLocation();
                if (location != null)
                {
                    this.UpdateCurrentLocationMarker(location);
                }
            }
        }
        else
        {
            if (this.locationService != null)
            {
                this.locationService.LocationChanged -= LocationService_LocationChanged;
                this.locationService.PermissionGranted -= LocationService_PermissionGranted;
                this.locationService.Dispose();
                this.locationService = null;
            }

            this.map.Markers.Remove(this.currentLocationMarker);
            this.currentLocationMarker = null;
        }
    }

    /// <summary>
    /// Stops location updates each time the page disappears.
    /// </summary>
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        if (this.locationService != null)
        {
            this.locationService.LocationChanged -= LocationService_LocationChanged;
            this.locationService.PermissionGranted -= LocationService_PermissionGranted;
            this.locationService.Dispose();
            this.locationService = null;
        }
    }

    private void LocationService_LocationChanged(object? sender, EventArgs e)
    {
        this.HandleLocationChanged();
    }

    private void LocationService_PermissionGranted(object? sender, EventArgs e)
    {
        this.HandleLocationChanged();
    }

    /// <summary>
    /// Both location events lead here. The newest known location is read and the marker is updated
    /// on the main thread.
    /// </summary>
    private void HandleLocationChanged()
    {
        if (this.locationService != null)
        {
            var location = this.locationService.GetLastKnownLocation();
            MainThread.BeginInvokeOnMainThread(() =>
            {
                this.UpdateCurrentLocationMarker(location);
            });
        }
    }

    /// <summary>
    /// The first location creates the marker and centers the camera on it once. Later locations
    /// only move the marker, so the user keeps control of the camera.
    /// </summary>
    private void UpdateCurrentLocationMarker(Location location)
    {
        if (this.currentLocationMarker == null)
        {
            this.currentLocationMarker = new CurrentLocationMarker()
            {
                Location = location,
                IsActive = true,
                Snippet = "\uf21d"
            };
            this.map.Markers.Add(this.currentLocationMarker);

            this.map.MoveCamera(location);
        }
        else
        {
            this.currentLocationMarker.Location = location;
        }
    }

    #endregion
    
    #region Camera tracking

    /// <summary>
    /// Keeps the static view for the given mode and saves it, so it survives both mode switches and
    /// app restarts.
    /// </summary>
    private void HandleCameraChange(CameraView cameraView, bool showsMeteobots)
    {
        if (showsMeteobots)
        {
            lastDeviceCameraView = cameraView;
        }
        else
        {
            lastFieldCameraView = cameraView;
        }
        SaveCameraInBackground(cameraView, showsMeteobots);
    }

    /// <summary>
    /// Each stored camera is a tuple or null, and null leaves that mode to fit its bounds on first
    /// data. The flags are set on the calling thread; the views are created on the main thread.
    /// </summary>
    private void LoadCameras()
    {
        var deviceCameraSettings = settingsManager.LoadDeviceCamera();
        hasStoredDeviceCamera = deviceCameraSettings != null;
        if (hasStoredDeviceCamera)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                lastDeviceCameraView = new CameraView(deviceCameraSettings.Item1, deviceCameraSettings.Item2);
            });
        }

        var fieldCameraSettings = settingsManager.LoadFieldCamera();
        hasStoredFieldCamera = fieldCameraSettings != null;
        if (hasStoredFieldCamera)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                lastFieldCameraView = new CameraView(fieldCameraSettings.Item1, fieldCameraSettings.Item2);
            });
        }
    }

    /// <summary>
    /// The mode is taken as an argument at call time, so a mode switch during the save does not
    /// change which setting is written.
    /// </summary>
    private void SaveCameraInBackground(CameraView cameraView, bool showsMeteobots)
    {
        ETask.Run(() =>
        {
            if (showsMeteobots)
            {
                settingsManager.SaveDeviceCamera(cameraView);
            }
            else
            {
                settingsManager.SaveFieldCamera(cameraView);
            }
        });
    }
    #endregion
}
