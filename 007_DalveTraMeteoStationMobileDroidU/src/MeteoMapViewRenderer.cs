/*
 * Renders a Xamarin.Forms MeteoMapView on Android as a Google map. It turns the element's
 * observable Markers, Regions, DesignPoints and TrackPoints collections into native markers,
 * polygons and polylines. OnElementChanged creates the native MeteoMapViewControl, subscribes to
 * the element's collection and property events, and requests the map asynchronously. OnMapReady
 * then stores the GoogleMap, registers this renderer as the map's listener and replays Markers and
 * Regions already present. Each native object's Id is written back to its model as TemporaryID,
 * which later lookups, removals and tap callbacks match on. Touch, drag and camera callbacks
 * update the model and forward events to the element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Android.Graphics;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Google.Maps.Android.Clustering;
using Com.Google.Maps.Android.Clustering.Algo;
using DalveTra.MeteoStation.Mobile.Droid.Extensions;
using DalveTra.MeteoStation.Mobile.Droid.Models;
using DalveTra.MeteoStation.Mobile.Droid.Platform.Setup;
using DalveTra.MeteoStation.Mobile.UI.Map.Base;
using DalveTra.MeteoStation.Web.Models;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DalveTra.MeteoStation.Mobile.UI.Map;

namespace DalveTra.MeteoStation.Mobile.Droid.UI {
    /// <summary>
    /// The renderer is its own listener for clustering, map readiness, camera, click, drag and
    /// polygon events, so every callback lands on this one instance and shares its stored native
    /// objects.
    /// </summary>
    public class MeteoMapViewRenderer : ViewRenderer<DalveTra.MeteoStation.Mobile.UI.Map.MeteoMapView, MeteoMapViewControl>, ClusterManager.IOnClusterClickListener, ClusterManager.IOnClusterItemClickListener,
        IOnMapReadyCallback, GoogleMap.IOnCameraIdleListener, GoogleMap.IOnCameraMoveListener, GoogleMap.IOnCameraMoveStartedListener,
        GoogleMap.IOnCameraMoveCanceledListener, GoogleMap.IOnMapClickListener, GoogleMap.IOnMarkerDragListener, GoogleMap.IOnMarkerClickListener, GoogleMap.IOnPolygonClickListener {

        #region Fields
        private const int designPointRadius = 100;
        /// <summary>
        /// These colors and the border width from OverlayStyle are shared by region polygons, the
        /// design polygon and the track polyline.
        /// </summary>
        private static readonly int strokeColor = (int) DalveTra.MeteoStation.Mobile.UI.Map.OverlayStyle.PolygonStrokeColor;
        private static readonly int fillColor = (int)DalveTra.MeteoStation.Mobile.UI.Map.OverlayStyle.PolygonFillColor;
        private readonly int strokeWidth = DalveTra.MeteoStation.Mobile.UI.Map.OverlayStyle.Border;

        private float lastZoom;

        /// <summary>
        /// The native control is created in OnElementChanged and exists before the GoogleMap does,
        /// which is why some methods check mapView and others check map.
        /// </summary>
        private MeteoMapViewControl mapView;
        /// <summary>
        /// Null until OnMapReady runs and again after ReleaseGoogleMap; AddMarkers and AddRegions
        /// do nothing while it is null.
        /// </summary>
        private GoogleMap map;

        /// <summary>
        /// Created only when AllowClustering is true; otherwise it stays null and the ?. calls on
        /// it are skipped.
        /// </summary>
        private ClusterManager clusterManager;
        private MapWindowAdapter mapWindowAdapter;

        /// <summary>
        /// The most recently tapped native marker; markerPropertyChanged compares against it to
        /// decide whether a regenerated icon is drawn as selected.
        /// </summary>
        private Marker lastMarker;

        /// <summary>
        /// With the custom overlay, bmpDescriptorPin and bmpDescriptorMedium hold fixed resource
        /// icons set in OnMapReady. Without it, both are overwritten with a freshly generated or
        /// cached icon just before each use.
        /// </summary>
        private BitmapDescriptor bmpDescriptorPin;
        private BitmapDescriptor bmpDescriptorLarge;
        private BitmapDescriptor bmpDescriptorMedium;

        private MarkerIconGeneratorManager markerIconGeneratorManager;
        /// <summary>
        /// Icon cache keyed by the marker's CacheKey and capped at bitmapDescriptorCacheSize
        /// entries, so repeated markers reuse one BitmapDescriptor instead of rendering a new
        /// bitmap.
        /// </summary>
        private const int bitmapDescriptorCacheSize = 100;
        private Hashtable bitmapDescriptorCache = new Hashtable();

        /// <summary>
        /// Handles to the currently drawn design polygon and track polyline, replaced wholesale on
        /// every redraw.
        /// </summary>
        private Polyline storedDesignPath;
        private Polygon storedDesignPolygon;
        private Polyline storedTrackPath;

        /// <summary>
        /// storedDesignPoints follows the order of the primary points in Element.DesignPoints.
        /// storedSecondaryDesignPoints[i] is the midpoint marker between primary i and primary i+1,
        /// wrapping to 0 at the end. The index-based code in the drag handlers relies on both
        /// orders.
        /// </summary>
        private List<Marker> storedDesignPoints = new List<Marker>();
        private List<Marker> storedSecondaryDesignPoints = new List<Marker>();
        private List<Polygon> storedPolygons = new List<Polygon>();
        /// <summary>
        /// Clustered markers are stored here and non-clustered ones in storedMarkers;
        /// AllowClustering decides which list is used.
        /// </summary>
        private List<ClusterItem> storedClusterItems = new List<ClusterItem>();
        private List<Marker> storedMarkers = new List<Marker>();

        /// <summary>
        /// Captured once from the element when the native control is first created. It decides both
        /// whether a ClusterManager exists and how markers are stored.
        /// </summary>
        public bool AllowClustering { get; private set; }
        #endregion

        #region Lifecycle
        /// <summary>
        /// Subscribes to activity state saving for the renderer's whole life; Dispose removes the
        /// subscription.
        /// </summary>
        public MeteoMapViewRenderer(Context context) : base(context) {
            MainActivity.SavingState += MainActivity_SavingState;
        }

        /// <summary>
        /// Returns the cached icon when one exists for the key; otherwise it renders the marker's
        /// Snippet through the generator chosen for that marker and selection state. Only
        /// CurrentLocationMarker keys carry the selection flag, so a key k becomes k_True or
        /// k_False and both variants are cached. Other markers share one entry whatever isSelected
        /// is. This needs markerIconGeneratorManager, which OnMapReady creates only when the custom
        /// overlay is off.
        /// </summary>
        BitmapDescriptor GenerateMarkerIcon(IMapMarker marker, bool isSelected) {
            var key = marker.CacheKey;
            if (marker is CurrentLocationMarker) {
                key = $"{key}_{isSelected}";
            }
            if (bitmapDescriptorCache.ContainsKey(key)) {
                return (BitmapDescriptor)bitmapDescriptorCache[key];
            }
            else {
                var bitMap = markerIconGeneratorManager.GetIconGenerator(marker, isSelected).MakeIcon(marker.Snippet);
                var bitmapDescriptor = BitmapDescriptorFactory.FromBitmap(bitMap);
                // Once the cache holds 100 entries, the first key the Hashtable enumerates is
                // removed before the new one is added; that key is not necessarily the oldest
                // entry.
                if (bitmapDescriptorCache.Count >= bitmapDescriptorCacheSize) {
                    var removeKey = "";
                    foreach (var enKey in bitmapDescriptorCache.Keys) {
                        removeKey = Convert.ToString(enKey);
                        break;
                    }
                    bitmapDescriptorCache.Remove(removeKey);
                }
                bitmapDescriptorCache.Add(key, bitmapDescriptor);
                return bitmapDescriptor;
            }
        }

        /// <summary>
        /// Stores the native map view's state as a nested bundle inside the activity's saved state,
        /// under this renderer's key. OnElementChanged reads it back through
        /// MeteoMapViewRendererState.GetBundle when it recreates the control. Nothing is stored
        /// before the control exists.
        /// </summary>
        void MainActivity_SavingState(object sender, MainActivity.StateEventArgs e) {
            if (mapView != null) {
                var mapSaveStateKey = MeteoMapViewRendererState.GetMapSaveStateKey(this);
                var mapSaveState = new Bundle(e.State);
                mapView.OnSaveInstanceState(mapSaveState);
                e.State.PutBundle(mapSaveStateKey, mapSaveState);
            }
        }

        // Invoked when the native map is loaded and ready for use.
        // Use reference to the native map to add UI elements and listeners.
        public async void OnMapReady(GoogleMap googleMap) {
            // Called by the map SDK once GetMapAsync completes. It sets hybrid imagery, picks icon
            // sources, installs the info-window adapter and listeners, then replays the current
            // Markers and Regions as synthetic Add events. The replay is needed because AddMarkers
            // and AddRegions ignore items while map is null, so anything added earlier was never
            // drawn. Element.OnMapReady is raised last, and only when the control exists.
            map = googleMap;
            map.MapType = GoogleMap.MapTypeHybrid;
            
            // Is using custom overlays?
            if (Element?.UseCustomMarkerOverlay ?? false) {
                bmpDescriptorPin = BitmapDescriptorFactory.FromResource(2131165427);
                bmpDescriptorMedium = BitmapDescriptorFactory.FromResource(Resource.Drawable.meteostation_map_cross);
            }
            else {
                // Reusable icon generator
                markerIconGeneratorManager = MarkerIconGeneratorManager.Create(Context);
            }

            // Custom info window similar to System implementation
            mapWindowAdapter = new MapWindowAdapter(Context);
            googleMap.SetInfoWindowAdapter(mapWindowAdapter);
            
            // Based on Element bindings, setup map-provided interactions
            SetupMarkerClustering();

            // Sync pre-existing values at this stage
            if (Control != null) {
                // Markers not empty => invoke an "initial-add"
                if (Element.Markers.Any()) {
                    // Passing the whole collection as NewItems lets the normal Add path draw every
                    // existing marker in one pass.
                    MeteoMapViewRenderer_Markers_CollectionChanged(Element, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, Element.Markers));
                }

                // The same goes for the regions
                if (Element.Regions.Any()) {
                    MeteoMapViewRenderer_Regions_CollectionChanged(Element, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, Element.Regions));
                }
                
                // Inform when map is ready
                Element.OnMapReady();
            }
        }

        /// <summary>
        /// Registers this renderer for all map events. The ClusterManager is not set as the map's
        /// click or idle listener; OnMarkerClick and OnCameraIdle forward to it instead, so those
        /// forwarding calls are what keep clustering working.
        /// </summary>
        void SetupMarkerClustering() {
            if (map == null)
                return;

            if (AllowClustering) {
                clusterManager = new ClusterManager(Context, map);
                clusterManager.SetOnClusterClickListener(this);
                clusterManager.SetOnClusterItemClickListener(this);
            }
            map.SetOnMapClickListener(this);
            map.SetOnCameraIdleListener(this);
            map.SetOnCameraMoveListener(this);
            map.SetOnCameraMoveStartedListener(this);
            map.SetOnCameraMoveCanceledListener(this);
            map.SetOnMarkerClickListener(this);
            map.SetOnMarkerDragListener(this);
            map.SetOnPolygonClickListener(this);
        }

        /// <summary>
        /// Runs when the renderer is attached to a new element or detached. The first attach builds
        /// the control; a later attach reuses it, re-points it and resubscribes. Handlers on the
        /// old element are removed afterwards, so a swapped-out element no longer drives this map.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<DalveTra.MeteoStation.Mobile.UI.Map.MeteoMapView> e) {
            base.OnElementChanged(e);

            // Clean-up pre-existing native views
            var oldControl = Control;

            if (Control == null) {
                // Read only here, so changing AllowClustering on the element later has no effect
                // on this renderer.
                AllowClustering = e.NewElement.AllowClustering;

                // Inflate the UI
                mapView = new MeteoMapViewControl(Context, Element.InitialCameraView) {
                    MapControl = e.NewElement
                };
                // The map view needs OnCreate with any saved bundle, then OnResume, before it
                // renders. The bundle is the one stored by MainActivity_SavingState.
                mapView.OnCreate(MeteoMapViewRendererState.GetBundle(this));
                mapView.OnResume();

                // Attach collection change handlers (for safetyness, we also do this on much further stages)
                e.NewElement.Markers.CollectionChanged += MeteoMapViewRenderer_Markers_CollectionChanged;
                e.NewElement.Regions.CollectionChanged += MeteoMapViewRenderer_Regions_CollectionChanged;
                e.NewElement.DesignPoints.CollectionChanged += MeteoMapViewRenderer_DesignPoints_CollectionChanged;
                e.NewElement.TrackPoints.CollectionChanged += MeteoMapViewRenderer_TrackPoints_CollectionChanged;
                
                // Route property-changes from Xamarin.Forms Control (specifically CameraView)
                e.NewElement.PropertyChanging += MeteoMapView_PropertyChanging;
                e.NewElement.PropertyChanged += MeteoMapView_PropertyChanged;

                // Setup native view as final step (sets "view.Control = mapView")
                SetNativeControl(mapView);

                // Sync on-load to hook into map's events and render markers
                Control.GetMapAsync(this);
            }
            else if (e.NewElement != null) {
                // Reusing the control keeps the existing GoogleMap and drawn objects; only the
                // element reference and the event subscriptions change.
                mapView.MapControl = e.NewElement;
                e.NewElement.Markers.CollectionChanged += MeteoMapViewRenderer_Markers_CollectionChanged;
                e.NewElement.Regions.CollectionChanged += MeteoMapViewRenderer_Regions_CollectionChanged;
                e.NewElement.DesignPoints.CollectionChanged += MeteoMapViewRenderer_DesignPoints_CollectionChanged;
                e.NewElement.TrackPoints.CollectionChanged += MeteoMapViewRenderer_TrackPoints_CollectionChanged;
                e.NewElement.PropertyChanging += MeteoMapView_PropertyChanging;
                e.NewElement.PropertyChanged += MeteoMapView_PropertyChanged;
            }

            // If release previous native view (in Control)
            if (e.OldElement != null) {
                ReleaseElement(e.OldElement);
                // The native map is released only when the control was actually replaced. In the
                // reuse branch Control is unchanged, so the map stays alive.
                if (oldControl != null && oldControl != Control) {
                    ReleaseGoogleMap();
                    oldControl.Dispose();
                }
            }
        }

        /// <summary>
        /// Detaches the callbacks that point back to this renderer, then disposes the adapter and
        /// the map. Nulling each field makes a second call skip the work.
        /// </summary>
        void ReleaseGoogleMap() {
            if (clusterManager != null) {
                clusterManager.SetOnClusterClickListener(null);
                clusterManager.SetOnClusterItemClickListener(null);
                clusterManager = null;
            }

            if (mapWindowAdapter != null) {
                mapWindowAdapter?.Dispose();
                mapWindowAdapter = null;
            }

            if (map != null) {
                // See: https://github.com/xamarin/Xamarin.Forms/blob/master/Xamarin.Forms.Platform.Android/Renderers/MapRenderer.cs
                map.SetOnMapClickListener(null);
                map.SetOnCameraIdleListener(null);
                map.SetOnCameraMoveListener(null);
                map.SetOnCameraMoveStartedListener(null);
                map.SetOnCameraMoveCanceledListener(null);
                map.SetOnMarkerClickListener(null);
                map.SetOnPolygonClickListener(null);

                map?.Dispose();
                map = null;
            }
        }

        /// <summary>
        /// Mirrors the subscriptions made in OnElementChanged. Each += there needs its -= here, or
        /// a released element would keep invoking these handlers.
        /// </summary>
        void ReleaseElement(DalveTra.MeteoStation.Mobile.UI.Map.MeteoMapView element) {
            if (element != null) {
                // Disconnect property changed watchers
                element.PropertyChanging -= MeteoMapView_PropertyChanging;
                element.PropertyChanged -= MeteoMapView_PropertyChanged;
                
                element.Markers.CollectionChanged -= MeteoMapViewRenderer_Markers_CollectionChanged;
                element.Regions.CollectionChanged -= MeteoMapViewRenderer_Regions_CollectionChanged;
                element.DesignPoints.CollectionChanged -= MeteoMapViewRenderer_DesignPoints_CollectionChanged;
                element.TrackPoints.CollectionChanged -= MeteoMapViewRenderer_TrackPoints_CollectionChanged;
            }
        }

        protected override void Dispose(bool disposing) {
            // isDisposed makes the release steps run once even if Dispose is called again;
            // base.Dispose still runs every time.
            if (!isDisposed) {
                if (disposing) {
                    MainActivity.SavingState -= MainActivity_SavingState;
                    ReleaseGoogleMap();
                    ReleaseElement(Element);
                    // OnDestroy ends the map view lifecycle that OnCreate and OnResume began.
                    Control?.OnDestroy();
                }
                isDisposed = true;
            }
            base.Dispose(disposing);
        }
        
        bool isDisposed = false;
        #endregion
        #region Design Points & Paths

        /// <summary>
        /// Routes design-point collection changes; Move is not handled. After any change other than
        /// Reset the design polygon is rebuilt from the primary markers. Reset has already removed
        /// the polygon in RemoveAllDesignPoints.
        /// </summary>
        void MeteoMapViewRenderer_DesignPoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            switch (e.Action) {
                case NotifyCollectionChangedAction.Add:
                    AddDesignPoints(e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveDesignPoints(e.OldItems);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    RemoveDesignPoints(e.OldItems);
                    AddDesignPoints(e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    RemoveAllDesignPoints();
                    break;
            }
            if (e.Action != NotifyCollectionChangedAction.Reset) {
                UpdateDesingPath();
            }
        }

        LatLng[] ToPolygon(Location location) {
            int offset = 10;
            var point = map.Projection.ToScreenLocation(location.ToLatLng());
            var pt1 = new Android.Graphics.Point(point.X - offset, point.Y - offset);
            var pt2 = new Android.Graphics.Point(point.X - offset, point.Y + offset);
            var pt3 = new Android.Graphics.Point(point.X + offset, point.Y + offset);
            var pt4 = new Android.Graphics.Point(point.X + offset, point.Y - offset);

            return new[] { map.Projection.FromScreenLocation(pt1), map.Projection.FromScreenLocation(pt2),
                map.Projection.FromScreenLocation(pt3), map.Projection.FromScreenLocation(pt4)
            };
        }

        /// <summary>
        /// Items are added one at a time in list order, so each AddDesignPoint call sees the points
        /// added before it. Nothing happens before the native control exists.
        /// </summary>
        void AddDesignPoints(IList points) {
            if(mapView != null) {
                foreach (var item in points) {
                    var designPoint = item as DesignPoint;
                    AddDesignPoint(designPoint);
                }
            }
        }

        /// <summary>
        /// Adds a new design point
        /// </summary>
        /// <param name="index">If specified, the design point will be added at the given index in the list, otherwise it is appended at the end.</param>
        void AddDesignPoint(DesignPoint item, int? index = default(int?)) {
            // Only points whose Observe flag is set get a marker. Once a primary point brings the
            // collection past two points, midpoint markers are created so every edge of the closed
            // shape has one. With exactly three points, all three midpoints are built starting
            // from index 0. With four or more, the midpoint before the new point is moved onto the
            // edge between the previous and new points. Midpoints are then added from the new
            // point's index onward.
            if (item.Observe) {
                AddDesignPointMarker(item, index);

                if (item.IsPrimary && Element.DesignPoints.Count > 2) {
                    var firstAdjustedElement = 0;
                    if (Element.DesignPoints.Count > 3) { // if there are more than 3 elements, we first need to adjust the medium coordinates for the surrounding points
                        firstAdjustedElement = Element.DesignPoints.IndexOf(item);
                        // Wraps to the last point when the new point is first. With four points
                        // and the item at index 0, prevElementIndex is 3, so secondary marker 3
                        // moves to the midpoint of point 3 and the new point.
                        var prevElementIndex = (firstAdjustedElement == 0 ? Element.DesignPoints.Count : firstAdjustedElement) - 1;

                        var previousDesignPoint = Element.DesignPoints[prevElementIndex];
                        var median = Location.GetMedian(item.Location, previousDesignPoint.Location);
                        storedSecondaryDesignPoints[prevElementIndex].Position = median.ToLatLng();
                    }
                    // Each AddSecondaryDesignPointFor(i) inserts a marker at slot i of
                    // storedSecondaryDesignPoints, which keeps secondary i between primaries i and
                    // i+1.
                    for (var i = firstAdjustedElement; i < Element.DesignPoints.Count; i++) {
                        AddSecondaryDesignPointFor(i);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a draggable, half-transparent marker centered on the point. It files the marker
        /// into the primary or secondary list, inserting at index when given so list positions keep
        /// matching point positions. The marker Id is stored in TemporaryID, which
        /// RemoveDesignPoint and GetDesignPoint match on.
        /// </summary>
        void AddDesignPointMarker(DesignPoint item, int? index = default(int?)) {
            // Add marker to map and save reference in list
            var options = new MarkerOptions()
                .SetPosition(item.Location.ToLatLng())
                .Draggable(true);
            // Use the map overlay?
            if (!(Element?.UseCustomMarkerOverlay ?? false)) {
                bmpDescriptorMedium = GenerateMarkerIcon(item, isSelected: false);
            }
            
            options.Anchor(0.5f, 0.5f).SetIcon(bmpDescriptorMedium).SetAlpha(0.5f);

            var googleMarker = map.AddMarker(options);
            if (item.IsPrimary) {
                if (index.HasValue) {
                    storedDesignPoints.Insert(index.Value, googleMarker);
                }
                else {
                    storedDesignPoints.Add(googleMarker);
                }
            }
            else {
                if (index.HasValue) {
                    storedSecondaryDesignPoints.Insert(index.Value, googleMarker);
                }
                else {
                    storedSecondaryDesignPoints.Add(googleMarker);
                }
            }
            item.TemporaryID = googleMarker.Id;
        }

        /// <summary>
        /// Builds a midpoint between designPointIndex and the next point, wrapping with modulo.
        /// With three points, index 2 pairs with index 0, which closes the shape. The midpoint is
        /// passed to AddDesignPoint with the same index, so if it is observed its marker lands at
        /// that slot of storedSecondaryDesignPoints.
        /// </summary>
        void AddSecondaryDesignPointFor(int designPointIndex) {
            var designPoint = Element.DesignPoints[designPointIndex];
            var nextDesignPointIndex = (designPointIndex + 1) % Element.DesignPoints.Count;
            var nextDesignPoint = Element.DesignPoints[nextDesignPointIndex];
            
            DesignPoint subDesignPoint = new DesignPoint() {
                Location = Location.GetMedian(designPoint.Location, nextDesignPoint.Location)
            }.MakeSecondary();

            AddDesignPoint(subDesignPoint, designPointIndex);
        }

        /// <summary>
        /// Removes the drawn shapes from the map and nulls their handles, so a repeated call does
        /// nothing.
        /// </summary>
        void ResetDesignPath() {
            if (storedDesignPath != null) {
                storedDesignPath?.Remove();
                storedDesignPath = null;
            }
            if (storedDesignPolygon != null) {
                storedDesignPolygon?.Remove();
                storedDesignPolygon = null;
            }
        }

        /// <summary>
        /// Rebuilds the design polygon from the primary marker positions in list order; midpoint
        /// markers are not vertices. The new polygon is added before ResetDesignPath runs, because
        /// ResetDesignPath removes whatever storedDesignPolygon holds. The field must still point
        /// at the old shape at that moment. map is used directly, so OnMapReady must have run.
        /// </summary>
        void UpdateDesingPath() {
            var options = new PolygonOptions().Clickable(true).InvokeFillColor(fillColor).InvokeStrokeColor(strokeColor).InvokeStrokeWidth(strokeWidth);
            storedDesignPoints.ForEach(marker => {
                options.Add(marker.Position);
            });
            var polygon = map.AddPolygon(options);
            
            ResetDesignPath();
            storedDesignPolygon = polygon;
        }

        void RemoveDesignPoints(IList fields) {
            if (mapView != null) {
                foreach (var item in fields) {
                    var designPoint = item as DesignPoint;
                    RemoveDesignPoint(designPoint);
                }
            }
        }

        /// <summary>
        /// Looks up the primary marker by the Id saved in TemporaryID; midpoint markers are not
        /// searched here.
        /// </summary>
        void RemoveDesignPoint(DesignPoint item) {
            var googleMarker = storedDesignPoints.FirstOrDefault(x => x.Id == item.TemporaryID);
            googleMarker.Remove();
            storedDesignPoints.Remove(googleMarker);
        }

        /// <summary>
        /// Removes both primary and midpoint markers and the design polygon; the track path and
        /// regions are untouched.
        /// </summary>
        void RemoveAllDesignPoints() {
            storedDesignPoints.ForEach(p => {
                p.Remove();
            });
            storedDesignPoints.Clear();
            storedSecondaryDesignPoints.ForEach(p => {
                p.Remove();
            });
            storedSecondaryDesignPoints.Clear();

            ResetDesignPath();
        }

        /// <summary>
        /// Matches only points in Element.DesignPoints. Midpoint points are never added to that
        /// collection, so midpoint markers return null. OnMarkerDragStart uses that null to
        /// recognise a dragged midpoint.
        /// </summary>
        DesignPoint GetDesignPoint(Marker marker) {
            var dp = Element.DesignPoints.FirstOrDefault(designPoint => designPoint.TemporaryID == marker.Id);
            return dp;
        }

        /// <summary>
        /// True for any primary or midpoint marker, unlike GetDesignPoint.
        /// </summary>
        bool IsDesignPoint(Marker marker) {
            return storedDesignPoints.Any(x => x.Id == marker.Id) || storedSecondaryDesignPoints.Any(x => x.Id == marker.Id);
        }
        #endregion

        #region Camera & Controls
        /// <summary>
        /// Acts only on CameraView changes, and only once the map exists.
        /// </summary>
        void MeteoMapView_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Is the modification-event coming from a camera change and do we have ANY map?
            if (e.PropertyName == MeteoMapView.CameraViewProperty.PropertyName && map != null) {
                // Run animation/sync on UI thread
                Device.BeginInvokeOnMainThread(() => SyncCameraView((sender as MeteoMapView)?.CameraView));
            }
        }

        /// <summary>
        /// Animates to the new center and zoom; Zoom is cast to float because the map API takes
        /// float zoom levels.
        /// </summary>
        void SyncCameraView(CameraView cameraView) {
            if (cameraView != null) {
                var update = CameraUpdateFactory.NewLatLngZoom(cameraView.Center.ToLatLng(), (float)cameraView.Zoom);

                map.AnimateCamera(update);
            }
        }

        /// <summary>
        /// Reacts on PropertyChanging, before the new value is set, and only invalidates the view;
        /// marker icons are not regenerated here.
        /// </summary>
        void MeteoMapView_PropertyChanging(object sender, PropertyChangingEventArgs e) {
            // If user is turning on/off custom overlay - redisplay markers (refreshing your stuff)
            if (e.PropertyName == DalveTra.MeteoStation.Mobile.UI.Map.MeteoMapView.UseCustomTextOverlayProperty.PropertyName && mapView != null) {
                RefreshNativeMapView();
            }
        }
        #endregion

        #region Map touch handlers
        /// <summary>
        /// Converts the tapped LatLng into a Location for the shared element.
        /// </summary>
        public void OnMapClick(LatLng point) {
            // Pass on event to interested parties
            Element.OnCoordinateTap(new Location(point.Latitude, point.Longitude));
        }

        /// <summary>
        /// Finds the region by the polygon Id saved in TemporaryID. The design polygon is clickable
        /// too but matches no region, so tapping it passes null to OnRegionTap.
        /// </summary>
        public void OnPolygonClick(Polygon polygon) {
            var mapRegion = Element.Regions.FirstOrDefault(x => x.TemporaryID == polygon.Id);
            Element.OnRegionTap(mapRegion);
        }

        /// <summary>
        /// Called repeatedly while a marker moves. Without clustering, the model marker's
        /// coordinates are written back as decimals and OnMarkerDrag is raised, even when no model
        /// marker matches. For a primary design point the model location is updated and the polygon
        /// rebuilt, so the shape follows the finger.
        /// </summary>
        public void OnMarkerDrag(Marker marker) {
            // Update coordinates on "real" map marker, if clustering is off
            if (!AllowClustering) {
                var internalMapMarker = Element.FindMarker(marker.Id);
                if (internalMapMarker != null) {
                    internalMapMarker.Location.Latitude = (decimal) marker.Position.Latitude;
                    internalMapMarker.Location.Longitude = (decimal) marker.Position.Longitude;
                }
                Element.OnMarkerDrag(internalMapMarker);
            }

            DesignPoint designPoint = GetDesignPoint(marker);
            if (designPoint != null) {
                DesignPointUpdate dpu = new DesignPointUpdate() {
                    Point = designPoint,
                    Index = Element.DesignPoints.IndexOf(designPoint),
                    Location = new Location(marker.Position.Latitude, marker.Position.Longitude)
                };
                designPoint.Location = dpu.Location;
                UpdateDesingPath();
            }

            // Must be invoked for rendering the updated path and other overlaid UI
            RefreshNativeMapView();
        }

        /// <summary>
        /// Runs once a drag finishes, and only when there are at least three design points
        /// (Skip(2).Any()). OnMarkerDragStart hides the midpoint markers during a drag. Here the
        /// two midpoints next to the moved point are recalculated and all midpoints are shown
        /// again.
        /// </summary>
        public void OnMarkerDragEnd(Marker marker) {
            if (Element.DesignPoints.Skip(2).Any()) {
                DesignPoint designPoint = GetDesignPoint(marker);
                if (designPoint != null) {
                    var dpIndex = Element.DesignPoints.IndexOf(designPoint);
                    // Neighbour indexes wrap around the ring. With four points and dpIndex 0,
                    // previous is 3 and next is 1, so secondaries 3 and 0 are the ones
                    // repositioned.
                    var prevElementIndex = (dpIndex == 0 ? Element.DesignPoints.Count : dpIndex) - 1;
                    var previousDesignPoint = Element.DesignPoints[prevElementIndex];
                    var nextElementIndex = (dpIndex + 1) % Element.DesignPoints.Count;
                    var nextDesignPoint = Element.DesignPoints[nextElementIndex];

                    // An observed point is an existing primary, so only its two neighbouring
                    // midpoints move.
                    if (designPoint.Observe) {
                        storedSecondaryDesignPoints[prevElementIndex].Position = Location.GetMedian(previousDesignPoint.Location, designPoint.Location).ToLatLng();
                        storedSecondaryDesignPoints[dpIndex].Position = Location.GetMedian(nextDesignPoint.Location, designPoint.Location).ToLatLng();
                    }
                    else {
                        // A non-observed point is a midpoint promoted in OnMarkerDragStart. The
                        // dragged marker is removed from the map and storedDesignPoints, and the
                        // point is marked observed. It then gets its own primary marker at its
                        // index, and midpoints are inserted for its two new edges.
                        RemoveDesignPoint(designPoint); designPoint.DoObserve();
                        AddDesignPointMarker(designPoint, dpIndex);
                        AddSecondaryDesignPointFor(prevElementIndex);
                        AddSecondaryDesignPointFor(dpIndex);
                    }
                    storedSecondaryDesignPoints.ForEach(dp => dp.Visible = true);
                }                
            }
        }

        /// <summary>
        /// Treats the drag start as a first drag step, then hides the midpoints and redraws the
        /// polygon for any design marker. Dragging a midpoint promotes it: it leaves
        /// storedSecondaryDesignPoints and becomes a new primary right after the primary it
        /// followed. For example, midpoint 1, between primaries 1 and 2, becomes primary 2.
        /// </summary>
        public void OnMarkerDragStart(Marker marker) {
            OnMarkerDrag(marker);
            if (Element.DesignPoints.Any() && IsDesignPoint(marker)) {
                DesignPoint designPoint = GetDesignPoint(marker);
                if (designPoint == null) {
                    // to drag the secondary point to a primary, the medium design point:
                    designPoint = new DesignPoint() {
                        Location = new Location(marker.Position.Latitude, marker.Position.Longitude),
                        TemporaryID = marker.Id
                    }.DoNotObserve();

                    // we first need to remove it from the medium design points and add it to the actual ones:
                    var index = storedSecondaryDesignPoints.Select(m => m.Id).ToList().IndexOf(marker.Id); // get the corresponding secondary
                    storedSecondaryDesignPoints.RemoveAt(index);
                    var newElementIndex = index + 1; // the marker to be inserted comes after the removed index

                    // Inserting at Count would also append, so Add is taken only when index + 1
                    // exceeds the current count.
                    if (newElementIndex > storedDesignPoints.Count) { // will be appended to existing ones
                        storedDesignPoints.Add(marker);
                        // Adding to Element.DesignPoints raises the design-point handler, which
                        // calls AddDesignPoint and then rebuilds the polygon. AddDesignPoint draws
                        // nothing for a point whose Observe flag is off, so the marker under the
                        // finger remains that point's only marker.
                        Element.DesignPoints.Add(designPoint);
                    }
                    else { // will be inserted somewhere in the middle
                        storedDesignPoints.Insert(newElementIndex, marker);
                        Element.DesignPoints.Insert(newElementIndex, designPoint);
                    }
                }
                storedSecondaryDesignPoints.ForEach(dp => dp.Visible = false);
                UpdateDesingPath();
            }
        }

        /// <summary>
        /// Returning true tells the map the tap is consumed, so its default centering and standard
        /// info window do not run. With clustering on, OnMarkerTap receives null. Otherwise the
        /// model marker is found by its native Id.
        /// </summary>
        public bool OnMarkerClick(Marker marker) {
            IMapMarker internalMapMarker = null;

            // Pass on event to interested parties
            if (AllowClustering) {
                Element.OnMarkerTap(null);
            }
            else {
                // If we decide to ditch the MapMarkerClicked event (See: MeteoMapView) we might want to change this behaviour to CustomPinRenderer
                internalMapMarker = Element.FindMarker(marker.Id);
                Element.OnMarkerTap(internalMapMarker);
            }
            var designpoint = IsDesignPoint(marker);

            // Icons are swapped only for current-location markers. The previously tapped marker
            // gets its unselected icon back, and the tapped one gets its selected icon.
            if (!designpoint) {
                var currentLocationMarker = IsCurrentLocationMarker(marker);
                if (currentLocationMarker) {
                    // This is the current location marker
                    // Reset the marker of the last tapped marker
                    if (lastMarker != null && lastMarker.Id != marker.Id) {
                        try {
                            // Use the map overlay?
                            if (!(Element?.UseCustomMarkerOverlay ?? false)) {
                                var lastInternalMapMarker = Element.FindMarker(lastMarker.Id);
                                bmpDescriptorMedium = GenerateMarkerIcon(lastInternalMapMarker, isSelected: false);
                            }
                            lastMarker.SetIcon(bmpDescriptorMedium);
                        }
                        catch {
                        }
                    }
                    
                    // Custom pin
                    if (!(Element?.UseCustomMarkerOverlay ?? false)) {
                        bmpDescriptorPin = GenerateMarkerIcon(internalMapMarker, isSelected: true);
                    }
                    marker.SetIcon(bmpDescriptorPin);
                }
            }

            //Stash the last tapped marker
            lastMarker = marker;

            // Invoke typical marker clicking (mostly for Clustering callback)
            clusterManager?.OnMarkerClick(marker);

            // We handle click events and don't invoke "real" events since we are implementing our own
            // pseudo-tooltips and don't want duplicates.
            marker.BringOnTop();

            // Must be invoked for rendering the pin overlaid UI
            RefreshNativeMapView();

            // We handle click events
            return true;
        }
        
        /// <summary>
        /// Maps the cluster item back to its model marker by the Id saved in TemporaryID. Returning
        /// false lets the clustering library continue its own handling.
        /// </summary>
        public bool OnClusterItemClick(Java.Lang.Object item) {
            var clusterItem = item as ClusterItem;
            if (clusterItem != null) {
                var internalMapMarker = Element.FindMarker(clusterItem.Id);
                Element.OnClusterItemTap(internalMapMarker);
            }

            // Must be invoked for rendering the pin overlaid UI
            RefreshNativeMapView();

            // Delegate further handling to renderer
            return false;
        }

        /// <summary>
        /// Collects the model marker for every item in the tapped cluster and passes them together
        /// to OnClusterTap.
        /// </summary>
        public bool OnClusterClick(ICluster cluster) {
            var staticCluster = cluster as StaticCluster;
            var mapMarkers = staticCluster.Items.Cast<ClusterItem>().Select(x => Element.FindMarker(x.Id)).ToArray();
            Element.OnClusterTap(mapMarkers);

            RefreshNativeMapView();
            return false;
        }

        /// <summary>
        /// Forwarded first so the ClusterManager can re-cluster for the settled camera before the
        /// control is told the camera is idle.
        /// </summary>
        public void OnCameraIdle() {
            clusterManager?.OnCameraIdle();
            Control.OnCameraIdle();
        }

        /// <summary>
        /// Invalidates the view on every move step so overlaid UI follows the camera, then notifies
        /// the control.
        /// </summary>
        public void OnCameraMove() {
            var position = map.CameraPosition;
            if (position.Zoom != lastZoom) {
                lastZoom = position.Zoom;
            }

            RefreshNativeMapView();
            Control.OnCameraPositionChanged();
        }

        public void OnCameraMoveStarted(int reason) { }

        public void OnCameraMoveCanceled() { }
        
        /// <summary>
        /// Requests a redraw of the native control; it is called after taps, drags and camera
        /// moves.
        /// </summary>
        void RefreshNativeMapView() {
            mapView.Invalidate();
        }
        #endregion

        #region Map regions handlers
        /// <summary>
        /// Same Add, Remove, Replace and Reset routing as for markers; Move is ignored.
        /// </summary>
        void MeteoMapViewRenderer_Regions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            switch (e.Action) {
                case NotifyCollectionChangedAction.Add:
                    AddRegions(e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveRegions(e.OldItems);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    RemoveRegions(e.OldItems);
                    AddRegions(e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    RemoveAllRegions();
                    break;
            }
        }

        /// <summary>
        /// Each region becomes a clickable polygon built from its Bounds. Each entry in Holes is
        /// cut out as an inner ring, converted to a Java list for the SDK. The polygon Id goes into
        /// TemporaryID for OnPolygonClick and RemoveRegions. Nothing happens before the map exists.
        /// </summary>
        void AddRegions(IList regions) {
            if (map != null) {
                foreach (var item in regions) {
                    var region = item as IMapRegion;

                    var options = new PolygonOptions()
                        .Clickable(true)
                        .InvokeStrokeColor(strokeColor)
                        .InvokeFillColor(fillColor)
                        .InvokeStrokeWidth(strokeWidth);

                    foreach (var location in region.Bounds) {
                        options.Add(location.ToLatLng());
                    }

                    if (region.Holes != null) {
                        foreach (var hole in region.Holes) {
                            var holeList = new Java.Util.ArrayList(hole.Select(x => x.ToLatLng()).ToList());
                            options.AddHole(holeList);
                        }
                    }

                    var polygon = map.AddPolygon(options);
                    storedPolygons.Add(polygon);
                    region.TemporaryID = polygon.Id;
                }
            }
        }

        /// <summary>
        /// Finds each region's polygon through TemporaryID, then removes it from the map and from
        /// storedPolygons.
        /// </summary>
        void RemoveRegions(IList regions) {
            if (map != null) {
                foreach (var item in regions) {
                    var region = item as IMapRegion;
                    var polygon = storedPolygons.FirstOrDefault(x => x.Id == region.TemporaryID);
                    polygon.Remove();
                    storedPolygons.Remove(polygon);
                }
            }
        }

        void RemoveAllRegions() {
            storedPolygons.ForEach(r => {
                r.Remove();
            });
            storedPolygons.Clear();
        }
        #endregion

        #region Map marker handlers
        /// <summary>
        /// Replace removes the old items before adding the new ones, so a replaced marker gets a
        /// fresh native object and a new TemporaryID.
        /// </summary>
        void MeteoMapViewRenderer_Markers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            switch (e.Action) {
                case NotifyCollectionChangedAction.Add:
                    AddMarkers(e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveMarkers(e.OldItems);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    RemoveMarkers(e.OldItems);
                    AddMarkers(e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    RemoveAllMarkers();
                    break;
            }
        }

        /// <summary>
        /// With clustering, a ClusterItem is given to the ClusterManager and the model keeps the
        /// item's Id. Without it, a native marker with title, snippet and drag permission is
        /// placed. Either way the renderer subscribes to the model's PropertyChanged, which
        /// RemoveMarkers and RemoveAllMarkers undo.
        /// </summary>
        void AddMarkers(IList markers) {
            if (map != null) {
                foreach (var item in markers) {
                    var marker = item as IMapMarker;
                    if (AllowClustering) {
                        var clusterItem = new ClusterItem((double)marker.Location.Latitude, (double)marker.Location.Longitude, marker.Name);
                        clusterManager?.AddItem(clusterItem);
                        storedClusterItems.Add(clusterItem);
                        marker.TemporaryID = clusterItem.Id;
                    }
                    else {
                        var options = new MarkerOptions()
                            .SetPosition(marker.Location.ToLatLng())
                            .SetTitle(marker.Title)
                            .SetSnippet(marker.Snippet)
                            .Draggable(marker.AllowDrag);
                        // Use the map overlay?
                        if (!(Element?.UseCustomMarkerOverlay ?? false)) {
                            bmpDescriptorMedium = GenerateMarkerIcon(marker, isSelected: false);
                        }
                        options.SetIcon(bmpDescriptorMedium);

                        var googleMarker = map.AddMarker(options);
                        storedMarkers.Add(googleMarker);
                        marker.TemporaryID = googleMarker.Id;
                    }
                    ((INotifyPropertyChanged)marker).PropertyChanged += markerPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Looks up the model by native Id; the result is false when no model matches.
        /// </summary>
        bool IsCurrentLocationMarker(Marker marker) {
            var mark = Element.Markers.FirstOrDefault(x => x.TemporaryID == marker.Id);
            return mark is CurrentLocationMarker;
        }

        Marker FindMapMarker(string id) {
            return storedMarkers.FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Keeps a non-clustered native marker in sync with its model. A Location change only moves
        /// the marker and returns. Any other property regenerates the icon, drawn as selected when
        /// this is the last tapped marker. Clustered models have no entry in storedMarkers, so they
        /// are ignored.
        /// </summary>
        void markerPropertyChanged(object sender, PropertyChangedEventArgs e) {
            var mapMarker = sender as IMapMarker;
            if (mapMarker != null) {
                var googleMarker = FindMapMarker(mapMarker.TemporaryID);
                if (googleMarker != null) {
                    if (e.PropertyName == nameof(IMapMarker.Location)) {
                        googleMarker.Position = new LatLng(
                            (double) mapMarker.Location.Latitude,
                            (double) mapMarker.Location.Longitude
                        );
                        return;
                    }
                    if (!(Element?.UseCustomMarkerOverlay ?? false)) {
                        var isSelected = lastMarker?.Id == googleMarker.Id;
                        bmpDescriptorMedium = GenerateMarkerIcon(mapMarker, isSelected);
                    }
                    googleMarker.SetIcon(bmpDescriptorMedium);
                }
            }
        }

        /// <summary>
        /// Unsubscribes first, then removes the matching cluster item or native marker, found
        /// through TemporaryID.
        /// </summary>
        void RemoveMarkers(IList markers) {
            if (map != null) {
                foreach (var item in markers) {
                    var marker = item as IMapMarker;
                    ((INotifyPropertyChanged)marker).PropertyChanged -= markerPropertyChanged;
                    if (AllowClustering) {
                        var clusterItem = storedClusterItems.FirstOrDefault(x => x.Id == marker.TemporaryID);
                        clusterManager?.RemoveItem(clusterItem);
                        storedClusterItems.Remove(clusterItem);
                    }
                    else {
                        var googleMarker = storedMarkers.FirstOrDefault(x => x.Id == marker.TemporaryID);
                        googleMarker.Remove();
                        storedMarkers.Remove(googleMarker);
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes from each model still in Element.Markers, then clears whichever store
        /// AllowClustering selects.
        /// </summary>
        void RemoveAllMarkers() {
            if (Element != null) {
                foreach (var item in Element.Markers) {
                    ((INotifyPropertyChanged)item).PropertyChanged -= markerPropertyChanged;
                }
            }
            if (AllowClustering) {
                clusterManager?.ClearItems();
                storedClusterItems?.Clear();
            }
            else {
                storedMarkers.ForEach(m => {
                    m.Remove();
                });
                storedMarkers.Clear();
            }
        }
        #endregion

        /// <summary>
        /// Any change except Reset rebuilds the whole track from every point in the sender
        /// collection, so no per-item bookkeeping is needed; Reset only removes the drawn track.
        /// The rebuild runs only when the sender is an ObservableCollection&lt;TrackPoint&gt;.
        /// </summary>
        void MeteoMapViewRenderer_TrackPoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            switch (e.Action) {
                case NotifyCollectionChangedAction.Reset:
                    ResetTrackPath();
                    break;
                case NotifyCollectionChangedAction.Move:
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                    break;
            }
            if (e.Action != NotifyCollectionChangedAction.Reset) {
                var trackPoints = sender as ObservableCollection<TrackPoint>;
                if (trackPoints != null) {
                    UpdateTrackPath(trackPoints.Select(x => new LatLng((double)x.Location.Latitude, (double)x.Location.Longitude)));
                }
            }
        }

        void ResetTrackPath() {
            if (storedTrackPath != null) {
                storedTrackPath?.Remove();
                storedTrackPath = null;
            }
        }

        /// <summary>
        /// Draws the track as a polyline in the overlay stroke color and width. As in
        /// UpdateDesingPath, the new line is added before ResetTrackPath removes the one in
        /// storedTrackPath, and only then is the field replaced.
        /// </summary>
        void UpdateTrackPath(IEnumerable<LatLng> points) {
            var options = new PolylineOptions().Clickable(true).InvokeColor(strokeColor).InvokeWidth(strokeWidth);
            foreach (var point in points) {
                options.Add(point);
            }
            var path = map.AddPolyline(options);

            ResetTrackPath();
            storedTrackPath = path;
        }
    }
}
