/*
 * Hosts a Google map inside an Android view group and does the native map work for the handler
 * that drives it through INativeMapView. Initialize must come first: it builds the map control,
 * restores any saved state and asks for the map asynchronously. OnMapReady then stores the map,
 * wires the listeners and raises MapReady, so the handler can send markers, regions and the
 * camera. Map callbacks become events (clicks, drags, camera moves), and several of them also
 * raise RefreshRequested. Native markers, polygons and polylines are kept in lists and matched to
 * element items through the TemporaryID each item is given when it is added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using DalveTra.MeteoStation.Mobile.Droid;
using DalveTra.MeteoStation.Mobile.Droid.Extensions;
using DalveTra.MeteoStation.Mobile.Droid.Models;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Mobile.Models;


namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
	/// <summary>
	/// The Android map view that MeteoMapViewHandler drives through INativeMapView: a view group
	/// holding the Google map (MeteoMapViewControl). The handler keeps the element's side (its
	/// collections, design-point rules, taps and drags); this view does the map's side.
	/// </summary>
	public partial class MeteoMapViewRenderer :
Android.Views.ViewGroup, INativeMapView,
		IOnMapReadyCallback,
		GoogleMap.IOnCameraIdleListener,
		GoogleMap.IOnCameraMoveListener,
		GoogleMap.IOnCameraMoveStartedListener,
		GoogleMap.IOnCameraMoveCanceledListener,
		GoogleMap.IOnMapClickListener,
		GoogleMap.IOnMarkerDragListener,
		GoogleMap.IOnMarkerClickListener,
		GoogleMap.IOnPolygonClickListener
	{
		const int designPointRadius = 100;
		/// <summary>
		/// Overlay colours are read once from OverlayStyle and shared by design polygons, regions
		/// and the track polyline; strokeWidth is used both as the polygon stroke width and as the
		/// polyline width.
		/// </summary>
		static readonly int pathStrokeColor = (int)OverlayStyle.PathStrokeColor;
		static readonly int polygonStrokeColor = (int)OverlayStyle.PolygonStrokeColor;
		static readonly int fillColor = (int)OverlayStyle.PolygonFillColor;
		readonly int strokeWidth = OverlayStyle.Border;

		float lastZoom = 0;
		/// <summary>
		/// The child view that holds the Google map; it is created in Initialize, so it is null
		/// until then.
		/// </summary>
		MeteoMapViewControl mapView;
		/// <summary>
		/// Null until OnMapReady runs and again after ReleaseGoogleMap; methods that add overlays
		/// check it or need it to be set.
		/// </summary>
		GoogleMap map;
		MeteoMapView Element;
		MapWindowAdapter mapWindowAdapter;
		/// <summary>
		/// The marker from the most recent OnMarkerClick, of any kind; it decides which marker gets
		/// a selected icon when icons are rebuilt.
		/// </summary>
		Marker lastMarker;
		BitmapDescriptor bmpDescriptorPin;
		/// <summary>
		/// In generated-icon mode, bmpDescriptorMedium and bmpDescriptorPin are overwritten just
		/// before each SetIcon call. In custom-overlay mode they keep the fixed resources loaded in
		/// OnMapReady.
		/// </summary>
		BitmapDescriptor bmpDescriptorLarge;
		BitmapDescriptor bmpDescriptorMedium;

		MarkerIconGeneratorManager markerIconGeneratorManager;

		const int bitmapDescriptorCacheSize = 100;
		/// <summary>
		/// Maps an icon cache key to its BitmapDescriptor, so markers with the same key share one
		/// bitmap; generated entries are held to bitmapDescriptorCacheSize.
		/// </summary>
		Hashtable bitmapDescriptorCache = new Hashtable();

		bool disposedValue;
		public bool AllowClustering { get; set; }

		public event EventHandler RefreshRequested;
		public event EventHandler MapReady;
		public event EventHandler<CameraView> CameraIdle;
		public event EventHandler<CameraView> CameraMove;
		public event EventHandler<Location> MapClick;
		public event EventHandler<object> MarkerClick;
		public event EventHandler<object> MarkerDrag;
		public event EventHandler<object> MarkerDragEnd;
		public event EventHandler<object> MarkerDragStart;
		// Raised by nothing: every map page sets AllowClustering = false and the cluster library
		// (part 001) is not built.
		public event EventHandler<IEnumerable<string>> ClusterClick;
		public event EventHandler<string> ClusterItemClick;
		public event EventHandler<object> PolygonClick;

		/// <summary>
		/// The projection of the map as it is now, for the view's size.
		/// </summary>
		public IProjection Projection => map == null ? null : new Models.Projection(map.Projection, Width, Height, Platform.Setup.DisplayDensity);

		Polyline storedDesignPath;
		Polygon storedDesignPolygon;
		List<Marker> storedDesignPoints = new List<Marker>();
		List<Marker> storedSecondaryDesignPoints = new List<Marker>();
		Location preDragLocation;

		List<Polygon> storedPolygons = new List<Polygon>();
		/// <summary>
		/// Every native marker added through AddMarker, track points included; lookups by element
		/// TemporaryID search this list.
		/// </summary>
		List<Marker> storedMarkers = new List<Marker>();
		Polyline storedTrackPath;
		/// <summary>
		/// Holds the marker ids of track points only, so ClearTrackPoints can take them off the map
		/// without touching other markers.
		/// </summary>
		List<string> storedTrackPoints = new List<string>();

		public MeteoMapViewRenderer(Context context) : base(context)
		{
			((MainActivity)context).SavingState += MainActivity_SavingState;
		}

		/// <summary>
		/// The map control fills this view, as the renderer base laid out its control.
		/// </summary>
		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			// The control is laid out in this view's own coordinates, so it always starts at 0,0;
			// for l=0 and r=1080 its width is 1080.
			mapView?.Layout(0, 0, r - l, b - t);
		}

		private BitmapDescriptor GenerateMarkerIcon(IMapMarker marker, bool isSelected)
		{
			// A CurrentLocationMarker gets bool.ToString appended ("_True" or "_False"), so its
			// selected and unselected icons are cached under separate keys.
			var iconcacheKey = marker.CacheKey;

			if (marker is CurrentLocationMarker)
			{
				iconcacheKey = string.Format("{0}_{1}", iconcacheKey, isSelected);
			}
			
			BitmapDescriptor bmpDescriptor;
			// A cache hit returns the stored descriptor without building a new bitmap.
			if (bitmapDescriptorCache.ContainsKey(iconcacheKey))
			{
				bmpDescriptor = (BitmapDescriptor)bitmapDescriptorCache[iconcacheKey];
			}
			else if (marker is TrackPoint)
			{
				// Track point icons come from the item's own Image rather than from the icon
				// generator.
				bmpDescriptor = MarkerIconGenerator.GetBitmapDescriptor(Context, (marker as TrackPoint)?.Image);
				bitmapDescriptorCache.Add(iconcacheKey, bmpDescriptor);
			}
			else
			{
				// markerIconGeneratorManager exists only when UseCustomMarkerOverlay is off, which
				// is why every caller checks that flag before calling this method.
				bmpDescriptor = BitmapDescriptorFactory.FromBitmap(markerIconGeneratorManager.GetIconGenerator(marker, isSelected).MakeIcon(marker.Snippet));
				// When the cache is full, one entry is removed before the new one is added. A
				// Hashtable has no insertion order, so the first key enumerated is an arbitrary
				// entry, not the oldest.
				if (bitmapDescriptorCacheSize <= bitmapDescriptorCache.Count)
				{
					var evictedKey = string.Empty;
					foreach (var cachedItem in bitmapDescriptorCache.Keys)
					{
						evictedKey = Convert.ToString(cachedItem);
						break;
					}
					bitmapDescriptorCache.Remove(evictedKey);
				}

				bitmapDescriptorCache.Add(iconcacheKey, bmpDescriptor);
			}

			return bmpDescriptor;
		}

		/// <summary>
		/// Stores the native map state under a key of its page. This lets a map on another page
		/// keep its own camera and state when the activity saves.
		/// </summary>
		void MainActivity_SavingState(object sender, MainActivity.StateEventArgs e)
		{
			if (mapView != null)
			{

				// The key depends on the element, so each page's map state sits in its own slot of
				// the activity bundle.
				var key = MeteoMapViewRendererState.GetMapSaveStateKey(Element);

				var bundle = new Android.OS.Bundle(e.State);
				mapView.OnSaveInstanceState(bundle);
				e.State.PutBundle(key, bundle);
			}
		}

		/// <summary>
		/// Runs once the native map exists. Items added to Markers or Regions earlier were ignored
		/// because map was null, so the handler sends them again on MapReady.
		/// </summary>
		public async void OnMapReady(GoogleMap googleMap)
		{

			map = googleMap;
			// The hybrid type is set on every map as soon as it exists, before any overlay is
			// added.
			map.MapType = GoogleMap.MapTypeHybrid;

			// With a custom marker overlay, fixed drawables are used and no icon generator is
			// created; without one, icons are generated per marker by GenerateMarkerIcon.
			if (Element?.UseCustomMarkerOverlay == true)
			{
				bmpDescriptorPin = BitmapDescriptorFactory.FromResource(Resource.Drawable.marker_pin);
				bmpDescriptorMedium = BitmapDescriptorFactory.FromResource(Resource.Drawable.marker_large);
			}
			else
			{
				markerIconGeneratorManager = MarkerIconGeneratorManager.Create(Context);
			}

			mapWindowAdapter = new MapWindowAdapter(Context);
			googleMap.SetInfoWindowAdapter(mapWindowAdapter);

			// Listeners are attached before MapReady is raised, so overlays and camera moves made
			// by MapReady handlers already report back.
			SetupMarkerClustering();
			
			// The handler sends what its collections already hold, then tells the element.
			MapReady?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Sets the map listeners. No cluster manager is made: no map page allows clustering.
		/// </summary>
		private void SetupMarkerClustering()
		{
			if (map == null)
			{
				return;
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

		public void Initialize(IMeteoMapViewControl view)
		{
			// The cast requires the control passed in to be a MeteoMapView; any other type throws.
			Element = (MeteoMapView)view;

			AllowClustering = Element.AllowClustering;

			mapView = new MeteoMapViewControl(Context, Element.InitialCameraView)
			{
				MapControl = view
			};

			// Restores any state saved by MainActivity_SavingState for this page. OnResume
			// is needed for the MapView to draw.
			mapView.OnCreate(MeteoMapViewRendererState.GetBundle(Element));
			mapView.OnResume();

			AddView(mapView);
			// GetMapAsync returns at once and calls OnMapReady later, so map stays null after
			// Initialize returns.
			mapView.GetMapAsync(this);
		}

		public void CleanUp() => Dispose();

		void ReleaseGoogleMap()
		{
			if (mapWindowAdapter != null)
			{
				// Listeners are cleared before the map is disposed, so the map stops calling back
				// into a view that is being torn down.
				mapWindowAdapter?.Dispose();
				mapWindowAdapter = null;
			}

			if (map != null)
			{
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
		/// Unsubscribes from the activity's event first. Otherwise the activity keeps this view
		/// alive after disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// disposedValue makes a second Dispose skip the cleanup, while the base Dispose still
			// runs each time.
			if (!disposedValue)
			{
				if (disposing)
				{
					((MainActivity)Context).SavingState -= MainActivity_SavingState;

					ReleaseGoogleMap();
					mapView?.OnDestroy();
				}
				disposedValue = true;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Primary design points are the polygon corners. Secondary ones are draggable midpoint
		/// handles, where storedSecondaryDesignPoints[i] lies between primary i and the next
		/// primary.
		/// </summary>
		public int GetSecondaryDesignPointCount() => storedSecondaryDesignPoints.Count;

		public void SetSecondaryDesignPoint(int index, Location location)
		{
			// The index must be inside the secondary list, or the indexer throws; only the native
			// marker moves here.
			storedSecondaryDesignPoints[index].Position = location.ToLatLng();
		}

		/// <summary>
		/// Dragging a handle promotes it to a primary point just after its segment's start.
		/// Returns the primary index it lands at.
		/// </summary>
		public int PromoteDesignPoint(object marker)
		{
			// Markers are matched by Id inside the shared handler logic, which rearranges both
			// lists.
			return MeteoMapViewHandler.PromoteDesignPoint((Marker)marker, storedDesignPoints, storedSecondaryDesignPoints, (m, n) => m.Id == n.Id);
		}

		/// <summary>
		/// Builds a square 20 pixels wide centred on the location in screen space and converts its
		/// four corners back to map coordinates, so the square's size in degrees depends on the
		/// current zoom.
		/// </summary>
		LatLng[] ToPolygon(Location location)
		{
			var size = 10;
			var point = map.Projection.ToScreenLocation(location.ToLatLng());
			var point1 = new Android.Graphics.Point(point.X - size, point.Y - size);
			var point2 = new Android.Graphics.Point(point.X - size, point.Y + size);
			var point3 = new Android.Graphics.Point(point.X + size, point.Y + size);
			var point4 = new Android.Graphics.Point(point.X + size, point.Y - size);

			return new[]
			{
				map.Projection.FromScreenLocation(point1),
				map.Projection.FromScreenLocation(point2),
				map.Projection.FromScreenLocation(point3),
				map.Projection.FromScreenLocation(point4)
			};
		}
	
		public void AddDesignPoint(DesignPoint item, int? index = null)
		{
			// Design point markers are always draggable, centred on their location and drawn half
			// transparent.
			var options = new MarkerOptions().SetPosition(item.Location.ToLatLng())
											 .Draggable(true);

			if (!(Element?.UseCustomMarkerOverlay == true))
			{
				bmpDescriptorMedium = GenerateMarkerIcon(item, false);
			}

			options.Anchor(0.5f, 0.5f)
				   .SetIcon(bmpDescriptorMedium)
				   .SetAlpha(0.5f);

			var marker = map.AddMarker(options);

			// With no index given, the position is the current count of primary points.
			index = index ?? storedDesignPoints.Count;
			if (item.IsPrimary)
			{
				storedDesignPoints.Insert(index.Value, marker);
			}
			else
			{
				storedSecondaryDesignPoints.Insert(index.Value, marker);
			}
			// TemporaryID ties the element's DesignPoint to this marker; GetDesignPoint and
			// RemoveDesignPoint find it by this id.
			item.TemporaryID = marker.Id;
		}

		public void ResetDesignPath()
		{
			if (storedDesignPath != null)
			{
				storedDesignPath?.Remove();
				storedDesignPath = null;
			}
			if (storedDesignPolygon != null)
			{
				storedDesignPolygon?.Remove();
				storedDesignPolygon = null;
			}
		}

		public void UpdateDesingPath(DesignPoint itemInMutation = null)
		{
			// The polygon is always rebuilt from scratch rather than edited in place.
			ResetDesignPath();

			if(storedDesignPoints.Any())
			{
				var options = new PolygonOptions().Clickable(true)
												  .InvokeFillColor(fillColor)
												  .InvokeStrokeColor(polygonStrokeColor)
												  .InvokeStrokeWidth(strokeWidth);

				// Corners follow the order of storedDesignPoints and use the markers' current
				// positions, so a point being dragged is drawn where it is now.
				foreach(var point in storedDesignPoints)
				{
					options.Add(point.Position);
				}

				storedDesignPolygon = map.AddPolygon(options);
			}
		}

		public int? RemoveDesignPoint(DesignPoint item, bool alsoRemoveSecondary = false)
		{
			var marker = storedDesignPoints?.FirstOrDefault(x => x.Id == item.TemporaryID);
			marker.Remove();

			// The index is read before the removal, because after it the marker is no longer in
			// the list.
			var index = storedDesignPoints.IndexOf(marker);
			if (storedDesignPoints.Remove(marker))
			{
				// The secondary handle at the same index is the one after the removed corner. With
				// corners A, B, C and handles A–B, B–C, C–A, removing B (index 1) also removes
				// handle B–C.
				if (alsoRemoveSecondary && index < storedSecondaryDesignPoints.Count)
				{
					storedSecondaryDesignPoints[index].Remove();
					storedSecondaryDesignPoints.RemoveAt(index);
				}
				return index;
			}

			// An empty int? tells the caller that no primary point was removed.
			return new int?();
		}

		public void RemoveAllDesignPointsPrimary()
		{
			storedDesignPoints.ForEach((p) => p.Remove());
			storedDesignPoints.Clear();
		}

		public void RemoveAllDesignPointsSecondary()
		{
			storedSecondaryDesignPoints.ForEach((p) => p.Remove());
			storedSecondaryDesignPoints.Clear();
		}

		DesignPoint GetDesignPoint(Marker marker)
		{
			// Looks up the element's design point whose TemporaryID equals the native marker's Id.
			return Element.DesignPoints.FirstOrDefault(dp => dp.TemporaryID == marker.Id);
		}

		bool IsDesignPoint(Marker marker)
		{
			// Handles count as design points too, so OnMarkerClick leaves their icons alone.
			return storedDesignPoints.Any(x => x.Id == marker.Id) || storedSecondaryDesignPoints.Any(x => x.Id == marker.Id);
		}

		/// <summary>
		/// The camera can only follow once the map is ready; until then the handler applies it on
		/// MapReady.
		/// </summary>
		public void AnimateCamera(CameraView cameraView)
		{
			if (cameraView != null && map != null)
			{
				// CameraView holds zoom as a decimal; it is cast to float for the Google Maps API.
				// AnimateCamera glides to the target, while MoveCamera jumps there.
				var update = CameraUpdateFactory.NewLatLngZoom(cameraView.Center.ToLatLng(), (float)cameraView.Zoom);
				map.AnimateCamera(update);
			}
		}

		public void MoveCamera(CameraView cameraView)
		{
			if (cameraView != null && map != null)
			{
				map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(cameraView.Center.ToLatLng(), (float)cameraView.Zoom));
			}
		}

		CameraView GetCameraView()
		{
			// Reads the live camera target and zoom, so the map must be ready before this is
			// called.
			return new CameraView(new Location(map.CameraPosition.Target.Latitude, map.CameraPosition.Target.Longitude), (decimal)map.CameraPosition.Zoom);
		}

		public void OnMapClick(LatLng point)
		{
			MapClick?.Invoke(this, new Location(point.Latitude, point.Longitude));
		}

		public void OnPolygonClick(Polygon polygon)
		{
			PolygonClick?.Invoke(this, polygon);
		}

		/// <summary>
		/// The handler keeps the bound marker and design points in step while dragging.
		/// </summary>
		public void OnMarkerDrag(Marker marker)
		{
			MarkerDrag?.Invoke(this, marker);

			RefreshNativeMapView();
		}

		public void OnMarkerDragEnd(Marker marker)
		{
			MarkerDragEnd?.Invoke(this, marker);
		}

		public void OnMarkerDragStart(Marker marker)
		{
			MarkerDragStart?.Invoke(this, marker);
		}

		public void ShowPrimaryDesignPoints() => storedDesignPoints.ForEach((dp) => dp.Visible = true);

		public void HidePrimaryDesignPoints() => storedDesignPoints.ForEach((dp) => dp.Visible = false);

		public void ShowSecondaryDesignPoints() => storedSecondaryDesignPoints.ForEach((dp) => dp.Visible = true);

		public void HideSecondaryDesignPoints() => storedSecondaryDesignPoints.ForEach((dp) => dp.Visible = false);

		public bool OnMarkerClick(Marker marker)
		{
			// Looked up before the event is raised; it supplies the icon source if the clicked
			// marker is a current location marker.
			IMapMarker internalMapMarker = Element.FindMarker(marker.Id);
			MarkerClick?.Invoke(this, marker);

			if (!IsDesignPoint(marker))
			{
				if (IsCurrentLocationMarker(marker))
				{
					// The previously selected marker is given back its unselected icon, but only
					// when a different marker is clicked.
					if (lastMarker != null && lastMarker.Id != marker.Id)
					{
						try
						{
							if (!(Element?.UseCustomMarkerOverlay == true))
							{
								IMapMarker lastInternalMapMarker = Element.FindMarker(lastMarker.Id);
								bmpDescriptorMedium = GenerateMarkerIcon(lastInternalMapMarker, false);
							}
							lastMarker.SetIcon(bmpDescriptorMedium);
						}
						catch
						{

						}
					}

					if (!(Element?.UseCustomMarkerOverlay == true))
					{
						bmpDescriptorPin = GenerateMarkerIcon(internalMapMarker, true);
					}

					// The clicked current location marker gets the selected icon, generated with
					// isSelected true or the fixed pin drawable.
					marker.SetIcon(bmpDescriptorPin);
				}
			}

			// lastMarker is updated for every click, design points included.
			lastMarker = marker;

			marker.BringOnTop();

			RefreshNativeMapView();

			// Returning true consumes the click, so Google Maps skips its default handling (moving
			// the camera to the marker and opening its info window).
			return true;
		}

		public void OnCameraIdle() 
		{
			CameraIdle?.Invoke(this, GetCameraView());
		}

		public void OnCameraMove() 
		{
			CameraPosition position = map.CameraPosition;
			// lastZoom follows the camera's zoom on each move.
			if (position.Zoom != lastZoom)
			{
				lastZoom = position.Zoom;
			}

			// The refresh runs on every camera step, so the overlays drawn against the projection
			// follow the map while it pans or zooms.
			RefreshNativeMapView();
			CameraMove?.Invoke(this, GetCameraView());
		}

		public void OnCameraMoveStarted(int reason) { }
		public void OnCameraMoveCanceled() { }

		/// <summary>
		/// After a redraw the handler refreshes the custom overlays against the projection.
		/// </summary>
		void RefreshNativeMapView()
		{
			// The control is redrawn first; RefreshRequested then lets the handler update its
			// overlays.
			mapView.Invalidate();
			RefreshRequested?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Hides the base Invalidate, so a call made through this type also raises
		/// RefreshRequested; a call through a View reference reaches only the base method.
		/// </summary>
		public new void Invalidate() => RefreshNativeMapView();

		public void AddRegion(IMapRegion region)
		{
			if (map != null)
			{
				var options = new PolygonOptions().Clickable(true)
												  .InvokeStrokeColor(polygonStrokeColor)
												  .InvokeFillColor(fillColor)
												  .InvokeStrokeWidth(strokeWidth);

				// Bounds make the outer ring. Each hole is passed as a Java ArrayList of LatLng,
				// so holes are cut out of the fill.
				foreach (var location in region.Bounds)
				{
					options.Add(location.ToLatLng());
				}

				if (region.Holes != null)
				{
					foreach (var hole in region.Holes)
					{
						options.AddHole(new Java.Util.ArrayList(hole.Select(x => x.ToLatLng()).ToList()));
					}
				}

				var polygon = map.AddPolygon(options);
				storedPolygons.Add(polygon);
				// The polygon's Id is stored on the region so RemoveRegion and GetRegionID can
				// match it later.
				region.TemporaryID = polygon.Id;
			}
		}

		public void RemoveRegion(IMapRegion region)
		{
			if (map != null)
			{
				// The region is found through the TemporaryID it was given in AddRegion.
				var polygon = storedPolygons.FirstOrDefault(x => x.Id == region.TemporaryID);
				polygon.Remove();
				storedPolygons.Remove(polygon);
			}
		}

		public void ClearRegions()
		{
			storedPolygons.ForEach(r => r.Remove());
			storedPolygons.Clear();
		}

		/// <summary>
		/// Before the map is ready nothing is added: the handler sends every marker on MapReady.
		/// </summary>
		public void AddMarker(IMapMarker item)
		{
			if (map != null)
			{
				var options = new MarkerOptions().SetPosition(item.Location.ToLatLng())
												 .SetTitle(item.Title)
												 .SetSnippet(item.Snippet)
												 .Draggable(item.AllowDrag);

				// The anchor is set only for non-default values, so default markers keep the map's
				// standard anchor.
				if (item.Anchor != MarkerAnchor.Default)
				{
					options.Anchor(item.Anchor.GetU(), item.Anchor.GetV());
				}

				if (!(Element?.UseCustomMarkerOverlay == true))
				{
					// A CurrentLocationMarker starts out selected when its IsActive is true; every
					// other marker starts unselected.
					bmpDescriptorMedium = GenerateMarkerIcon(item, (item as CurrentLocationMarker)?.IsActive == true);
				}

				options.SetIcon(bmpDescriptorMedium);

				var marker = map.AddMarker(options);
				storedMarkers.Add(marker);
				item.TemporaryID = marker.Id;

				// Contains keeps a track point id from being listed twice when the same item is
				// added again.
				if (item is TrackPoint && !storedTrackPoints.Contains(item.TemporaryID))
				{
					storedTrackPoints.Add(item.TemporaryID);
				}
			}
		}

		bool IsCurrentLocationMarker(Marker marker)
		{
			// Decides through the element's marker list, whose items carry the native Id as
			// TemporaryID.
			return Element.Markers.FirstOrDefault(x => x.TemporaryID == marker.Id) is CurrentLocationMarker;
		}

		Marker FindMapMarker(string id)
		{
			return storedMarkers.FirstOrDefault(x => x.Id == id);
		}

		/// <summary>
		/// A change to Location moves the native marker; any other property change rebuilds its
		/// icon, keeping the current selection state.
		/// </summary>
		public void MarkerPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var item = sender as IMapMarker;

			if (item != null)
			{
				var marker = FindMapMarker(item.TemporaryID);

				if (marker != null)
				{
					if (e.PropertyName == nameof(IMapMarker.Location))
					{
						// The element's decimal coordinates are cast to double for LatLng.
						marker.Position = new LatLng(
							(double)item.Location.Latitude,
							(double)item.Location.Longitude);
					}
					else
					{
						if (!(Element?.UseCustomMarkerOverlay == true))
						{
							// Rebuilding keeps the selected icon only for the marker that was
							// clicked last.
							var isLastMarker = lastMarker?.Id == marker.Id;
							bmpDescriptorMedium = GenerateMarkerIcon(item, isSelected: isLastMarker);
						}
						marker.SetIcon(bmpDescriptorMedium);
					}
				}
			}
		}

		public void RemoveMarker(IMapMarker item)
		{
			if (map != null)
			{
				RemoveMarker(item.TemporaryID);
			}
		}

		void RemoveMarker(string id)
		{
			// An unknown id gives null; Remove is skipped and removing null from the list changes
			// nothing.
			var marker = storedMarkers.FirstOrDefault(x => x.Id == id);
			marker?.Remove();
			storedMarkers.Remove(marker);
		}

		public void ClearMarkers()
		{
			// Each native marker is taken off the map before the list is emptied.
			storedMarkers.ForEach(m => m.Remove());

			storedMarkers.Clear();
		}

		public void SetTrackPath(IEnumerable<TrackPoint> trackPoints)
		{
			// The whole path is replaced; decimal coordinates are cast to double.
			UpdateTrackPath(trackPoints.Select(x => new LatLng((double)x.Location.Latitude, (double)x.Location.Longitude)));
		}

		public void ClearTrackPoints()
		{
			if (storedTrackPoints?.Any() == true)
			{
				foreach (var point in storedTrackPoints)
				{
					// Each track point is removed by its marker id through the shared marker list.
					RemoveMarker(point);
				}
				storedTrackPoints.Clear();
			}
		}

		public void ClearTrackPath()
		{
			if (storedTrackPath != null)
			{
				storedTrackPath?.Remove();
				storedTrackPath = null;
			}
		}

		public string GetMarkerID(object marker) => (marker as Marker)?.Id;

		public string GetRegionID(object region) => (region as Polygon)?.Id;

		/// <summary>
		/// The cast throws if the object is not a native Marker.
		/// </summary>
		public Location GetLocation(object marker) => ((Marker)marker).Position.ToLocation();

		void UpdateTrackPath(IEnumerable<LatLng> points)
		{
			var path = new PolylineOptions().Clickable(true)
											.InvokeColor(pathStrokeColor)
											.InvokeWidth(strokeWidth);
			foreach (var point in points)
			{
				path.Add(point);
			}

			// The new polyline is added before the old one is removed; ClearTrackPath must run
			// before the assignment below, or it would remove the new path instead. An empty
			// sequence gives a polyline with no points.
			var polyline = map.AddPolyline(path);

			ClearTrackPath();
			storedTrackPath = polyline;
		}
	}
}
