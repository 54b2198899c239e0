/*
 * A cross-platform map control that holds regions, markers, design points and track points,
 * exposes the camera as a two-way bindable property, and raises each of its events from a matching
 * public On* method. Camera fitting gathers locations from these collections, pads their bounds by
 * 1.2 and assigns CameraView. Every fitted camera is also kept in a static default, which later
 * instances built with the parameterless constructor use as their initial camera. Refresh
 * remembers the last projection, so toggling either overlay property raises RefreshRequested again
 * with it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
	public class MeteoMapView : View, IMeteoMapViewControl
	{
		public const int CameraPadding = 0;

		public event LocationTapEventHandler LocationTap;
		public event FieldTapEventHandler FieldTap;
		public event MarkerDragEventHandler MarkerDrag;
		public event MarkerDragEventHandler MarkerDragBegin;
		public event MarkerDragEventHandler MarkerDragEnd;
		public event MarkerTapEventHandler MarkerTap;
		public event MarkerTapEventHandler ClusterItemTap;
		public event MarkerTapEventHandler ClusterTap;
		public event RefreshEventHandler RefreshRequested;
		public event EventHandler MapReady;
		public event CameraEventHandler CameraMove;
		public event CameraEventHandler CameraIdle;

		public bool AllowClustering { set; get; }

		readonly ObservableCollection<IMapRegion> regions = new ObservableCollection<IMapRegion>();
		readonly ObservableCollection<IMapMarker> markers = new ObservableCollection<IMapMarker>();
		readonly DoableCollection<DesignPoint> designPoints = new DoableCollection<DesignPoint>();
		readonly ObservableCollection<TrackPoint> trackPoints = new ObservableCollection<TrackPoint>();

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

		IMapMarker lastMarker;
		/// <summary>
		/// Only OnMarkerTap sets this; cluster and cluster-item taps leave it unchanged.
		/// </summary>
		public IMapMarker LastMarker => lastMarker;

		/// <summary>
		/// Two-way by default, so a bound source receives the cameras set by auto-adjust and
		/// MoveCamera.
		/// </summary>
		public static readonly BindableProperty CameraViewProperty = BindableProperty.Create(nameof(CameraView), typeof(CameraView), typeof(MeteoMapView), defaultBindingMode: BindingMode.TwoWay);

		public IList<IMapRegion> Regions => regions;

		/// <summary>
		/// A linear scan that returns the first match, or null when no region has that id.
		/// </summary>
		public IMapRegion FindRegion(string temporaryId) => Regions.FirstOrDefault(x => x.TemporaryID == temporaryId);

		public IList<IMapMarker> Markers => markers;

		public IMapMarker FindMarker(string temporaryId) => Markers.FirstOrDefault(x => x.TemporaryID == temporaryId);

		public DoableCollection<DesignPoint> DesignPoints
		{
			get => designPoints;
			// Keeps the same collection instance so existing subscribers stay attached; a null
			// value is treated as empty.
			set => designPoints.Recycle(value ?? Enumerable.Empty<DesignPoint>());
		}

		public IList<TrackPoint> TrackPoints
		{
			get => trackPoints;
			set
			{
				// Clears and then adds items one at a time, so observers get a reset followed by
				// one add per point; a null value throws when foreach enumerates it.
				trackPoints.Clear();
				foreach (var m in value)
				{
					trackPoints.Add(m);
				}
			}
		}

		/// <summary>
		/// Wraps forward: index 4 with count 5 gives 0. A count of 0 throws DivideByZeroException.
		/// </summary>
		public static int GetMarkerIndexNext(int index, int count) => (index + 1) % count;

		/// <summary>
		/// Wraps backward: index 0 with count 5 gives 4, and index 3 gives 2.
		/// </summary>
		public static int GetMarkerIndexPrevious(int index, int count) => ((index is 0 ? count : index) - 1);

		public static BindableProperty UseCustomMarkerOverlayProperty = BindableProperty.Create(nameof(UseCustomMarkerOverlay), typeof(bool), typeof(MeteoMapView), defaultValue: false, defaultBindingMode: BindingMode.TwoWay, propertyChanged: UseCustomMarkerOverlayPropertyChanged);

		public static BindableProperty UseCustomTextOverlayProperty = BindableProperty.Create(nameof(UseCustomTextOverlay), typeof(bool), typeof(MeteoMapView), defaultValue: false, defaultBindingMode: BindingMode.TwoWay, propertyChanged: UseCustomTextOverlayPropertyChanged);

		/// <summary>
		/// Shared by all instances and overwritten on every auto-adjust.
		/// </summary>
		static CameraView defaultCameraView = null;
		public static readonly BindableProperty InitialCameraViewProperty = BindableProperty.Create(nameof(InitialCameraView), typeof(CameraView), typeof(MeteoMapView), defaultBindingMode: BindingMode.TwoWay);

		public CameraView InitialCameraView
		{
			get { return (CameraView)GetValue(InitialCameraViewProperty); }
			set { SetValue(InitialCameraViewProperty, value); }
		}

		DalveTra.MeteoStation.Mobile.Models.IProjection lastProjection;

		public MeteoMapView()
		{
			InitialCameraView = defaultCameraView;
		}

		public MeteoMapView(CameraView CameraView)
		{
			InitialCameraView = CameraView;
		}

		/// <summary>
		/// Matching uses "is", so subclasses of TMarker count. The Type[] overload below compares
		/// exact runtime types only.
		/// </summary>
		public void AutoAdjustCamera<TMarker>(bool animate = false)
		{
			var bounds = LocationBounds.FromPointsOrDefault(markers.Where(x => x is TMarker).ToArray().Select(m => m.Location));
			AutoAdjustCameraInternal(bounds);
		}

		public void AutoAdjustCamera(bool animate, params Type[] types)
		{
			var bounds = LocationBounds.FromPointsOrDefault(markers.Where(x => types.Any(t => (x.GetType() == t))).ToArray().Select(m => m.Location));
			AutoAdjustCameraInternal(bounds);
		}

		public void AutoAdjustCamera(bool animate = false)
		{
			// Only the last branch uses this fallback chain.
			var camera = InitialCameraView ?? defaultCameraView ?? CameraView.FromLocationBounds(LocationBounds.Default());

			// Branches are checked in a fixed priority: track, markers, regions, design points,
			// then the default camera. Track bounds are extended here and then extended again
			// inside AutoAdjustCameraInternal.
			if (trackPoints.Any()) //Track
			{
				var padding = 1.2m;
				var bounds = LocationBounds.FromPointsOrDefault(trackPoints.Select(m => m.Location)).Extend(padding, false);
				AutoAdjustCameraInternal(bounds);
			}
			else if (markers.Any()) //Devices
			{
				AutoAdjustCameraForMarkers();
			}
			else if (regions.Any()) //Fields
			{
				AutoAdjustCameraForFields();
			}
			else if (designPoints.Any())
			{
				var bounds = LocationBounds.FromPointsOrDefault(designPoints.Select(m => m.Location));
				AutoAdjustCameraInternal(bounds);
			}
			else //Default
			{
				AutoAdjustCameraInternal(camera);
			}
		}

		/// <summary>
		/// Fits the camera to what the map shows: design points, fields and markers (but those of
		/// type <paramref name="ignoredMarkers"/>), with the track when
		/// <paramref name="adjustTrackAndCurrentLocation"/> (the current location marker counts only
		/// then). With nothing to fit, the usual camera is taken.
		/// </summary>
		public void AutoAdjustCamera(bool adjustTrackAndCurrentLocation, Type ignoredMarkers = null)
		{
			// A call with a single bool binds to the (bool animate) overload instead of this one,
			// so reaching it needs a second argument or the named argument
			// adjustTrackAndCurrentLocation.
			var points = new List<Location>();
			if (adjustTrackAndCurrentLocation)
			{
				points.AddRange(trackPoints.Select(x => x.Location));
			}
			points.AddRange(markers
				.Where(x => (ignoredMarkers == null || x.GetType() != ignoredMarkers)
					&& (adjustTrackAndCurrentLocation || x is not CurrentLocationMarker))
				.Select(x => x.Location));
			points.AddRange(regions.SelectMany(x => x.Bounds));
			points.AddRange(designPoints.Select(x => x.Location));
			// Markers or track points without a location would otherwise feed null into the
			// bounds.
			points.RemoveAll(x => x == null);

			if (points.Any())
			{
				AutoAdjustCameraInternal(LocationBounds.FromPointsOrDefault(points));
			}
			else
			{
				// The parameterless overload still fits the track or all markers if any exist, for
				// example when only the current-location marker or ignored types were present.
				AutoAdjustCamera();
			}
		}

		public void AutoAdjustCameraForMarkers()
		{
			if (markers.Any())
			{
				var bounds = LocationBounds.FromPointsOrDefault(markers.Select(m => m.Location));
				AutoAdjustCameraInternal(bounds);
			}
		}

		public void AutoAdjustCameraForFields()
		{
			if (regions.Any())
			{
				// Corners come from every vertex of every region: vertices (10, 20) and (12, 18)
				// give south-west (10, 18) and north-east (12, 20).
				var sw = new Location();
				sw.Latitude = regions.SelectMany(x => x.Bounds).Min(x => x.Latitude);
				sw.Longitude = regions.SelectMany(x => x.Bounds).Min(x => x.Longitude);
				var ne = new Location
				{
					Latitude = regions.SelectMany(x => x.Bounds).Max(x => x.Latitude),
					Longitude = regions.SelectMany(x => x.Bounds).Max(x => x.Longitude)
				};
				var locationBounds = new LocationBounds(sw, ne);
				AutoAdjustCameraInternal(locationBounds);
			}
		}

		void AutoAdjustCameraInternal(LocationBounds bounds)
		{
			var padding = 1.2m;
			// Every bounds-based fit goes through this same 1.2 extension before it becomes a
			// camera.
			bounds = bounds.Extend(padding, false);
			var camera = CameraView.FromLocationBounds(bounds);

			AutoAdjustCameraInternal(camera);
		}

		void AutoAdjustCameraInternal(CameraView camera)
		{
			// Storing the camera here makes it the default for the plain AutoAdjustCamera branch
			// and for new instances.
			defaultCameraView = camera;
			CameraView = camera;
		}

		public void MoveCamera(Location location)
		{
			if (CameraView is not null)
			{
				// Keeps the current zoom and moves only the center.
				CameraView = new CameraView(location, CameraView.Zoom);
			}
			else
			{
				// With no camera yet, the view is fitted to a 0.01 by 0.01 box around the
				// location.
				CameraView = CameraView.FromLocationBounds(new LocationBounds(location, 0.01m, 0.01m));
			}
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

		public void OnMarkerDragBegin(IMapMarker marker)
		{
			MarkerDragBegin?.Invoke(this, new MarkerDragEventArgs(marker));
		}

		public void OnMarkerDragEnd(IMapMarker marker)
		{
			MarkerDragEnd?.Invoke(this, new MarkerDragEventArgs(marker));
		}

		public void OnMarkerTap(IMapMarker marker)
		{
			lastMarker = marker;
			MarkerTap?.Invoke(this, new MarkerTapEventArgs(marker));
		}

		public void OnClusterItemTap(IMapMarker marker)
		{
			ClusterItemTap?.Invoke(this, new MarkerTapEventArgs(marker));
		}

		public void OnClusterTap(IMapMarker[] markers)
		{
			// All markers of the cluster go into a single event argument.
			ClusterTap?.Invoke(this, new MarkerTapEventArgs(markers));
		}

		public void OnMapReady() => MapReady?.Invoke(this, EventArgs.Empty);

		public void OnCameraMove(CameraView cameraView) => CameraMove?.Invoke(this, new CameraEventArgs(cameraView));

		public void OnCameraIdle(CameraView cameraView) => CameraIdle?.Invoke(this, new CameraEventArgs(cameraView));

		static void UseCustomMarkerOverlayPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var view = bindable as MeteoMapView;
			if (view is not null)
			{
				// lastProjection is null until Refresh has been called once, so an early toggle
				// passes null to subscribers.
				view.Refresh(view.lastProjection);
			}
		}

		static void UseCustomTextOverlayPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var view = bindable as MeteoMapView;
			if (view is not null)
			{
				view.Refresh(view.lastProjection);
			}
		}

		public void Refresh(DalveTra.MeteoStation.Mobile.Models.IProjection projection)
		{
			// Saved first so later overlay toggles can repeat the same projection.
			lastProjection = projection;
			RefreshRequested?.Invoke(this, new ProjectionEventArgs(projection));
		}

		public void ClearMarkers<TMarker>()
		{
			// ToArray takes a snapshot first, because removing items while enumerating the
			// ObservableCollection would throw InvalidOperationException.
			foreach (var m in markers.Where(x => x is TMarker).ToArray())
			{
				markers.Remove(m);
			}
		}

		#region Handler

		protected override void OnHandlerChanging(HandlerChangingEventArgs args)
		{
			base.OnHandlerChanging(args);
		}

		protected override void OnHandlerChanged()
		{
			base.OnHandlerChanged();
		}

		#endregion

		public delegate void LocationTapEventHandler(object sender, LocationTapEventArgs e);
		public delegate void FieldTapEventHandler(object sender, RegionTapEventArgs e);
		public delegate void MarkerDragEventHandler(object sender, MarkerDragEventArgs e);
		public delegate void MarkerTapEventHandler(object sender, MarkerTapEventArgs e);
		public delegate void RefreshEventHandler(object sender, ProjectionEventArgs e);
		/// <summary>
		/// Inside this class the name EventHandler resolves to this nested delegate rather than
		/// System.EventHandler, and MapReady uses it.
		/// </summary>
		public delegate void EventHandler(object sender, EventArgs e);
		public delegate void CameraEventHandler(object sender, CameraEventArgs e);
	}
}
