/*
 * Holds the map's data for a Xamarin.Forms map view in four observable collections (regions,
 * markers, design points, track points) and exposes the camera as a two-way bindable property.
 * Interaction callbacks come in through the On* methods and go back out as events; tapping a
 * marker also records it as LastMarker. The auto-adjust methods pick a set of points, build padded
 * bounds from them and write the resulting camera both to CameraView and to a static default
 * shared by all instances. Changing either overlay flag raises RefreshRequested again with the
 * last projection, which is how MeteoMapViewOverlay is told to redraw.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
    public class MeteoMapView : View, IMeteoMapViewControl
    {
        public delegate void CameraEventHandler(object sender, CameraEventArgs e);

        public delegate void EventHandler(object sender, System.EventArgs e);

        public delegate void FieldTapEventHandler(object sender, RegionTapEventArgs e);

        public delegate void LocationTapEventHandler(object sender, LocationTapEventArgs e);

        public delegate void MarkerDragEventHandler(object sender, MarkerDragEventArgs e);

        public delegate void MarkerTapEventHandler(object sender, MarkerTapEventArgs e);

        public delegate void RefreshEventHandler(object sender, ProjectionEventArgs e);

        public const int CameraPadding = 0;
        /// <summary>
        /// Static, so it is shared by every MeteoMapView. Each auto-adjust overwrites it, and the
        /// parameterless constructor starts from it. A new map therefore opens on the last
        /// auto-fitted camera, or on null before any auto-fit has run.
        /// </summary>
        private static CameraView defaultCameraView = null;
        /// <summary>
        /// TwoWay, so camera changes set here also flow back to a bound source.
        /// </summary>
        public static readonly BindableProperty CameraViewProperty = BindableProperty.Create("CameraView", typeof(CameraView), typeof(MeteoMapView), null,
            BindingMode.TwoWay);

        /// <summary>
        /// Changing this flag calls Refresh with the stored projection, so the overlay redraws
        /// without waiting for a new projection.
        /// </summary>
        public static BindableProperty UseCustomMarkerOverlayProperty = BindableProperty.Create("UseCustomMarkerOverlay", typeof(bool),
            typeof(MeteoMapView), false, BindingMode.TwoWay, null, UseCustomMarkerOverlayPropertyChanged);

        public static BindableProperty UseCustomTextOverlayProperty = BindableProperty.Create("UseCustomTextOverlay", typeof(bool),
            typeof(MeteoMapView), false, BindingMode.TwoWay, null, UseCustomTextOverlayPropertyChanged);
        /// <summary>
        /// Stored by Refresh so that the flag-change handlers can re-raise RefreshRequested. It
        /// stays null until the first Refresh.
        /// </summary>
        private IProjection lastProjection;
        /// <summary>
        /// Set only by OnMarkerTap. The overlay compares each marker to it to draw the selected
        /// snippet larger.
        /// </summary>
        private IMapMarker lastMarker;

        public MeteoMapView()
        {
            InitialCameraView = defaultCameraView;
        }

        public MeteoMapView(CameraView CameraView)
        {
            InitialCameraView = CameraView;
        }

        public event LocationTapEventHandler LocationTap;
        public event FieldTapEventHandler FieldTap;
        public event MarkerDragEventHandler MarkerDrag;
        public event MarkerTapEventHandler MarkerTap;
        public event MarkerTapEventHandler ClusterItemTap;
        public event MarkerTapEventHandler ClusterTap;
        public event RefreshEventHandler RefreshRequested;
        public event EventHandler MapReady;
        public event CameraEventHandler CameraMove;
        public event CameraEventHandler CameraIdle;

        public bool AllowClustering { get; set; }

        public IMapMarker LastMarker
        {
            get
            {
                return lastMarker;
            }
        }

        public IList<IMapRegion> Regions
        {
            get
            {
                return regions;
            }
        }

        public IList<IMapMarker> Markers
        {
            get
            {
                return markers;
            }
        }

        /// <summary>
        /// Returns the first marker whose TemporaryID matches, so with duplicate IDs the earliest
        /// one wins. Returns null when nothing matches.
        /// </summary>
        public IMapMarker FindMarker(string id)
        {
            return Markers.FirstOrDefault(x => x.TemporaryID == id);
        }

        public IList<DesignPoint> DesignPoints
        {
            get
            {
                return designPoints;
            }

            // Refills the existing collection instead of replacing it, so anyone holding the
            // collection or its CollectionChanged subscription keeps seeing the current items. The
            // value must be non-null; it is enumerated after the Clear.
            set
            {
                designPoints.Clear();

                foreach (var i in value)
                    designPoints.Add(i);
            }
        }

        public IList<TrackPoint> TrackPoints
        {
            get
            {
                return trackPoints;
            }

            set
            {
                trackPoints.Clear();

                foreach (var i in value)
                    trackPoints.Add(i);
            }
        }

        public CameraView CameraView
        {
            get { return (CameraView)GetValue(CameraViewProperty); }
            set { SetValue(CameraViewProperty, value); }
        }

        public bool UseCustomMarkerOverlay
        {
            get { return (bool)GetValue(UseCustomMarkerOverlayProperty); }
            set { SetValue(UseCustomMarkerOverlayProperty, value); }
        }

        public bool UseCustomTextOverlay
        {
            get { return (bool)GetValue(UseCustomTextOverlayProperty); }
            set { SetValue(UseCustomTextOverlayProperty, value); }
        }

        /// <summary>
        /// Fixed at construction, either from the constructor argument or from the shared static
        /// default at that moment.
        /// </summary>
        public CameraView InitialCameraView { get; private set; }

        private ObservableCollection<IMapRegion> regions = new ObservableCollection<IMapRegion>();
        private ObservableCollection<IMapMarker> markers = new ObservableCollection<IMapMarker>();
        private ObservableCollection<DesignPoint> designPoints = new ObservableCollection<DesignPoint>();
        private ObservableCollection<TrackPoint> trackPoints = new ObservableCollection<TrackPoint>();

        public void AutoAdjustCamera<TMarker>(bool animate = false)
        {
            // Keeps only the markers whose runtime type is TMarker, then fits the camera to their
            // locations.
            var bounds = LocationBounds.FromPoints(markers.Where(x => x is TMarker).ToArray().Select(m => m.Location));

            AutoAdjustCameraInternal(bounds);
        }

        /// <summary>
        /// Fits the camera to the first non-empty source in this order: track points, then markers,
        /// then regions, then design points. If all four are empty, it falls back to a stored
        /// camera.
        /// </summary>
        public void AutoAdjustCamera(bool animate = false)
        {
            // Fallback chain: this instance's initial camera, then the shared default, then a
            // camera built from LocationBounds.Default().
            var defaultCamera = InitialCameraView ?? defaultCameraView ?? CameraView.FromLocationBounds(LocationBounds.Default());
            LocationBounds bounds;

            if (trackPoints.Any())
            {
                bounds = LocationBounds.FromPoints(trackPoints.Select(m => m.Location));
                // Track bounds are extended here and again by the 1.2 padding inside
                // AutoAdjustCameraInternal, so tracks get padded twice.
                bounds = bounds.Extend(1.2m);

                AutoAdjustCameraInternal(bounds);

                return;
            }
            else if (markers.Any())
            {
                AutoAdjustCameraForDevices();

                return;
            }
            else if (regions.Any())
            {
                AutoAdjustCameraForFields();

                return;
            }
            else if (designPoints.Any())
            {
               bounds = LocationBounds.FromPoints(designPoints.Select(m => m.Location));

                AutoAdjustCameraInternal(bounds);

                return;
            }

            AutoAdjustCameraInternal(defaultCamera);
        }

        public void AutoAdjustCameraForDevices()
        {
            if (markers.Any())
            {
                var bounds = LocationBounds.FromPoints(markers.Select(m => m.Location));

                AutoAdjustCameraInternal(bounds);
            }
        }

        /// <summary>
        /// Builds one box over every boundary point of every region. For example, points (45.1,
        /// 19.8) and (45.3, 20.1) give sw (45.1, 19.8) and ne (45.3, 20.1).
        /// </summary>
        public void AutoAdjustCameraForFields()
        {
            if (regions.Any())
            {
                var sw = new Location
                {
                    Latitude = regions.SelectMany(x => x.Bounds).Min(x => x.Latitude),
                    Longitude = regions.SelectMany(x => x.Bounds).Min(x => x.Longitude),
                };

                var ne = new Location
                {
                    Latitude = regions.SelectMany(x => x.Bounds).Max(x => x.Latitude),
                    Longitude = regions.SelectMany(x => x.Bounds).Max(x => x.Longitude),
                };

                var bounds = new LocationBounds(sw, ne);

                AutoAdjustCameraInternal(bounds);
            }
        }

        private void AutoAdjustCameraInternal(LocationBounds bounds)
        {
            // Every bounds-based fit is extended by 1.2 before it is turned into a camera.
            var padding = 1.2m;

            bounds = bounds.Extend(padding);

            var camera = CameraView.FromLocationBounds(bounds);

            AutoAdjustCameraInternal(camera);
        }

        private void AutoAdjustCameraInternal(CameraView camera)
        {
            // Also updates the shared static, so maps constructed later start from this camera.
            defaultCameraView = camera;
            CameraView = camera;
        }

        /// <summary>
        /// Keeps the current zoom when a camera exists. Otherwise it builds a camera from a 0.01 ×
        /// 0.01 box around the location.
        /// </summary>
        public void MoveCamera(Location location)
        {
            if (CameraView != null)
                CameraView = new CameraView(location, CameraView.Zoom);
            else
                CameraView = CameraView.FromLocationBounds(new LocationBounds(location, 0.01m, 0.01m));
        }

        public void MoveCamera(CameraView cameraView)
        {
            CameraView = cameraView;
        }

        public void OnCoordinateTap(Location location)
        {
            LocationTap?.Invoke(this, new LocationTapEventArgs(location));
        }

        public void OnRegionTap(IMapRegion region)
        {
            FieldTap?.Invoke(this, new RegionTapEventArgs(region));
        }

        public void OnMarkerDrag(IMapMarker marker)
        {
            MarkerDrag?.Invoke(this, new MarkerDragEventArgs(marker));
        }

        public void OnMarkerTap(IMapMarker marker)
        {
            // Stored before the event is raised, so handlers reading LastMarker already see the
            // tapped marker.
            lastMarker = marker;

            MarkerTap?.Invoke(this, new MarkerTapEventArgs(marker));
        }

        public void OnClusterItemTap(IMapMarker marker)
        {
            ClusterItemTap?.Invoke(this, new MarkerTapEventArgs(marker));
        }

        /// <summary>
        /// The whole cluster goes out as an array in one event args object.
        /// </summary>
        public void OnClusterTap(IMapMarker[] markers)
        {
            ClusterTap?.Invoke(this, new MarkerTapEventArgs(markers));
        }

        public void OnMapReady()
        {
            MapReady?.Invoke(this, System.EventArgs.Empty);
        }

        public void OnCameraMove(CameraView cameraView)
        {
            CameraMove?.Invoke(this, new CameraEventArgs(cameraView));
        }
        public void OnCameraIdle(CameraView cameraView)
        {
            CameraIdle?.Invoke(this, new CameraEventArgs(cameraView));
        }
        /// <summary>
        /// Both flag handlers do the same thing: redraw using the last projection, and do nothing
        /// if the bindable is not a MeteoMapView.
        /// </summary>
        private static void UseCustomMarkerOverlayPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var mapView = bindable as MeteoMapView;

            if (mapView != null)
            {
                mapView.Refresh(mapView.lastProjection);
            }
        }

        private static void UseCustomTextOverlayPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var mapView = bindable as MeteoMapView;

            if (mapView != null)
            {
                mapView.Refresh(mapView.lastProjection);
            }
        }

        public void Refresh(IProjection projection)
        {
            // Stored before raising the event, so later flag changes can replay this projection.
            lastProjection = projection;
            RefreshRequested?.Invoke(this, new ProjectionEventArgs(projection));
        }


        public void ClearMarkers<TMarker>()
        {
            // ToArray takes a snapshot first, because removing from an ObservableCollection while
            // enumerating it throws InvalidOperationException.
            foreach (var item in markers.Where(x => x is TMarker).ToArray())
            {
                markers.Remove(item);
            }
        }
    }
}
