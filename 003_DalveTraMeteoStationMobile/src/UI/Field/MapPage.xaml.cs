/*
 * Hosts an editable map for drawing a field boundary, where taps and "mark here" presses add
 * design points to the map's undoable collection. Each addition or marker drag is checked for
 * self-intersection, and the change is undone with an alert if the outline crosses itself. From
 * the fourth point on, a new point goes into the edge whose midpoint is nearest and whose two new
 * sides cross no other edge. Points given through SetDesignPoints and SetTrackPoints reach the map
 * only through AutoAdjustOnPoints, which does nothing until the delayed start in
 * InitializeOnAppearing sets isInitialized. Current location comes from a geolocation service
 * created on the first location request after the permission is checked or requested, and that
 * service is unsubscribed and disposed when the page disappears.
 */
using Microsoft.Maui.ApplicationModel;
using static Microsoft.Maui.ApplicationModel.Permissions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Text = DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Moblie.Services;
using DalveTra.MeteoStation.Utility.Geography;
using DalveTra.MeteoStation.Utility.Geometry;
using DalveTra.MeteoStation.Web.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.UI.Field;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MapPage : StepView
{
    public static readonly BindableProperty AllowCurrentLocationProperty =
        BindableProperty.Create(nameof(AllowCurrentLocation), typeof(bool), typeof(MapPage), default(bool), BindingMode.OneWay);

    public static readonly BindableProperty CameraViewProperty =
        BindableProperty.Create(nameof(CameraView), typeof(CameraView), typeof(MapPage), default(CameraView), BindingMode.OneWay);

    /// <summary>
    /// Read-only outside the page: only this class can set it through the key, and OneWayToSource
    /// pushes each new value to a bound source.
    /// </summary>
    private static readonly BindablePropertyKey HasPolygonKey =
        BindableProperty.CreateReadOnly(nameof(HasPolygon), typeof(bool), typeof(MapPage), default(bool), BindingMode.OneWayToSource);
    public static readonly BindableProperty HasPolygonProperty = HasPolygonKey.BindableProperty;

    /// <summary>
    /// Becomes true on the main thread after the startup delay; until then AutoAdjustOnPoints
    /// returns without touching the map.
    /// </summary>
    private bool isInitialized;
    private PermissionHelper<LocationWhenInUse> locationPermission;
    private IGeolocation geolocationService;
    /// <summary>
    /// Last camera reported by CameraMove; MarkCurrentLocation reuses its zoom and falls back to
    /// the map's own camera while this is still null.
    /// </summary>
    private CameraView cameraView;
    /// <summary>
    /// Only ever incremented, so every design point created here gets a distinct string ID,
    /// including points reloaded by AutoAdjustOnPoints; UndoOne matches points by these IDs.
    /// </summary>
    private int pointCount;
    /// <summary>
    /// Set while a point is added and its intersection check, which may await an alert, is running;
    /// taps arriving meanwhile are dropped rather than queued.
    /// </summary>
    private bool isAddingPoint;
    private int? insertAt;
    /// <summary>
    /// One-shot flags consumed by the next UpdateForLastKnownLocation; the mark flag makes that
    /// update add the location as a design point instead of moving the camera.
    /// </summary>
    private bool currentLocationRequested;
    private bool markLocationRequested;
    private bool isSubscribedToLocation;
    /// <summary>
    /// Counts camera-moving location requests; its parity picks which of two camera framings
    /// UpdateForLastKnownLocation uses.
    /// </summary>
    private int currentLocationRequestCount;

    public MapPage()
        : base(false, false)
    {
        this.Initialize();
    }

    public MapPage(bool manuallyManageButtons)
        : base(true, false)
    {
        this.Initialize();
    }

    /// <summary>
    /// Only primary points count here, so points the map holds as non-primary are excluded from the
    /// exposed outline and from HasPolygon.
    /// </summary>
    public IEnumerable<Location> DesignPoints => map.DesignPoints.Where(x => x.IsPrimary).Select(x => x.Location);

    public IEnumerable<Location> TrackPoints => map.TrackPoints.Select(x => x.Location);

    public bool AllowCurrentLocation
    {
        get { return (bool)GetValue(AllowCurrentLocationProperty); }
        set { SetValue(AllowCurrentLocationProperty, value); }
    }

    public CameraView CameraView
    {
        get { return (CameraView)GetValue(CameraViewProperty); }
        set { SetValue(CameraViewProperty, value); }
    }
    public bool HasPolygon
    {
        get { return (bool)GetValue(HasPolygonProperty); }
        private set { SetValue(HasPolygonKey, value); }
    }

    private void UpdateHasPolygon()
    {
        // True once there are at least three primary points: with 3 points Skip(2) leaves one and
        // Any is true, with 2 it leaves none.
        this.HasPolygon = DesignPoints.Skip(2).Any();
    }

    /// <summary>
    /// Source sets as last passed in; distinct from the DesignPoints and TrackPoints properties,
    /// which read what the map currently shows.
    /// </summary>
    private IEnumerable<Location> designPoints = new List<Location>();
    private IEnumerable<Location> trackPoints = new List<Location>();

    #region Initialization

    private void Initialize()
    {
        this.InitializeComponent();

        // Taps, marker taps, drag ends and camera moves on the map drive all point editing and
        // location handling below.
        this.map.CameraMove += this.Map_CameraMove;
        this.map.LocationTap += this.Map_LocationTap;
        this.map.MarkerTap += this.Map_MarkerTap;
        this.map.MarkerDragEnd += this.Map_MarkerDragEnd;
    }

    public override void InitializeOnAppearing()
    {
        base.InitializeOnAppearing();

        if (!this.isInitialized)
        {
            // The activity indicator started here is stopped in the same main-thread callback that
            // loads the points, so it covers the whole delay.
            this.StartActivity();

            async Task start()
            {
                // Give the map some time to initialize.
                await Task.Delay(2000);

                // The map has some issues with multi-threading. Do this on the UI thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Must be set before AutoAdjustOnPoints, which returns early while the flag is
                    // false.
                    this.isInitialized = true;
                    this.AutoAdjustOnPoints();

                    this.StopActivity();
                });
            }

            // The start routine runs through ETask.Run so the delay doesn't block the caller; only
            // the final map work is marshalled back to the main thread.
            ETask.Run(start);
        }
    }

    public override void CleanUpOnDisappearing()
    {
        // The service is null when no location was ever requested on this appearance.
        if (geolocationService != null)
        {
            if (this.isSubscribedToLocation)
            {
                this.geolocationService.LocationChanged -= this.Geolocation_LocationChanged;
                this.geolocationService.PermissionDenied -= this.Geolocation_PermissionDenied;
                this.geolocationService.PermissionGranted -= this.Geolocation_PermissionGranted;

                this.isSubscribedToLocation = false;
            }

            // Disposing and nulling the service, together with clearing the subscription flag,
            // makes the next location request create a fresh instance and attach the handlers
            // again.
            this.geolocationService.Dispose();
            this.geolocationService = null;
        }

        base.CleanUpOnDisappearing();
    }

    /// <summary>
    /// Full teardown: the disappearing cleanup plus disconnecting the map's platform handler, when
    /// one is attached.
    /// </summary>
    public void CleanUp()
    {
        this.CleanUpOnDisappearing();

        this.map.Handler?.DisconnectHandler();
    }

    #endregion Initialization

    #region Map

    #region Event Handlers

    private void Map_CameraMove(object sender, CameraEventArgs e)
    {
        this.cameraView = e.CameraView;
    }

    /// <summary>
    /// A drag can move a vertex across another edge, so the same check used for new points runs
    /// after every drag.
    /// </summary>
    private async void Map_MarkerDragEnd(object sender, MarkerDragEventArgs e)
    {
        await this.EnsureNoIntersections();
    }

    private async Task EnsureNoIntersections()
    {
        // Three or fewer points cannot form a crossing, so the check runs from four points on; the
        // count includes non-primary points.
        if (this.map.DesignPoints.Count > 3)
        {
            // Coordinates go to Planar as [longitude, latitude] pairs in collection order, so x is
            // longitude and y is latitude.
            var lngLatPairs = map.DesignPoints
                .Select(x => new[] { (double)x.Location.Longitude, (double)x.Location.Latitude })
                .ToArray();

            if (Planar.IsPolylineSelfIntersecting(lngLatPairs))
            {
                await this
                    .GetParent<Page>()
                    .DisplayAlert(string.Empty, AppResources.FieldGeometrySelfIntersects, Text.Common.Ok);

                // Reverts the latest change on the map's point collection, which is the addition
                // or drag that caused the crossing.
                this.UndoOne();
            }
        }
    }

    private async void Map_LocationTap(object sender, LocationTapEventArgs e)
    {
        await this.AddDesignPoint(e.Location);
    }

    private DesignPoint CreateDesignPoint(Location point)
    {
        // Incremented before use, so the first ID issued is "1".
        this.pointCount++;
        return new DesignPoint(point) { ID = this.pointCount.ToString() };
    }

    private async Task AddDesignPoint(Location point)
    {
        if (!this.isAddingPoint)
        {
            try
            {
                this.isAddingPoint = true;
                this.AddDesignPointInternal(point);
                await this.EnsureNoIntersections();
            }
            finally
            {
                this.isAddingPoint = false;
            }
        }
    }

    private bool AddDesignPointInternal(Location point)
    {
        var result = true;

        var newDesignPoint = CreateDesignPoint(point);

        // The first three points are appended in tap order; from the fourth on the position is
        // chosen by InsertBetweenClosePair.
        if (this.map.DesignPoints.Count < 3)
        {
            this.map.DesignPoints.Add(newDesignPoint);
        }
        else
        {
            this.InsertBetweenClosePair(newDesignPoint);
        }

        this.UpdateHasPolygon();

        return result;
    }

    private void InsertBetweenClosePair(DesignPoint designPoint)
    {
        var closePair = this.GetCloseOrthogonalPair(designPoint.Location);
        // The pair is [previous, current] vertex index, so inserting at its second index places
        // the point between them. For the closing edge [Count-1, 0] that index is 0; appending
        // instead puts the point after the last vertex, which in the ring is still between the
        // last and the first. Example: with 4 points and pair [3, 0], the point is added at index
        // 4.
        this.insertAt = closePair.Key.Last();

        if (this.insertAt is 0)
        {
            this.map.DesignPoints.Add(designPoint);
        }
        else
        {
            this.map.DesignPoints.Insert(this.insertAt.Value, designPoint);
        }
    }

    /// <summary>
    /// Tests whether replacing edge start→end with start→point and point→end would make either new
    /// side cross another edge. Edges that share the start vertex are skipped for the first side
    /// and edges sharing the end vertex for the second, since adjacent edges always meet at that
    /// vertex. A non-null result from Planar counts as a crossing.
    /// </summary>
    private bool WillIntersect(Location point, int[] targetDesignPointIndexPair)
    {
        var pointLongitude = (double)point.Longitude;
        var pointLatitude = (double)point.Latitude;

        var targetStartIndex = targetDesignPointIndexPair.First();
        var targetStartLongitude = (double)this.map.DesignPoints[targetStartIndex].Location.Longitude;
        var targetStartLatitude = (double)this.map.DesignPoints[targetStartIndex].Location.Latitude;
        var targetEndIndex = targetDesignPointIndexPair.Last();
        var targetEndLongitude = (double)this.map.DesignPoints[targetEndIndex].Location.Longitude;
        var targetEndLatitude = (double)this.map.DesignPoints[targetEndIndex].Location.Latitude;

        // The edge being replaced is excluded by comparing index pairs element by element.
        var otherSegments = this.GetDesignPointIndexPairs().Where(pair => !pair.SequenceEqual(targetDesignPointIndexPair));

        return otherSegments.Where(pair =>
        {
            return
                !pair.Any(x => x == targetStartIndex) &&
                Planar.GetSegmentPointIntersection(
                    (double)this.map.DesignPoints[pair[0]].Location.Longitude,
                    (double)this.map.DesignPoints[pair[0]].Location.Latitude,
                    (double)this.map.DesignPoints[pair[1]].Location.Longitude,
                    (double)this.map.DesignPoints[pair[1]].Location.Latitude,
                    pointLongitude,
                    pointLatitude,
                    targetStartLongitude,
                    targetStartLatitude)
                is not null ||

                !pair.Any(x => x == targetEndIndex) &&
                Planar.GetSegmentPointIntersection(
                    (double)this.map.DesignPoints[pair[0]].Location.Longitude,
                    (double)this.map.DesignPoints[pair[0]].Location.Latitude,
                    (double)this.map.DesignPoints[pair[1]].Location.Longitude,
                    (double)this.map.DesignPoints[pair[1]].Location.Latitude,
                    pointLongitude,
                    pointLatitude,
                    targetEndLongitude,
                    targetEndLatitude)
                is not null;
        })
        .Any();
    }

    /// <summary>
    /// Ranks every edge by the distance from the point to the edge's midpoint, nearest first, and
    /// returns the nearest edge whose replacement crosses nothing. If every edge would cross,
    /// DefaultIfEmpty falls back to the nearest edge overall. Distance.Calculate takes latitude
    /// before longitude, unlike the Planar calls.
    /// </summary>
    private KeyValuePair<int[], double> GetCloseOrthogonalPair(Location point)
    {
        var lng = (double)point.Longitude;
        var lat = (double)point.Latitude;

        var closeness = this
            .GetDesignPointIndexPairs()
            .Select(pair =>
            {
                var middle = Location.GetMedian(
                    this.map.DesignPoints[pair.First()].Location,
                    this.map.DesignPoints[pair.Last()].Location);

                var distance = Distance.Calculate(lat, lng, (double)middle.Latitude, (double)middle.Longitude);

                return new KeyValuePair<int[], double>(pair, distance);
            })
            .OrderBy(pair => pair.Value);

        // The ordered query is lazy, so the fallback closeness.First() enumerates it again and
        // recomputes the distances.
        var result = closeness
            .Where(x => !WillIntersect(point, x.Key))
            .ToArray()
            .DefaultIfEmpty(closeness.First())
            .First();

        return result;
    }

    /// <summary>
    /// One pair per vertex, each being the edge that ends at it. Example for 4 points: [3,0],
    /// [0,1], [1,2], [2,3], so index 0 gets the closing edge from the last vertex.
    /// </summary>
    private IEnumerable<int[]> GetDesignPointIndexPairs()
    {
        return Enumerable.Range(0, this.map.DesignPoints.Count)
            .Select(i => new int[] { ((i > 0 ? i : this.map.DesignPoints.Count) - 1), i });
    }

    /// <summary>
    /// Clears the remembered insertion index only when the collection has a change to undo.
    /// </summary>
    private void ForgetLastPoint()
    {
        if (this.map.DesignPoints.CanUndo)
        {
            this.insertAt = null;
        }
    }

    private void Map_MarkerTap(object sender, MarkerTapEventArgs e)
    {
        // Only the current-location marker reacts: a tap toggles IsActive and swaps its glyph to
        // match; other markers are ignored.
        if (e.Markers.FirstOrDefault(x => x is CurrentLocationMarker) is CurrentLocationMarker currentLocation)
        {
            currentLocation.IsActive = !currentLocation.IsActive;
            currentLocation.Snippet = currentLocation.IsActive ? "\uF1AE" : "\uF21D";
        }
    }

    #endregion

    /// <summary>
    /// Only stores the set; the map is updated later by AutoAdjustOnPoints. HasPolygon is
    /// recomputed from the map's points, which still hold the previous set at this moment.
    /// </summary>
    public void SetDesignPoints(IEnumerable<Location> points)
    {
        this.designPoints = points;
        this.UpdateHasPolygon();
    }

    public void SetTrackPoints(IEnumerable<Location> points)
    {
        this.trackPoints = points;
    }

    public void AutoAdjustOnPoints()
    {
        if (this.isInitialized)
        {
            // A null source counts as empty; every point gets a new ID through CreateDesignPoint.
            var designPoints = (this.designPoints ?? Enumerable.Empty<Location>())
                .Select(this.CreateDesignPoint)
                .ToList();

            this.map.DesignPoints.Recycle(designPoints);

            // Regions are cleared on each reload, whatever set is loaded.
            this.map.Regions.Clear();
            this.UpdateHasPolygon();

            var trackPoints = (this.trackPoints ?? Enumerable.Empty<Location>())
                .Select(x => new TrackPoint(x))
                .ToList();

            // The last track point gets the stop flag and the first the play flag, each with the
            // image name as ID. With a single track point both are the same object, so the play
            // image, set second, wins.
            var last = trackPoints.LastOrDefault();
            if (last is not null)
            {
                last.Image = "flag_stop.png";
                last.ID = last.Image;
            }

            var first = trackPoints.FirstOrDefault();
            if (first is not null)
            {
                first.Image = "flag_play.png";
                first.ID = first.Image;
            }

            this.map.TrackPoints = trackPoints;

            // The camera moves only when there are design points; a track alone leaves it where it
            // is.
            if (designPoints.Any())
            {
                this.map.AutoAdjustCamera(adjustTrackAndCurrentLocation: true);
            }
        }
    }
    #endregion

    #region Element Handlers

    #region Buttons

    #region Action bar

    private async void btnCurrentLocation_Clicked(object sender, EventArgs e)
    {
        await RequestCurrentLocationUpdate();
    }

    /// <summary>
    /// The flags are set first so that whichever location update comes next, from this call or from
    /// the service event, handles the request.
    /// </summary>
    private async Task RequestCurrentLocationUpdate(bool markRequested = false)
    {
        currentLocationRequested = true;
        markLocationRequested = markRequested;

        if (this.geolocationService is null)
        {
            // NewInstance gives this page its own service, which CleanUpOnDisappearing may dispose
            // without affecting other users.
            this.geolocationService = DependencyService.Get<IGeolocation>(DependencyFetchTarget.NewInstance);
        }

        if (locationPermission is null)
        {
            locationPermission = new PermissionHelper<LocationWhenInUse>();
        }

        // The permission is checked only while its state is unknown; if it is still unknown after
        // the check, nothing else happens.
        if (!this.locationPermission.IsPermissionGranted.HasValue)
        {
            await this.locationPermission.Check();
        }

        if (this.locationPermission.IsPermissionGranted.HasValue)
        {
            // A denied permission is requested once; if it is still denied afterwards, the prompt
            // message is shown instead.
            if (!this.locationPermission.IsPermissionGranted.Value)
            {
                await this.locationPermission.Request();
            }

            if (this.locationPermission.IsPermissionGranted.Value)
            {
                // The flag keeps repeated presses from attaching the handlers more than once,
                // which would run every update several times.
                if (!isSubscribedToLocation)
                {
                    this.isSubscribedToLocation = true;

                    this.geolocationService.LocationChanged += this.Geolocation_LocationChanged;
                    this.geolocationService.PermissionDenied += this.Geolocation_PermissionDenied;
                    this.geolocationService.PermissionGranted += this.Geolocation_PermissionGranted;
                }

                // Uses the cached last known location right away instead of waiting for the next
                // change event.
                this.UpdateForLastKnownLocation();
            }
            else
            {
                Message = AppResources.LocationPermissionPromptFieldBoundary;
            }
        }
    }

    /// <summary>
    /// Both permission events re-check so the helper's cached state follows the system setting; on
    /// a grant the marker is refreshed as well.
    /// </summary>
    private async void Geolocation_PermissionDenied(object sender, EventArgs e)
    {
        await this.locationPermission?.Check();
    }

    private async void Geolocation_PermissionGranted(object sender, EventArgs e)
    {
        await this.locationPermission?.Check();

        this.UpdateForLastKnownLocation();
    }

    private async void Geolocation_LocationChanged(object sender, EventArgs e)
    {
        await this.UpdateForLastKnownLocation();
    }

    private async Task UpdateForLastKnownLocation()
    {
        if (this.map is not null)
        {
            var location = geolocationService.GetLastKnownLocation();

            if (location?.Data is not null)
            {
                // The current-location marker is replaced rather than moved, carrying its IsActive
                // state over to the new marker.
                var currentLocation = this.map.Markers.FirstOrDefault(x => x is CurrentLocationMarker);

                if (currentLocation != null)
                {
                    this.map.Markers.Remove(currentLocation);
                }

                currentLocation = new CurrentLocationMarker
                {
                    IsActive = currentLocation?.IsActive ?? false,
                    Snippet = "\uF21D",
                    Style = MarkerStyle.SymbolStandaloneStyle,
                    Location = new Location(location.Data.Latitude, location.Data.Longitude),
                };

                this.map.Markers.Add(currentLocation);

                // Without a pending request, a change event only moves the marker and leaves the
                // camera alone.
                if (this.currentLocationRequested)
                {
                    this.currentLocationRequested = false;

                    if (this.markLocationRequested)
                    {
                        this.markLocationRequested = false;

                        await this.MarkCurrentLocation();
                    }
                    else
                    {
                        // Odd counts auto-adjust the camera while ignoring the current-location
                        // marker. Even counts fit bounds around the current location plus every
                        // design and track point, falling back to the same auto-adjust when no
                        // bounds can be formed. Example: the first press gives count 1 and
                        // auto-adjusts, the second gives 2 and frames everything.
                        this.currentLocationRequestCount++;
                        if (this.currentLocationRequestCount % 2 == 0)
                        {
                            var locations = new Location[] { currentLocation.Location }
                                .Concat(this.map.DesignPoints.Select(x => x.Location))
                                .Concat(this.map.TrackPoints.Select(x => x.Location));

                            if (LocationBounds.TryCreateFromPoints(locations, out var bounds))
                            {
                                map.MoveCamera(CameraView.FromLocationBounds(bounds));
                            }
                            else
                            {
                                this.map.AutoAdjustCamera(
                                    adjustTrackAndCurrentLocation: true,
                                    ignoredMarkers: typeof(CurrentLocationMarker));
                            }
                        }
                        else
                        {
                            this.map.AutoAdjustCamera(
                                adjustTrackAndCurrentLocation: true,
                                ignoredMarkers: typeof(CurrentLocationMarker));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The first press creates the service and marks through the pending mark flag once a location
    /// arrives. Later presses call MarkCurrentLocation directly.
    /// </summary>
    private async void btnMarkHere_Clicked(object sender, EventArgs e)
    {
        if (this.geolocationService is null)
        {
            await RequestCurrentLocationUpdate(true);
        }
        else
        {
            await this.MarkCurrentLocation();
        }
    }

    /// <summary>
    /// Needs both a map camera and a last known location; without either, the press does nothing.
    /// </summary>
    private async Task MarkCurrentLocation()
    {
        if (this.map?.CameraView is not null)
        {
            var location = this.geolocationService.GetLastKnownLocation()?.Data;
            if (location is not null)
            {
                var locationItem = new Location(location.Latitude, location.Longitude);

                if (this.map.DesignPoints.Count > 3)
                {
                    // Only consider the path. These points lie on it.
                    // Oher arbitrary points can lie outside the path.
                    var points = this.map.DesignPoints
                        .Where(x => x.IsPrimary)
                        .Select((x, i) => new KeyValuePair<double, Location>(
                                Distance.Calculate(
                                    location.Latitude,
                                    location.Longitude,
                                    (double)x.Location.Latitude,
                                    (double)x.Location.Longitude),
                                x.Location))
                        .ToArray()
                        .OrderBy(x => x.Key)
                        .Take(2)
                        .ToArray();
                }

                // Compares with the last point in list order, which after a mid-list insertion is
                // not necessarily the latest one added.
                var lastPoint = this.map.DesignPoints.LastOrDefault();

                // Ignore points that are too close to the last point.
                if (lastPoint != null &&
                    Math.Abs(lastPoint.Location.Latitude - locationItem.Latitude) < 0.000005m &&
                    Math.Abs(lastPoint.Location.Longitude - locationItem.Longitude) < 0.000005m)
                {
                    return;
                }

                await this.AddDesignPoint(locationItem);

                // Recenters on the new point while keeping the current zoom.
                map.MoveCamera(new CameraView(locationItem, cameraView?.Zoom ?? map.CameraView.Zoom));
            }
        }
    }

    #endregion

    #region Action bar secondary

    private void btnUndoOne_Clicked(object sender, EventArgs e)
    {
        this.UndoOne();
    }

    /// <summary>
    /// Before undoing, collects IDs of promoted points on the old side of the pending change that
    /// also appear on its new side. After undoing, it peeks the next change and collects promoted
    /// points on its new side that its old side lacks. If the two sets share an ID, that promotion
    /// is undone too; the nested call passes tryDemote false, so it undoes exactly one more change.
    /// </summary>
    private void UndoOne(bool tryDemote = true)
    {
        this.ForgetLastPoint();

        string[] promoted = null;

        if (tryDemote &&
            this.map.DesignPoints.TryPeekChangedItems(
                out var oldPoints,
                out var newPoints))
        {
            promoted = oldPoints
                .Where(x => x.IsPromoted)
                .Select(x => x.ID)
                .Intersect(newPoints.Select(x => x.ID))
                .ToArray();
        }

        this.map.DesignPoints.Undo();
        this.UpdateHasPolygon();

        if (tryDemote && this.map.DesignPoints.TryPeekChangedItems(out oldPoints, out newPoints))
        {
            var demoted = newPoints
                .Where(n => n.IsPromoted && !oldPoints.Any(o => o.ID == n.ID))
                .Select(x => x.ID)
                .ToArray();

            if (promoted.Intersect(demoted).Any())
            {
                // This can loop until it runs out of points.
                this.UndoOne(tryDemote: false);
            }
        }
    }

    private async void btnUndoAll_Clicked(object sender, EventArgs e)
    {
        // Prompts with the reset wording when a source set was supplied and the clear wording
        // otherwise, since Revert returns the collection to its starting contents.
        var message = this.designPoints.Any()
            ? AppResources.FieldDrawRevertResetPromt
            : AppResources.FieldDrawRevertClearPromt;

        if (await this
            .GetPage()
            .DisplayAlert(Text.Common.AskAreYouSure, message, Text.Common.Yes, Text.Common.No))
        {
            this.ForgetLastPoint();
            this.map.DesignPoints.Revert();
            this.UpdateHasPolygon();
        }
    }

    /// <summary>
    /// Unlike undo-all, this empties the collection regardless of any source set, after the same
    /// confirmation.
    /// </summary>
    private async void btnClear_Clicked(object sender, EventArgs e)
    {
        if (await this
            .GetPage()
            .DisplayAlert(Text.Common.AskAreYouSure, AppResources.FieldDrawRevertClearPromt, Text.Common.Yes, Text.Common.No))
        {
            this.ForgetLastPoint();
            this.map.DesignPoints.Clear();
            this.UpdateHasPolygon();
        }
    }
    #endregion
    #endregion

    #endregion
}
