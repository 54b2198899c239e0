/*
 * Shows a map of the user's nitrogen probes and devices, with a date tab bar that filters probe
 * markers by recommendation day and cards for the tapped marker. Each refresh goes through
 * QueryData, which loads probe locations, and then RefreshUI, which picks a camera, creates the
 * map once and draws the probes. RefreshUI also starts the device queries, whose results redraw
 * device markers on the main thread as each one arrives. The camera position is kept in a static
 * field and in a settings store across page instances: each idle camera is saved, and LoadCameras
 * restores it. Marker taps open a card on the first tap and the dashboard on the second, and the
 * messenger token lets other pages refresh this one around a chosen item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using DalveTra.MeteoStation.Localization;
using Text = DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Converters;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.MeteoStation;
using DalveTra.MeteoStation.Mobile.Models.Probe;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Mobile.UI.Nitro.Map;
using DalveTra.MeteoStation.Mobile.UI.Probe;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Nitro;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;
using CommunityToolkit.Mvvm.Messaging;
using Location = DalveTra.MeteoStation.Web.Models.Location;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NitroMapPage : CommonContentPage
    {
        /// <summary>
        /// Created lazily by CreateMap under mapSyncRoot and never replaced afterwards, so the
        /// first camera passed in decides the initial view; many helpers treat a null map as
        /// "nothing to draw".
        /// </summary>
        private MeteoMapView map;

        /// <summary>
        /// Marker whose card was shown last; Map_MarkerTap compares against it so that a second tap
        /// on the same marker opens its dashboard, and Map_FieldTap uses it to pick a different
        /// marker from the same field.
        /// </summary>
        private IMapMarker tappedMarker;

        /// <summary>
        /// Lock around map creation and event subscription, because CreateMap is reached from both
        /// QueryData and RefreshUI.
        /// </summary>
        private object mapSyncRoot = new object();

        /// <summary>
        /// Tab key ("yyyyMMdd") of the date shown last. Selecting the same key again fits the
        /// camera instead of redrawing, and RefreshMapView resets it to null after every full
        /// redraw.
        /// </summary>
        private string lastProbeDate;

        private string lastFieldStatisticKey;

        /// <summary>
        /// Set by QueryData only while the page is visible; until then each OnAppearing reloads the
        /// stored camera and forces a full refresh.
        /// </summary>
        private bool isInitialized;

        /// <summary>
        /// Guards SubscribeToMapEvents so the handlers are attached once even though CreateMap is
        /// called on every refresh.
        /// </summary>
        private bool isSubscribedToMapEvents;

        /// <summary>
        /// Flipped by btnTrack_Clicked, which also swaps the button glyph to match.
        /// </summary>
        private bool trackLocation;

        /// <summary>
        /// Device list drawn last; kept for the group lookup in TriggerMarkerCard and as the
        /// fallback when RefreshMapView gets a null model.
        /// </summary>
        private DevicesModel devices;

        /// <summary>
        /// Probe locations from the last query; SwitchProbeHistoryImmediately redraws from this
        /// collection when another date tab is chosen.
        /// </summary>
        private ObservableCollection<ProbeLocation> probes;

        /// <summary>
        /// Measure type given to each new DeviceMarker in ShowDevices.
        /// </summary>
        private MeasureType lastMarkerMeasureType = MeasureType.ChlorophyllValue;

        private MapObjectMask objectFilter = MapObjectMask.ProbeMarker;
        /// <summary>
        /// Added by the first UpdateCurrentLocationMarker call; ClearProbes and ClearDevices set it
        /// to null, so the next location update creates and adds a fresh marker.
        /// </summary>
        private CurrentLocationMarker currentLocationMarker;

        // Statické pole pro uchování poslední pozice kamery napříč návraty na stránku
        private static CameraView lastCameraView;
        /// <summary>
        /// Reads and writes the stored probe-map camera; LoadCameras and SaveCameraInBackground
        /// call it off the main thread.
        /// </summary>
        private NitroMapPageSettingsManager settingsManager = new NitroMapPageSettingsManager();

        // Flag, zda již máme uloženou kameru v databázi
        private bool hasStoredCamera = false;

        /// <summary>
        /// Messenger token. A TargetYieldRecommendationModel sends a StatusModel, and
        /// the page refreshes with it as the target item.
        /// </summary>
        internal const string MessageShowProbe = nameof(MessageShowProbe);

        private static readonly MapObjectMask[] objectFilterOptions = new[]
        {
            MapObjectMask.ProbeMarker,
            MapObjectMask.DeviceMarker | MapObjectMask.ProbeMarker,
            MapObjectMask.ProbeMarker | MapObjectMask.FieldRegion,
            MapObjectMask.ProbeMarker | MapObjectMask.Regions,
        };

        /// <summary>
        /// The base constructor receives true. The messenger handler runs on the main thread. If
        /// another page is on top, it pops one page first, then runs RefreshCommand with the
        /// received model. A non-null parameter makes QueryData force a reload, and RefreshUI
        /// treats the same model as the target item.
        /// </summary>
        public NitroMapPage() : base(true)
        {
            this.InitializeComponent();

            WeakReferenceMessenger.Default.Register<NitroMapPage, StatusModel, string>(this, MessageShowProbe, (sender, model) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (this.Navigation.NavigationStack.LastOrDefault() != this)
                    {
                        await this.Navigation.PopAsync();
                    }

                    this.RefreshCommand.Execute(model);
                });
            });
        }
        public NitroMapPage(bool showsMeteobots) : this()
        {
        }

        /// <summary>
        /// On first appearance the stored camera is loaded in the background and a normal refresh
        /// runs. A later appearance refreshes fully only when user preferences were just updated;
        /// otherwise it only restores the tab bar and button visibility.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            this.RefreshTabBarContainerVisibility();

            if (!this.isInitialized)
            {
                // Načíst uložené kamery v background threadu
                ETask.Run(() => this.LoadCameras());
            }

            if (UserPreferencesService.Instance.JustUpdated || !this.isInitialized)
            {
                this.RefreshCommand.Execute(null);
            }
            else
            {
                this.RefreshMapView(false);
            }
        }

        /// <summary>
        /// A null cameraView is allowed and is passed to MeteoMapView as is. subscribeToEvents is
        /// false on the error and no-data paths, so tap and camera handlers stay detached until a
        /// refresh with data calls this again.
        /// </summary>
        private void CreateMap(CameraView cameraView, bool subscribeToEvents = true)
        {
            lock (this.mapSyncRoot)
            {
                if (this.map == null)
                {
                    this.map = new MeteoMapView(cameraView);
                    // Clustering stays off so each tap reports single markers, which Map_MarkerTap
                    // needs because it ignores taps that carry more than one marker.
                    this.map.AllowClustering = false;
                    this.map.VerticalOptions = LayoutOptions.FillAndExpand;
                    this.map.HorizontalOptions = LayoutOptions.FillAndExpand;

                    this.container.Content = this.map;
                    this.mapOverlay.MapView = this.map;
                }

                if (subscribeToEvents)
                {
                    this.SubscribeToMapEvents();
                }
            }
        }

        private void SubscribeToMapEvents()
        {
            if (this.map != null && !this.isSubscribedToMapEvents)
            {
                this.isSubscribedToMapEvents = true;

                this.map.FieldTap += new MeteoMapView.FieldTapEventHandler(this.Map_FieldTap);
                this.map.MarkerTap += new MeteoMapView.MarkerTapEventHandler(this.Map_MarkerTap);

                this.map.CameraMove += Map_CameraMove;
                this.map.CameraIdle += Map_CameraIdle;
            }
        }

        /// <summary>
        /// Camera changes are stored only when the camera goes idle; the move handler below is left
        /// empty, so movement in progress is never saved.
        /// </summary>
        private void Map_CameraIdle(object sender, CameraEventArgs e)
        {
            this.HandleCameraChange(e.CameraView);
        }

        private void Map_CameraMove(object sender, CameraEventArgs e)
        {
        }

        /// <summary>
        /// Only posts the move to the main thread and returns at once; nothing waits for the camera
        /// animation.
        /// </summary>
        private void MoveCameraFromBackgroundThread(CameraView cameraView)
        {
            // Spustit fire-and-forget task pro všechny implementace, aby se metoda vrátila okamžitě
            // a UI se nezablokovalo během zoom animace
            Device.BeginInvokeOnMainThread(async () => await MoveCameraWithRetry(cameraView));
        }

        /// <summary>
        /// Makes one retry after a one-second pause. An exception from the retry escapes into the
        /// posted async lambda.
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
                this.MoveCamera(cameraView);
            }
        }

        /// <summary>
        /// showsMeteobots chooses between fitting the camera to the markers and fitting it to the
        /// field regions.
        /// </summary>
        private void AutoAdjustCamera(bool showsMeteobots)
        {
            // Bezpečné volat i když map je null.
            if (showsMeteobots)
            {
                map?.AutoAdjustCameraForMarkers();
            }
            else
            {
                map?.AutoAdjustCameraForFields();
            }
        }

        private void MoveCamera(CameraView cameraView)
        {
            // Bezpečné volat i když map je null.
            map?.MoveCamera(cameraView);
        }

        /// <summary>
        /// Any non-null parameter, such as the messenger's StatusModel, forces NitroCacheService to
        /// reload instead of using its cache. A KeyNotFoundException is turned into an empty probe
        /// model built by FromNow, and a map without event handlers is still created so the page is
        /// not blank.
        /// </summary>
        protected override async Task<StatusModel> QueryData(object parameter)
        {
            var force = parameter != null;

            StatusModel model;
            using (var service = new NitroCacheService(TokenServiceHelper.SessionToken))
            {
                try
                {
                    model = await service.Index(force);
                }
                catch (KeyNotFoundException)
                {
                    model = StatusModel<IEnumerable<ProbeLocation>>.FromNow();

                    this.CreateMap(null, subscribeToEvents: false);
                }
            }

            // Initialization counts only for a visible page; a query while hidden is repeated on
            // the next OnAppearing.
            if (this.IsVisible)
            {
                this.isInitialized = true;
            }

            return model;
        }

        /// <summary>
        /// Nothing is drawn unless the page is visible. When the model carries no probe data, only
        /// an inert map is created and devices are still queried.
        /// </summary>
        protected override async Task RefreshUI(StatusModel model, object parameter)
        {
            this.floatingButton.Text = Text.Nitro.NewProbe;

            var data = (model as StatusModel<IEnumerable<ProbeLocation>>)?.Data;

            if (data != null)
            {
                this.probes = new ObservableCollection<ProbeLocation>(data);

                if (this.IsVisible)
                {
                    // Pokud nemáme uloženou kameru v databázi, nastavíme pohled podle polí
                    bool shouldMoveCamera = !this.hasStoredCamera;
                    CameraView cameraView;
                    if (!this.hasStoredCamera || lastCameraView == null)
                    {
                        var bounds = EProbeLocation.GetOwnOrDefaultBounds(data);
                        cameraView = CameraView.FromLocationBounds(bounds);
                        // Uložit nastavenou kameru okamžitě v background threadu
                        if (!this.hasStoredCamera)
                        {
                            // Set before the save so later refreshes in this instance keep the
                            // user's view instead of fitting to the fields again.
                            this.hasStoredCamera = true;
                            this.SaveCameraInBackground(cameraView);
                        }
                    }
                    else
                    {
                        // Pokud máme uloženou kameru v instanci, použijeme její pozici a zoom
                        cameraView = lastCameraView;
                        // shouldMoveCamera zůstává false - neměníme pohled
                    }
                    
                    this.CreateMap(cameraView);
                    
                    // Device loading is not awaited; its markers appear after the probe markers as
                    // each device result arrives.
                    _ = this.TriggerQueryDevices();

                    this.RefreshMapView(true, this.probes, parameter);

                    // Přesunout kamerou POUZE pokud jsme našli novou pozici
                    if (shouldMoveCamera)
                    {
                        this.MoveCameraFromBackgroundThread(cameraView);
                    }
                }
            }
            else if (this.IsVisible)
            {
                this.CreateMap(null, subscribeToEvents: false);

                _ = this.TriggerQueryDevices();
            }
        }

        /// <summary>
        /// Each task from QueryDevices redraws device markers when it finishes. The busy flag is
        /// cleared on the main thread after all of them end, whether they succeeded or not, because
        /// ContinueWith runs in every case.
        /// </summary>
        private Task TriggerQueryDevices()
        {
            this.mapTitleBar.IsBusy = true;

            return Task.WhenAll(
                this.QueryDevices().Select(x => x.ContinueWith(this.RefreshUIDevices))
            )
            .ContinueWith(task =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.mapTitleBar.IsBusy = false;
                });
            });
        }

        private IEnumerable<Task<StatusModel<DevicesModel>>> QueryDevices()
        {
            using (var service = new DeviceService(TokenServiceHelper.SessionToken))
            {
                // Asks for own or shared devices with three sensor types: chlorophyll, CTD and
                // NDVI values.
                return service.GetDevicesWithUpdate(new DeviceIndexQuery
                {
                    Access = DeviceAccessFilter.OwnOrShared,
                    Sensors = new[]
                    {
                        new SensorIdentifier(MeasureType.ChlorophyllValue),
                        new SensorIdentifier(MeasureType.CTDValue),
                        new SensorIdentifier(MeasureType.NDVIValue),
                    }
                });
            }
        }

        /// <summary>
        /// Faulted or cancelled queries are ignored. A result that arrives after the page is hidden
        /// is dropped.
        /// </summary>
        private void RefreshUIDevices(Task<StatusModel<DevicesModel>> queryTask)
        {
            if (queryTask.Status == TaskStatus.RanToCompletion)
            {
                var devices = queryTask.Result;
                if (devices?.Data != null && this.IsVisible)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.RefreshMapView(devices.Data);
                    });
                }
            }
        }

        /// <summary>
        /// onDate defaults to the latest timestamp among the probes. If there is none, nothing is
        /// drawn and the stored probe collection is left unchanged. Each recommendation on that
        /// date that has a location adds one marker. When the probe's first contour has points,
        /// each such recommendation also adds a region, so one probe can give several markers and
        /// regions with the same ID.
        /// </summary>
        private void ShowProbes(ObservableCollection<ProbeLocation> probes, DateTime? onDate = null)
        {
            if (this.map != null && probes != null)
            {
                onDate ??= probes.LatestTimestamp();

                if (onDate.HasValue)
                {
                    foreach (var probe in probes.Where(m => m.RecommendationsAsOf(onDate.Value).Any()))
                    {
                        foreach (var recommendation in probe.RecommendationsAsOf(onDate.Value).Where(x => x.Location != null))
                        {
                            var marker = new ProbeMarker(probe);
                            marker.UpdateAsOf(recommendation.Timestamp);

                            this.map.Markers.Add(marker);

                            if (probe.Field.Contours?.FirstOrDefault()?.Any() == true)
                            {
                                // The region uses the probe ID as its ID, which is how
                                // Map_FieldTap finds the markers of a tapped field; the first
                                // contour serves as its bounds.
                                var field = new Web.Models.Field
                                {
                                    ID = probe.ID,
                                    Bounds = probe.Field.Contours?.First(),
                                    Contours = probe.Field.Contours,
                                };

                                var region = new FieldRegion(field);

                                this.map.Regions.Add(region);
                            }
                        }
                    }

                    this.probes = probes;
                }
            }
        }

        private void ShowDevices(DevicesModel devices)
        {
            if (devices != null)
            {
                // Devices without a last position have no map marker.
                var markers = devices.Items
                    .Where(m => m.LastPosition != null)
                    .Select(m => new DeviceMarker(m)
                    {
                        IsActive = m.IsActive,
                        DisplayedMeasureType = this.lastMarkerMeasureType,
                    });

                foreach (var marker in markers)
                {
                    this.map.Markers.Add(marker);
                }

                this.devices = devices;
            }
        }

        /// <summary>
        /// Clearing probes also removes all regions, since regions are only drawn for probes.
        /// </summary>
        private void ClearProbes()
        {
            if (this.map != null)
            {
                currentLocationMarker = null;
                this.map.ClearMarkers<ProbeMarker>();
            }
            this.ClearFields();
        }

        private void ClearFields()
        {
            if (this.map != null)
            {
                this.map.Regions.Clear();
            }
        }

        private void ClearDevices()
        {
            if (this.map != null)
            {
                currentLocationMarker = null;
                this.map.ClearMarkers<DeviceMarker>();
            }
        }

        private void RefreshTabBarContainerVisibility()
        {
            // The history label shows the nitrogen-need caption followed by the user's
            // weight-per-area unit symbol.
            var symbol = AreaModel.GetCurrentWeightPerAreaSymbol();
            this.lblProbeHistory.Text = Text.Nitro.NitrogenNeed + ": " + symbol;

            // The tab bar shows only while none of the three cards is visible, and the floating
            // button follows it.
            this.tabBarContainerProbeHistory.IsVisible = !this.messageCard.IsVisible && !this.probeCard.IsVisible && !this.deviceCard.IsVisible;

            this.floatingButton.IsVisible = this.tabBarContainerProbeHistory.IsVisible;
        }

        /// <summary>
        /// With isChange, probe markers are redrawn from the given collection, or from the stored
        /// one, and the date tabs are rebuilt around targetItem. Without a target, the tab bar and
        /// button fade back in. With a target, the card opened by RefreshTabBar keeps them hidden.
        /// </summary>
        private void RefreshMapView(bool isChange, ObservableCollection<ProbeLocation> probes = null, object targetItem = null)
        {
            if (isChange)
            {
                probes = probes ?? this.probes;
                
                this.ClearProbes();
                this.ShowProbes(probes);
                // Cleared so that the first tab switch after a redraw always redraws markers
                // instead of being taken as a repeat.
                this.lastProbeDate = null;
                this.RefreshTabBar(probes, targetItem);
            }

            if (targetItem == null)
            {
                this.tabBarContainerProbeHistory.FadeIn();
                this.floatingButton.FadeIn();

                this.RefreshTabBarContainerVisibility();
            }
        }

        /// <summary>
        /// A null argument redraws from the stored device list; both null leaves only the clearing.
        /// </summary>
        private void RefreshMapView(DevicesModel devices)
        {
            devices = devices ?? this.devices;

            this.ClearDevices();
            this.ShowDevices(devices);
        }

        private Span GetDay(string text)
        {
            return new Span
            {
                Text = text,
                FontSize = 16,
            };
        }

        private Span GetMonth(string text)
        {
            return new Span
            {
                Text = text,
                FontSize = 16,
            };
        }

        private Span GetYear(string text)
        {
            return new Span
            {
                Text = text,
                FontSize = 12,
            };
        }

        /// <summary>
        /// Rebuilds one tab per local calendar day that has recommendations and selects one. The
        /// target item can be a recommendation, matched to a probe by its field ID, or a
        /// recommendation request. A request with a field ID is matched the same way; otherwise it
        /// is matched to the probe holding a recommendation with that request ID, and the request
        /// ID becomes the marker ID.
        /// </summary>
        private void RefreshTabBar(ObservableCollection<ProbeLocation> locations, object targetItem = null)
        {
            string targetMarkerID = null;

            ProbeLocation targetProbe = null;

            if (targetItem is StatusModel<NitrogenRecommendation>)
            {
                targetProbe = locations.FirstOrDefault(x => x.ID == (targetItem as StatusModel<NitrogenRecommendation>).Data.FieldID);
                if (targetProbe != null)
                {
                    targetMarkerID = targetProbe.ID.ToString();
                }
            }

            if (targetItem is StatusModel<NitrogenRecommendationRequest>)
            {
                var request = targetItem as StatusModel<NitrogenRecommendationRequest>;
                if (request.Data.FieldID.HasValue)
                {
                    targetProbe = locations.FirstOrDefault(x => x.ID == request.Data.FieldID);
                    if (targetProbe != null)
                    {
                        targetMarkerID = targetProbe.ID.ToString();
                    }
                }
                else
                {
                    targetProbe = locations.FirstOrDefault(x => x.Recommendations.Any(z => z.RequestID == request.Data.ID));
                    targetMarkerID = request.Data.ID;
                }
            }

            // The target's tab is the local day of its newest recommendation, in the same
            // "yyyyMMdd" form as the tab command parameters.
            var selectedDate = targetProbe?.Recommendations?.OrderByDescending(x => x.Timestamp).FirstOrDefault()?.Timestamp.LocalDateTime.ToString("yyyyMMdd");

            // Cultures whose month-day pattern starts with 'M' put the month span first; for
            // example en-US "MMMM d" gives true.
            bool displayMonthsFirst = DateTimeFormatInfo.CurrentInfo.MonthDayPattern.StartsWith('M');

            var selectedButton = this.tabBarProbeHistory.SelectedButton;

            this.tabBarProbeHistory.FadeOut();

            this.tabBarProbeHistory.Children.Clear();

            // Timestamps are grouped by local day and the latest in each group is kept, so two
            // recommendations on one day give one tab; the tabs are ordered oldest to newest.
            var keys = locations
                .SelectMany(x => x.Recommendations.Select(z => z.Timestamp))
                .GroupBy(x => x.LocalDateTime.ToString("yyyyMMdd"))
                .Select(g => g.OrderByDescending(x => x.UtcDateTime).First())
                .OrderBy(x => x)
                .ToArray();

            foreach (var key in keys)
            {
                // The converted date plus the year is split on spaces and indexed 0 to 2, so this
                // expects at least three parts.
                var shortDate = $"{DateConverter.Convert(key.LocalDateTime, "e")} {key.Year}".Split(" ");

                // Wrapping the middle part in newlines puts the first part, the middle part and
                // the year on separate lines of the tab label.
                shortDate[1] = Environment.NewLine + shortDate[1] + Environment.NewLine;

                var text = new FormattedString();

                if (displayMonthsFirst)
                {
                    text.Spans.Add(GetMonth(shortDate[0]));
                    text.Spans.Add(GetDay(shortDate[1]));
                }
                else
                {
                    text.Spans.Add(GetDay(shortDate[0]));
                    text.Spans.Add(GetMonth(shortDate[1]));
                }

                text.Spans.Add(GetYear(shortDate[2]));

                var dateText = key.LocalDateTime.ToString("yyyyMMdd");

                var button = new FormattedTabButton
                {
                    WidthRequest = 70,
                    LabelText = text.ToString(),
                    CommandParameter = dateText,
                };

                this.tabBarProbeHistory.Add(button);

                if (selectedDate == dateText)
                {
                    button.IsSelected = true;
                    selectedButton = button;
                }
            }

            this.tabBarProbeHistory.FadeIn();

            // The earlier selection stays unless the target's date matched a tab; with neither,
            // the last and newest tab is chosen.
            selectedButton = selectedButton
                ?? this.tabBarProbeHistory.Children.LastOrDefault()
                as View;

            if (selectedButton != null)
            {
                string key = (string)ButtonBar.GetCommandParameter(selectedButton);

                // For a target probe the date switch runs now on this thread, so its markers exist
                // before the camera moves to the target marker and its card opens.
                if (targetProbe != null)
                {
                    this.SwitchProbeHistoryImmediately(key);
                    if (this.map != null)
                    {
                        if (this.map.Markers.FirstOrDefault(x => x.ID == targetMarkerID) is ProbeMarker selectedMarker)
                        {
                            this.map.MoveCamera(selectedMarker.Location);
                            this.TriggerMarkerCard(selectedMarker);
                        }
                    }
                }
                else
                {
                    this.SwitchProbeHistory(key);
                }

                // The tab is highlighted half a second later on the main thread, after the fade-in
                // has started.
                ETask.Run(async () =>
                {
                    await Task.Delay(500);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.tabBarProbeHistory.SwitchTo((View)selectedButton);
                    });
                });
            }
        }

        /// <summary>
        /// Only probe markers whose ID equals the region ID count. With several, the first one that
        /// isn't the marker tapped last is chosen, so markers A and B alternate between taps; the
        /// card for the chosen marker then opens.
        /// </summary>
        private void Map_FieldTap(object sender, RegionTapEventArgs e)
        {
            var markers = this.map.Markers
                .Where(x => x is ProbeMarker && x.ID == e.Region.ID.ToString())
                .Cast<ProbeMarker>()
                .ToArray();

            if (markers.Any())
            {
                ProbeMarker marker;
                if (markers.Length > 1)
                {
                    var ring = markers.SkipWhile(x => x.ID != e.Region.ID.ToString());

                    marker = ring.FirstOrDefault(x => x != this.tappedMarker)
                    ?? ring.Skip(1).FirstOrDefault()
                    ?? markers.First();
                }
                else
                {
                    marker = markers.FirstOrDefault();
                }

                this.TriggerMarkerCard(marker);
            }
        }

        /// <summary>
        /// Any marker type other than device or probe markers counts as not accessible.
        /// </summary>
        private static bool IsAccessible(IMapMarker marker)
        {
            return marker switch
            {
                DeviceMarker devMarker => (marker as DeviceMarker).IsAccessible,
                ProbeMarker probeMarker => (marker as ProbeMarker).IsAccessible,
                _ => false
            };
        }

        /// <summary>
        /// Taps reporting more than one marker are ignored. A first tap shows the card; a repeated
        /// tap on the same marker opens its dashboard, but only for accessible markers.
        /// </summary>
        private async void Map_MarkerTap(object sender, MarkerTapEventArgs e)
        {
            if (e.Markers.Length == 1)
            {
                var marker = e.Markers.First();

                if (this.tappedMarker == marker)
                {
                    if (NitroMapPage.IsAccessible(marker))
                    {
                        await this.NavigateToMarkerDashboard(marker);
                    }
                }
                else
                {
                    this.TriggerMarkerCard(marker);
                }
            }
        }

        /// <summary>
        /// The card model is built on a background task and the cards are changed on the main
        /// thread. tappedMarker is set there as well, so it changes only once the model is ready.
        /// Inaccessible markers get the message card, which keeps its previous binding if no model
        /// was built.
        /// </summary>
        private void TriggerMarkerCard(IMapMarker marker)
        {
            if (marker == null)
            {
                return;
            }

            ETask.Run(() =>
            {
                object model = null;

                if (marker is ProbeMarker)
                {
                    model = ProbeCardModel.FromProbeLocation(marker as ProbeMarker);
                }
                else if (marker is DeviceMarker)
                {
                    var deviceMarker = marker as DeviceMarker;

                    var group = this.devices?.Groups?.FirstOrDefault(a => a.DeviceIDs.Contains(deviceMarker.Device.ID));

                    model = DeviceCardModel.FromDeviceModel(deviceMarker.Device, group, this);
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    this.tabBarContainerProbeHistory.FadeOut();
                    this.floatingButton.FadeOut();

                    this.tappedMarker = marker;

                    if (NitroMapPage.IsAccessible(marker))
                    {
                        this.messageCard.Hide();
                        if (model != null)
                        {
                            if (marker is ProbeMarker)
                            {
                                this.deviceCard.Hide();

                                this.probeCard.BindingContext = model;
                                this.probeCard.Show();
                            }
                            else if (marker is DeviceMarker)
                            {
                                this.probeCard.Hide();

                                this.deviceCard.BindingContext = model;
                                this.deviceCard.Show();
                            }
                        }
                    }
                    else
                    {
                        this.probeCard.Hide();
                        this.deviceCard.Hide();

                        if (model != null)
                        {
                            this.messageCard.BindingContext = model;
                        }
                        this.messageCard.Show();
                    }
                });
            });
        }

        /// <summary>
        /// A probe dashboard uses the marker's AsOf time, or now if unset. Without a probe measure
        /// the probe card is hidden instead of navigating.
        /// </summary>
        private async Task NavigateToMarkerDashboard(IMapMarker marker)
        {
            if (marker != null)
            {
                if (marker is ProbeMarker probeMarker)
                {
                    var dspModel = new RecommendationListItemModel(probeMarker.ProbeLocation, probeMarker.AsOf ?? DateTimeOffset.Now);

                    if (dspModel.ProbeMeasure != null)
                    {
                        await this.Navigation.TPushAsync(new Measurement.DashboardPage(dspModel));
                    }
                    else
                    {
                        await this.probeCard.Hide();
                    }
                }
                else if (marker is DeviceMarker deviceMarker)
                {
                    await this.Navigation.TPushAsync(new Measurement.DashboardPage(deviceMarker.Device));
                }
            }
        }

        private async void markerCard_Tapped(object sender, EventArgs e)
        {
            await this.NavigateToMarkerDashboard(this.tappedMarker);
        }

        private async void messageCard_Tapped(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Dismissing any card brings back the tab bar and the floating button.
        /// </summary>
        private async void card_Dismissed(object sender, EventArgs e)
        {
            this.tabBarContainerProbeHistory.FadeIn();
            this.floatingButton.FadeIn();
        }

        private void btnTrack_Clicked(object sender, EventArgs e)
        {
            this.trackLocation = !this.trackLocation;
            if (this.trackLocation)
            {
                this.btnTrack.Text = "\uF0AC";
                return;
            }

            this.btnTrack.Text = "\uF05B" /* FontAwesome.FaCrosshairs */;
        }

        private async void btnList_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.TPushAsync(new Mobile.UI.Probe.List());
        }

        private async void btnObject_Clicked(object sender, EventArgs e)
        {
        }

        private void tabBarProbeHistory_Command(object sender, Events.CommandEventArgs e)
        {
            this.SwitchProbeHistory(e.CommandParameter);
        }

        /// <summary>
        /// Starts the switch from a background task, which then posts the map work to the main
        /// thread.
        /// </summary>
        private void SwitchProbeHistory(string key)
        {
            ETask.Run(() =>
            {
                this.SwitchProbeHistoryImmediately(key, onMainThread: true);
            });
        }

        /// <summary>
        /// An unparsable key or a missing map does nothing. Choosing the tab already shown fits the
        /// camera to the probe markers; any other tab redraws the probes for that date from the
        /// stored collection. lastProbeDate is updated on the calling thread before the map work
        /// runs.
        /// </summary>
        private void SwitchProbeHistoryImmediately(string key, bool onMainThread = false)
        {
            if (this.map != null && TryParseDate(key, out var date))
            {
                var isRepeat = this.lastProbeDate == key;

                this.lastProbeDate = key;

                this.InvokeOnThread(() =>
                {
                    if (isRepeat)
                    {
                        this.map.AutoAdjustCamera<ProbeMarker>(true);
                    }
                    else
                    {
                        this.ClearProbes();
                        this.ShowProbes(this.probes, date);
                    }
                }, onMainThread);
            }
        }

        /// <summary>
        /// Accepts only exactly eight digits in year-month-day order, read as local time; anything
        /// else returns false.
        /// </summary>
        private static bool TryParseDate(string key, out DateTime date)
        {
            return DateTime.TryParseExact(key, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out date);
        }

        private void InvokeOnThread(Action action, bool onMainThread)
        {
            if (onMainThread)
            {
                Device.BeginInvokeOnMainThread(action);
            }
            else
            {
                action.Invoke();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// The first call adds the marker and centres the camera on it. Later calls only move the
        /// existing marker and leave the camera alone.
        /// </summary>
        private void UpdateCurrentLocationMarker(Location location)
        {
            if (this.currentLocationMarker == null)
            {
                this.currentLocationMarker = new CurrentLocationMarker
                {
                    Location = location,
                    IsActive = true,
                    Snippet = "\uF21D",
                };

                this.map?.Markers.Add(this.currentLocationMarker);
                this.map?.MoveCamera(location);
            }
            else
            {
                this.currentLocationMarker.Location = location;
            }
        }

        /// <summary>
        /// Runs on every idle camera, so the static view and the stored setting both track the last
        /// resting position.
        /// </summary>
        private void HandleCameraChange(CameraView cameraView)
        {
            lastCameraView = cameraView;
            this.SaveCameraInBackground(cameraView);
        }

        /// <summary>
        /// Runs on a background task. hasStoredCamera is set right away, but the static camera view
        /// is only assigned later on the main thread, built from the two stored tuple items.
        /// </summary>
        private void LoadCameras()
        {
            var probeCamera = this.settingsManager.LoadProbeCamera();
            
            if (probeCamera != null)
            {
                this.hasStoredCamera = true;
                Device.BeginInvokeOnMainThread(() =>
                {
                    lastCameraView = new CameraView(probeCamera.Item1, probeCamera.Item2);
                });
            }
            else
            {
                this.hasStoredCamera = false;
            }
        }

        private void SaveCameraInBackground(CameraView cameraView)
        {
            ETask.Run(() =>
            {
                this.settingsManager.SaveProbeCamera(cameraView);
            });
        }

        /// <summary>
        /// When the feature check allows it, the user picks one of two chlorophyll-meter
        /// manufacturers, each mapped to its enum value; cancelling or any other answer leaves the
        /// value null, and no wizard opens. Without the feature, one default manufacturer is used.
        /// </summary>
        private async void floatingButton_Tapped(object sender, EventArgs e)
        {
            ChlorophyllDeviceManufacturer? chlorophyllManufacturer = null;

            var profileService = new ProfileService(TokenServiceHelper.SessionToken);

            var isChlorophyllSourceOtherSelectionFeatureAllowed = await profileService.IsChlorophyllSourceOtherSelectionFeatureAllowed();
            if (isChlorophyllSourceOtherSelectionFeatureAllowed)
            {
                var selected = await this.DisplayActionSheet(Text.Nitro.ChlorophyllmeterChooseManufacturerPrompt,
                    DalveTra.MeteoStation.Mobile.Resources.AppResources.Cancel, null,
                    Text.Nitro.ChlorophyllmeterManufacturerDorravexNitro,
                    Text.Nitro.ChlorophyllmeterManufacturerYara);
                if (selected == Text.Nitro.ChlorophyllmeterManufacturerYara)
                {
                    chlorophyllManufacturer = ChlorophyllDeviceManufacturer.Yara;
                }
                else if (selected == Text.Nitro.ChlorophyllmeterManufacturerDorravexNitro)
                {
                    chlorophyllManufacturer = ChlorophyllDeviceManufacturer.Meteobot;
                }
            }
            else
            {
                chlorophyllManufacturer = ChlorophyllDeviceManufacturer.Meteobot;
            }

            if (chlorophyllManufacturer.HasValue)
            {
                await this.Navigation.TPushAsync(new Mobile.UI.Probe.Collection.CollectionWizardPage(chlorophyllManufacturer));
            }
        }

        private async void testButton_Tapped(object sender, EventArgs e)
        {
        }
    }
}
