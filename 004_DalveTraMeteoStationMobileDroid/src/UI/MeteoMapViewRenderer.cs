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
using Android.Gms.Maps.Utils.Clustering;
using Android.Gms.Maps.Utils.Clustering.Algorithm;
using Android.OS;
using DalveTra.MeteoStation.Mobile.Droid;
using DalveTra.MeteoStation.Mobile.Droid.Extensions;
using DalveTra.MeteoStation.Mobile.Droid.Models;
using DalveTra.MeteoStation.Mobile.Droid.Platform.Setup;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Web.Models;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
	public partial class MeteoMapViewRenderer :
ViewRenderer<MeteoMapView, MeteoMapViewControl>,
		ClusterManager.IOnClusterClickListener, 
		ClusterManager.IOnClusterItemClickListener, 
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
		/// <summary>
		/// Screen-pixel half size, not metres, of the square drawn around a design point.
		/// </summary>
		const int designPointRadius = 100;
		static readonly int pathStrokeColor = (int)OverlayStyle.PathStrokeColor;
		static readonly int polygonStrokeColor = (int)OverlayStyle.PolygonStrokeColor;
		static readonly int fillColor = (int)OverlayStyle.PolygonFillColor;
		readonly int strokeWidth = (int)OverlayStyle.Border;

		float lastZoom = 0;
		MeteoMapViewControl mapView;
		GoogleMap map;
		ClusterManager clusterManager;
		MapWindowAdapter mapWindowAdapter;
		Marker lastMarker;
		BitmapDescriptor bmpDescriptorPin;
		BitmapDescriptor bmpDescriptorLarge;
		BitmapDescriptor bmpDescriptorMedium;

		MarkerIconGeneratorManager markerIconGeneratorManager;

		/// <summary>
		/// Upper bound for generated icons only; track-point icons are added without this check.
		/// </summary>
		const int bitmapDescriptorCacheSize = 100;
		Hashtable bitmapDescriptorCache = new Hashtable();

		bool disposedValue;
		public bool AllowClustering { get; private set; }

		Polyline storedDesignPath;
		Polygon storedDesignPolygon;
		List<Marker> storedDesignPoints = new List<Marker>();
		List<Marker> storedSecondaryDesignPoints = new List<Marker>();
		Location preDragLocation;

		List<Polygon> storedPolygons = new List<Polygon>();
		List<ClusterItem> storedClusterItems = new List<ClusterItem>();
		List<Marker> storedMarkers = new List<Marker>();
		Polyline storedTrackPath;
		List<string> storedTrackPoints = new List<string>();

		public MeteoMapViewRenderer(Context context) : base(context)
		{
			MainActivity.SavingState += MainActivity_SavingState;
		}

		/// <summary>
		/// Returns a cached icon for the marker, building and storing it on a miss.
		/// Current-location markers get a separate entry per selection state, so selected and
		/// unselected icons never overwrite each other. Other markers share one entry per CacheKey
		/// whatever isSelected is.
		/// </summary>
		private BitmapDescriptor GenerateMarkerIcon(IMapMarker marker, bool isSelected)
		{
			var iconcacheKey = marker.CacheKey;

			if (marker is CurrentLocationMarker)
			{
				iconcacheKey = string.Format("{0}_{1}", iconcacheKey, isSelected);
			}
			
			BitmapDescriptor bmpDescriptor;
			if (bitmapDescriptorCache.ContainsKey(iconcacheKey))
			{
				bmpDescriptor = (BitmapDescriptor)bitmapDescriptorCache[iconcacheKey];
			}
			else if (marker is TrackPoint)
			{
				bmpDescriptor = MarkerIconGenerator.GetBitmapDescriptor(Context, (marker as TrackPoint)?.Image);
				bitmapDescriptorCache.Add(iconcacheKey, bmpDescriptor);
			}
			else
			{
				bmpDescriptor = BitmapDescriptorFactory.FromBitmap(markerIconGeneratorManager.GetIconGenerator(marker, isSelected).MakeIcon(marker.Snippet));
				// At 100 entries one key is dropped before the new one is added. Hashtable
				// enumeration order is unspecified, so the dropped entry is arbitrary, not the
				// oldest.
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
		/// Stores the native map state under a key unique to this renderer. This lets a second map
		/// on screen keep its own camera and state when the activity saves.
		/// </summary>
		void MainActivity_SavingState(object sender, MainActivity.StateEventArgs e)
		{
			if (mapView != null)
			{

				var key = MeteoMapViewRendererState.GetMapSaveStateKey(this);

				// The map view writes into a fresh bundle, which is then nested under the key so
				// it does not mix with other entries in e.State.
				var bundle = new Android.OS.Bundle(e.State);
				mapView.OnSaveInstanceState(bundle);
				e.State.PutBundle(key, bundle);
			}
		}

		/// <summary>
		/// Runs once the native map exists. Items added to Markers or Regions earlier were ignored
		/// because map was null, so they are replayed here as a single Add.
		/// </summary>
		public async void OnMapReady(GoogleMap googleMap)
		{

			map = googleMap;
			map.MapType = GoogleMap.MapTypeHybrid;

			// With a custom overlay the fixed drawable icons are used and no icon generator is
			// created. Every GenerateMarkerIcon call is guarded by the same flag.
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

			// Must run after map is assigned, because it returns early while map is null.
			SetupMarkerClustering();
			

			if (Control != null)
			{
				if (Element.Markers.Any())
				{
					MeteoMapViewRenderer_Markers_CollectionChanged(Element, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, Element.Markers));
				}

				if (Element.Regions.Any())
				{
					MeteoMapViewRenderer_Regions_CollectionChanged(Element, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, Element.Regions));
				}

				Element.OnMapReady();
			}
		}

		/// <summary>
		/// The cluster manager is created only when clustering was enabled for this element. Map
		/// listeners are always set.
		/// </summary>
		private void SetupMarkerClustering()
		{
			if (map == null)
			{
				return;
			}

			if (AllowClustering)
			{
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

		protected override void OnElementChanged(ElementChangedEventArgs<MeteoMapView> e)
		{
			base.OnElementChanged(e);

			var oldMapView = Control;
			
			if (Control == null)
			{
				// Clustering is read once, when the native control is created, and later changes
				// to the element's property are not picked up.
				AllowClustering = e.NewElement.AllowClustering;

				mapView = new MeteoMapViewControl(Context, Element.InitialCameraView)
				{
					MapControl = e.NewElement
				};

				// Restores any state saved by MainActivity_SavingState for this renderer. OnResume
				// is needed for the MapView to draw.
				mapView.OnCreate(MeteoMapViewRendererState.GetBundle(this));
				mapView.OnResume();

				e.NewElement.Markers.CollectionChanged += MeteoMapViewRenderer_Markers_CollectionChanged;
				e.NewElement.Regions.CollectionChanged += MeteoMapViewRenderer_Regions_CollectionChanged;
				e.NewElement.DesignPoints.CollectionChanged += MeteoMapViewRenderer_DesignPoints_CollectionChanged;
				e.NewElement.TrackPoints.CollectionChanged += MeteoMapViewRenderer_TrackPoints_CollectionChanged;
				e.NewElement.PropertyChanging += MeteoMapView_PropertyChanging;
				e.NewElement.PropertyChanged += MeteoMapView_PropertyChanged;

				SetNativeControl(mapView);
				// OnMapReady is called back asynchronously, so map stays null until then.
				Control.GetMapAsync(this);
			}

			// The old element is unsubscribed and its native view disposed, so its collections no
			// longer drive this renderer.
			if (e.OldElement != null)
			{
				ReleaseGoogleMap();
				ReleaseElement(e.OldElement);
				oldMapView.Dispose();
			}
		}

		/// <summary>
		/// Detaches listeners before disposing so no callback reaches this renderer on a released
		/// map.
		/// </summary>
		void ReleaseGoogleMap()
		{
			if (clusterManager != null)
			{
				clusterManager.SetOnClusterClickListener(null);
				clusterManager.SetOnClusterItemClickListener(null);
				clusterManager = null;
			}

			if (mapWindowAdapter != null)
			{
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

		void ReleaseElement(MeteoMapView element)
		{
			if (element != null)
			{
				element.PropertyChanging -= MeteoMapView_PropertyChanging;
				element.PropertyChanged -= MeteoMapView_PropertyChanged;
				element.Markers.CollectionChanged -= MeteoMapViewRenderer_Markers_CollectionChanged;
				element.Regions.CollectionChanged -= MeteoMapViewRenderer_Regions_CollectionChanged;
				element.DesignPoints.CollectionChanged -= MeteoMapViewRenderer_DesignPoints_CollectionChanged;
				element.TrackPoints.CollectionChanged -= MeteoMapViewRenderer_TrackPoints_CollectionChanged;
			}
		}

		/// <summary>
		/// Unsubscribes from the static MainActivity event first. Otherwise the static event keeps
		/// this renderer alive after disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					MainActivity.SavingState -= MainActivity_SavingState;

					ReleaseGoogleMap();
					ReleaseElement(Element);
					Control?.OnDestroy();
				}
				disposedValue = true;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Primary design points are the polygon corners. Secondary ones are draggable midpoint
		/// handles, where storedSecondaryDesignPoints[i] lies between primary i and the next
		/// primary. The outline is redrawn after each change; on Reset it is already removed.
		/// </summary>
		void MeteoMapViewRenderer_DesignPoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// A negative NewStartingIndex means the position is unknown, so the markers
					// are appended.
					int? startingIndex = e.NewStartingIndex >= 0 ? e.NewStartingIndex : null as int?;
					AddDesignPoints(e.NewItems, startingIndex);
					break;
				case NotifyCollectionChangedAction.Remove:
					RemoveDesignPoints(e.OldItems);
					break;
				case NotifyCollectionChangedAction.Replace:
					ReplaceDesignPoints(e.OldItems, e.NewItems);
					break;
				case NotifyCollectionChangedAction.Reset:
					RemoveAllDesignPoints();
					break;
			}

			if (e.Action != NotifyCollectionChangedAction.Reset)
			{
				UpdateDesingPath();
			}
		}

		/// <summary>
		/// Builds a 20×20 pixel square centred on the location, converted back to coordinates. The
		/// result depends on the current zoom and projection.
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
	
		/// <summary>
		/// Pairs old and new items by position, so both lists must be the same length.
		/// </summary>
		void ReplaceDesignPoints(IList oldPoints, IList newPoints)
		{
			for (int i = 0; i < oldPoints.Count; i++)
			{
				ReplaceDesignPoint(oldPoints[i] as DesignPoint, newPoints[i] as DesignPoint);
			}
		}

		/// <summary>
		/// The new point takes the old point's slot. The midpoint handle before it is then moved to
		/// lie between its previous neighbour and the new location.
		/// </summary>
		void ReplaceDesignPoint(DesignPoint oldPoint, DesignPoint newPoint)
		{
			var oldIndex = RemoveDesignPoint(oldPoint, true);
			AddDesignPoint(newPoint, index: oldIndex);

			if (oldIndex.HasValue && newPoint.Observe)
			{
				// Update previous marker
				var previousIndex = MeteoMapView.GetMarkerIndexPrevious(oldIndex.Value, Element.DesignPoints.Count);
				var previousPoint = Element.DesignPoints[previousIndex];
				if (previousIndex < storedSecondaryDesignPoints.Count)
				{
					storedSecondaryDesignPoints[previousIndex].Position = Location.GetMedian(previousPoint.Location, newPoint.Location).ToLatLng();
				}
			}
		}

		/// <summary>
		/// When startingIndex is null, adding 1 keeps it null, so every point is appended.
		/// </summary>
		void AddDesignPoints(IList points, int? startingIndex = null)
		{
			if (mapView != null)
			{
				foreach (var item in points)
				{
					var point = item as DesignPoint;

					AddDesignPoint(point, startingIndex);
					startingIndex = startingIndex + 1;
				}
			}
		}

		/// <summary>
		/// Unobserved points get no marker. With three or more points, a primary point also creates
		/// midpoint handles up to the current point count and re-centres the handle before it.
		/// </summary>
		void AddDesignPoint(DesignPoint item, int? index = null)
		{
			if (!item.Observe)
			{
				return;
			}

			AddDesignPointMarker(item, index);

			// Two or fewer points form no polygon edges worth splitting, so no handles are made.
			var addStandalone = !item.IsPrimary || Element.DesignPoints.Count <= 2;
			if (!addStandalone)
			{
				// Add secondary markers
				var fromIndex = storedSecondaryDesignPoints.Count > 0 ? Element.DesignPoints.IndexOf(item) : storedSecondaryDesignPoints.Count;
				// Counts the handles still missing. For example, with 3 points and 0 handles, 3
				// handles are created starting at index 0.
				var offsetCount = Element.DesignPoints.Count - storedSecondaryDesignPoints.Count;
				var toIndex = fromIndex + offsetCount;

				// Update previous marker
				if (Element.DesignPoints.Count > 3)
				{
					// The handle before index 0 wraps around to the last point, closing the ring.
					var previousIndex = (fromIndex == 0 ? Element.DesignPoints.Count : fromIndex) - 1;
					var previousPoint = Element.DesignPoints[previousIndex];
					var previousLocation = Location.GetMedian(item.Location, previousPoint.Location).ToLatLng();
					if (previousIndex < storedSecondaryDesignPoints.Count)
					{
						storedSecondaryDesignPoints[previousIndex].Position = previousLocation;
					}
				}

				for (int i = fromIndex; i < toIndex; i++)
				{
					AddSecondaryDesignPointFor(i);
				}
			}
		}

		/// <summary>
		/// Design markers are centred, half-transparent and draggable. The marker id is written
		/// back to the point as TemporaryID, which is how drag and remove events find the point
		/// again.
		/// </summary>
		void AddDesignPointMarker(DesignPoint item, int? index = null)
		{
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

			index = index ?? storedDesignPoints.Count;
			if (item.IsPrimary)
			{
				storedDesignPoints.Insert(index.Value, marker);
			}
			else
			{
				storedSecondaryDesignPoints.Insert(index.Value, marker);
			}
			item.TemporaryID = marker.Id;
		}

		void AddSecondaryDesignPointFor(int designPointIndex)
		{
			var point = Element.DesignPoints[designPointIndex];
			var nextIndex = MeteoMapView.GetMarkerIndexNext(designPointIndex, Element.DesignPoints.Count);
			var nextPoint = Element.DesignPoints[nextIndex];

			var secondaryPoint = new DesignPoint
			{
				Location = Location.GetMedian(point.Location, nextPoint.Location)
			}.MakeSecondary();

			AddDesignPoint(secondaryPoint, index: designPointIndex);
		}

		void ResetDesignPath()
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

		/// <summary>
		/// Redraws the polygon from the current primary marker positions. Secondary handles are not
		/// part of the outline.
		/// </summary>
		void UpdateDesingPath()
		{
			ResetDesignPath();

			if(storedDesignPoints.Any())
			{
				var options = new PolygonOptions().Clickable(true)
												  .InvokeFillColor(fillColor)
												  .InvokeStrokeColor(polygonStrokeColor)
												  .InvokeStrokeWidth(strokeWidth);

				foreach(var point in storedDesignPoints)
				{
					options.Add(point.Position);
				}

				var polygon = map.AddPolygon(options);
				storedDesignPolygon = polygon;
			}
		}

		/// <summary>
		/// The first removed index is used to re-centre the handle before it, between the points
		/// that are now neighbours. With fewer than three points left, all handles are cleared.
		/// </summary>
		void RemoveDesignPoints(IList points)
		{
			if (mapView != null)
			{
				int? index = null;
				foreach (var item in points)
				{
					var point = item as DesignPoint;
					var idx = RemoveDesignPoint(point, true);
					index = index ?? idx;
				}

				// if array empty all markers removed 
				// otherwise update previous standalone marker

				var arrayEmpty = Element.DesignPoints.Count <= 2;
				if (index.HasValue && !arrayEmpty)
				{
					var previousIndex = MeteoMapView.GetMarkerIndexPrevious(index.Value, Element.DesignPoints.Count);
					var previousPoint = Element.DesignPoints[previousIndex];

					var nextIndex = MeteoMapView.GetMarkerIndexNext(previousIndex, Element.DesignPoints.Count);
					var nextPoint = Element.DesignPoints[nextIndex];

					storedSecondaryDesignPoints[previousIndex].Position = Location.GetMedian(previousPoint.Location, nextPoint.Location).ToLatLng();
				}

				if (Element.DesignPoints.Count < 3)
				{
					RemoveAllDesignPointsSecondary();
				}
			}
		}

		/// <summary>
		/// Returns the index the primary marker had, or null if it was not stored. The handle at
		/// that same index, which follows the point, is removed with it.
		/// </summary>
		int? RemoveDesignPoint(DesignPoint item, bool alsoRemoveSecondary = false)
		{
			var marker = storedDesignPoints?.FirstOrDefault(x => x.Id == item.TemporaryID);
			marker.Remove();

			var index = storedDesignPoints.IndexOf(marker);
			if (storedDesignPoints.Remove(marker))
			{
				if (alsoRemoveSecondary && index < storedSecondaryDesignPoints.Count)
				{
					storedSecondaryDesignPoints[index].Remove();
					storedSecondaryDesignPoints.RemoveAt(index);
				}
				return index;
			}

			return new int?();
		}

		void RemoveAllDesignPoints()
		{
			RemoveAllDesignPointsPrimary();
			RemoveAllDesignPointsSecondary();
			ResetDesignPath();
		}

		void RemoveAllDesignPointsPrimary()
		{
			storedDesignPoints.ForEach((p) => p.Remove());
			storedDesignPoints.Clear();
		}

		void RemoveAllDesignPointsSecondary()
		{
			storedSecondaryDesignPoints.ForEach((p) => p.Remove());
			storedSecondaryDesignPoints.Clear();
		}

		DesignPoint GetDesignPoint(Marker marker)
		{
			return Element.DesignPoints.FirstOrDefault(dp => dp.TemporaryID == marker.Id);
		}

		bool IsDesignPoint(Marker marker)
		{
			return storedDesignPoints.Any(x => x.Id == marker.Id) || storedSecondaryDesignPoints.Any(x => x.Id == marker.Id);
		}

		void MeteoMapView_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == MeteoMapView.CameraViewProperty.PropertyName)
			{
				if (map != null)
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						SyncCameraView((sender as DalveTra.MeteoStation.Mobile.UI.Map.MeteoMapView)?.CameraView);
					});
				}
			}
		}

		void SyncCameraView(CameraView cameraView)
		{
			if (cameraView != null)
			{
				var update = CameraUpdateFactory.NewLatLngZoom(cameraView.Center.ToLatLng(), (float)cameraView.Zoom);
				map.AnimateCamera(update);
			}
		}

		void MeteoMapView_PropertyChanging(object sender, Xamarin.Forms.PropertyChangingEventArgs e)
		{
			if (e.PropertyName == MeteoMapView.UseCustomTextOverlayProperty.PropertyName)
			{
				if (mapView != null)
				{
					RefreshNativeMapView();
				}
			}
		}

		public void OnMapClick(LatLng point)
		{
			Element.OnCoordinateTap(new Location(point.Latitude, point.Longitude));
		}

		public void OnPolygonClick(Polygon polygon)
		{
			var region = Element.Regions.FirstOrDefault(x => x.TemporaryID == polygon.Id);
			Element.OnRegionTap(region);
		}

		/// <summary>
		/// Keeps the bound marker location in step while dragging. For design points the pre-drag
		/// location is kept once, and the outline follows the finger.
		/// </summary>
		public void OnMarkerDrag(Marker marker)
		{
			if (!AllowClustering)
			{
				var coords = Element.FindMarker(marker.Id);
				if (coords != null)
				{
					coords.Location.Latitude = (decimal)marker.Position.Latitude;
					coords.Location.Longitude = (decimal)marker.Position.Longitude;
				}

				Element.OnMarkerDrag(coords);
			}

			var dp = GetDesignPoint(marker);
			if (dp != null)
			{
				preDragLocation = preDragLocation ?? dp.Location;
				var update = new DesignPointUpdate
				{
					Point = dp,
					Index = Element.DesignPoints.IndexOf(dp),
					Location = new Location(marker.Position.Latitude, marker.Position.Longitude)
				};
				dp.Location = update.Location;
				UpdateDesingPath();
			}

			RefreshNativeMapView();
		}

		/// <summary>
		/// After dragging a primary point, its two neighbouring handles move to the new midpoints.
		/// A promoted handle, which is still unobserved, gets a full marker and two new handles.
		/// All handles are shown again once the drag ends.
		/// </summary>
		public void OnMarkerDragEnd(Marker marker)
		{
			var dp = GetDesignPoint(marker);
			if (dp != null)
			{
				var selectedDesignIndex = Element.DesignPoints.IndexOf(dp);

				var arrayGreaterThan2 = Element.DesignPoints.Skip(2).Any();
				if (arrayGreaterThan2)
				{
					var previousIndex = MeteoMapView.GetMarkerIndexPrevious(selectedDesignIndex, Element.DesignPoints.Count);
					var previousPoint = Element.DesignPoints[previousIndex];

					var nextIndex = MeteoMapView.GetMarkerIndexNext(selectedDesignIndex, Element.DesignPoints.Count);
					var nextPoint = Element.DesignPoints[nextIndex];

					// then primary is dragged
					if (dp.Observe)
					{
						storedSecondaryDesignPoints[previousIndex].Position = Location.GetMedian(previousPoint.Location, dp.Location).ToLatLng();
						storedSecondaryDesignPoints[selectedDesignIndex].Position = Location.GetMedian(nextPoint.Location, dp.Location).ToLatLng();
					}
					else
					{
						RemoveDesignPoint(dp);
						dp.DoObserve();

						AddDesignPointMarker(dp, selectedDesignIndex);
						AddSecondaryDesignPointFor(previousIndex);
						AddSecondaryDesignPointFor(selectedDesignIndex);
					}

					storedSecondaryDesignPoints.ForEach((dp) => dp.Visible = true);
				}

				// The point goes back to its old location, and a copy with the new location is
				// swapped in through the collection. This way the change reaches Element listeners
				// as a Replace, with the old value intact.
				if (preDragLocation != null)
				{
					if (dp.Observe && !preDragLocation.Equals(dp.Location))
					{
						var pointCopy = new DesignPoint(dp);
						dp.Location = preDragLocation;

						Element.DesignPoints.ReplaceAt(selectedDesignIndex, pointCopy);
					}
					preDragLocation = null;
				}
			}
		}

		/// <summary>
		/// Dragging a handle promotes it to a primary point just after its segment's start. It is
		/// marked DoNotObserve so that the Insert event does not draw a second marker for it.
		/// Handles are hidden while the drag lasts.
		/// </summary>
		public void OnMarkerDragStart(Marker marker)
		{
			OnMarkerDrag(marker);

			if(Element.DesignPoints.Any())
			{
				var dp = GetDesignPoint(marker);
				if (dp == null)
				{
					dp = new DesignPoint
					{
						Location = new Location(marker.Position.Latitude, marker.Position.Longitude),
						TemporaryID = marker.Id
					}.DoNotObserve();

					var index = storedSecondaryDesignPoints.Select(m => m.Id).ToList().IndexOf(marker.Id);
					storedSecondaryDesignPoints.RemoveAt(index);

					// Handle i follows primary i, so the promoted point goes to i + 1, or is
					// appended when it closes the ring.
					var addIndex = index + 1;
					if (addIndex > storedDesignPoints.Count)
					{
						storedDesignPoints.Add(marker);
						Element.DesignPoints.Add(dp);
					}
					else
					{
						storedDesignPoints.Insert(addIndex, marker);
						Element.DesignPoints.Insert(addIndex, dp);
					}
				}

				preDragLocation = preDragLocation ?? dp.Location;
				storedSecondaryDesignPoints.ForEach((dp) => dp.Visible = false);

				UpdateDesingPath();
			}
		}

		/// <summary>
		/// Returning true consumes the tap, so the map does not open its default info window or
		/// recentre the camera. Only current-location markers swap between selected and unselected
		/// icons.
		/// </summary>
		public bool OnMarkerClick(Marker marker)
		{
			IMapMarker ffmapMarker = null;
			if (AllowClustering)
			{
				Element.OnMarkerTap(null);
			}
			else
			{
				ffmapMarker = Element.FindMarker(marker.Id);
				Element.OnMarkerTap(ffmapMarker);
			}

			if (!IsDesignPoint(marker))
			{
				if (IsCurrentLocationMarker(marker))
				{
					if (lastMarker != null && lastMarker.Id != marker.Id)
					{
						try
						{
							// An icon error for the previously selected marker is swallowed so the
							// new selection still applies.
							if (!(Element?.UseCustomMarkerOverlay == true))
							{
								IMapMarker ffmarker = Element.FindMarker(lastMarker.Id);
								bmpDescriptorMedium = GenerateMarkerIcon(ffmarker, false);
							}
							lastMarker.SetIcon(bmpDescriptorMedium);
						}
						catch
						{

						}
					}

					if (!(Element?.UseCustomMarkerOverlay == true))
					{
						bmpDescriptorPin = GenerateMarkerIcon(ffmapMarker, true);
					}

					marker.SetIcon(bmpDescriptorPin);
				}
			}

			lastMarker = marker;

			clusterManager?.OnMarkerClick(marker);

			marker.BringOnTop();

			RefreshNativeMapView();

			return true;
		}

		/// <summary>
		/// Returning false lets the cluster library's default handling continue after the element
		/// is notified.
		/// </summary>
		public bool OnClusterItemClick(Java.Lang.Object p0)
		{
			var poiClusterItem = p0 as ClusterItem;

			if (poiClusterItem != null)
			{
				IMapMarker ffmarker = Element.FindMarker(poiClusterItem.Id);

				Element.OnClusterItemTap(ffmarker);
			}

			RefreshNativeMapView();

			return false;
		}

		/// <summary>
		/// Each clustered item is mapped back to its element marker through its Id.
		/// </summary>
		public bool OnClusterClick(ICluster p0)
		{
			var clusteredItems = ((p0 as Android.Gms.Maps.Utils.Clustering.Algorithm.StaticCluster).Items as IEnumerable)
									.Cast<ClusterItem>()
									.Select(x => Element.FindMarker(x.Id))
									.ToArray();
			Element.OnClusterTap(clusteredItems);

			RefreshNativeMapView();

			return false;
		}

		public void OnCameraIdle() 
		{
			clusterManager?.OnCameraIdle();
			Control.OnCameraIdle();
		}

		public void OnCameraMove() 
		{
			CameraPosition position = map.CameraPosition;
			if (position.Zoom != lastZoom)
			{
				lastZoom = position.Zoom;
			}

			RefreshNativeMapView();
			Control.OnCameraPositionChanged();
		}

		public void OnCameraMoveStarted(int reason) { }
		public void OnCameraMoveCanceled() { }

		void RefreshNativeMapView()
		{
			mapView.Invalidate();
		}

		void MeteoMapViewRenderer_Regions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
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

		void RemoveRegions(IList regions)
		{
			if (map != null)
			{
				foreach (var item in regions)
				{
					var region = item as IMapRegion;

					var polygon = storedPolygons.FirstOrDefault(x => x.Id == region.TemporaryID);
					polygon.Remove();
					storedPolygons.Remove(polygon);
				}
			}
		}

		void RemoveAllRegions()
		{
			storedPolygons.ForEach(r => r.Remove());
			storedPolygons.Clear();
		}

		void MeteoMapViewRenderer_Markers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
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

		void AddMarkers(IList markers)
		{
			if (map != null)
			{
				foreach (var item in markers)
				{
					var marker = item as IMapMarker;
					AddMarker(marker);
				}
			}
		}

		void AddMarker(IMapMarker item)
		{
			if (AllowClustering)
			{
				var cItem = new ClusterItem((double)item.Location.Latitude, (double)item.Location.Longitude, item.Name);
				clusterManager?.AddItem(cItem);
				storedClusterItems.Add(cItem);
				item.TemporaryID = cItem.Id;
			}
			else
			{
				var options = new MarkerOptions().SetPosition(item.Location.ToLatLng())
												 .SetTitle(item.Title)
												 .SetSnippet(item.Snippet)
												 .Draggable(item.AllowDrag);

				if (item.Anchor != MarkerAnchor.BottomCenter)
				{
					options.Anchor(item.Anchor.GetU(), item.Anchor.GetV());
				}

				if (!(Element?.UseCustomMarkerOverlay == true))
				{
					bmpDescriptorMedium = GenerateMarkerIcon(item, (item as CurrentLocationMarker)?.IsActive == true);
				}

				options.SetIcon(bmpDescriptorMedium);

				var marker = map.AddMarker(options);
				storedMarkers.Add(marker);
				item.TemporaryID = marker.Id;
			}

			item.PropertyChanged += markerPropertyChanged;
		}

		bool IsCurrentLocationMarker(Marker marker)
		{
			return Element.Markers.FirstOrDefault(x => x.TemporaryID == marker.Id) is CurrentLocationMarker;
		}

		Marker FindMapMarker(string id)
		{
			return storedMarkers.FirstOrDefault(x => x.Id == id);
		}

		/// <summary>
		/// A change to Location moves the native marker; any other property change rebuilds its
		/// icon, keeping the current selection state. Clustered items are not in storedMarkers and
		/// are skipped here.
		/// </summary>
		void markerPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var item = sender as IMapMarker;

			if (item != null)
			{
				var marker = FindMapMarker(item.TemporaryID);

				if (marker != null)
				{
					if (e.PropertyName == nameof(IMapMarker.Location))
					{
						marker.Position = new LatLng(
							(double)item.Location.Latitude,
							(double)item.Location.Longitude);
					}
					else
					{
						if (!(Element?.UseCustomMarkerOverlay == true))
						{
							var isLastMarker = lastMarker?.Id == marker.Id;
							bmpDescriptorMedium = GenerateMarkerIcon(item, isSelected: isLastMarker);
						}
						marker.SetIcon(bmpDescriptorMedium);
					}
				}
			}
		}

		void RemoveMarkers(IList markers)
		{
			if (map != null)
			{
				foreach (var item in markers)
				{
					var marker = item as IMapMarker;
					RemoveMarker(marker);
				}
			}
		}

		/// <summary>
		/// The unsubscribe comes first so that no property change fires for a marker that is being
		/// removed.
		/// </summary>
		void RemoveMarker(IMapMarker item)
		{
			item.PropertyChanged -= markerPropertyChanged;

			if (AllowClustering)
			{
				var cItem = storedClusterItems.FirstOrDefault(x => x.Id == item.TemporaryID);
				clusterManager?.RemoveItem(cItem);
				storedClusterItems.Remove(cItem);
			}
			else
			{
				RemoveMarker(item.TemporaryID);
			}
		}

		void RemoveMarker(string id)
		{
			var marker = storedMarkers.FirstOrDefault(x => x.Id == id);
			marker?.Remove();
			storedMarkers.Remove(marker);
		}

		void RemoveAllMarkers()
		{
			if (Element != null)
			{
				foreach (var item in Element.Markers)
				{
					item.PropertyChanged -= markerPropertyChanged;
				}
			}

			if (AllowClustering)
			{
				clusterManager?.ClearItems();
				storedClusterItems?.Clear();
			}
			else
			{
				storedMarkers.ForEach(m => m.Remove());

				storedMarkers.Clear();
			}
		}

		/// <summary>
		/// Any change other than Reset redraws the whole track path from the collection. Only the
		/// newest point's image marker is refreshed, by removing and re-adding it.
		/// </summary>
		void MeteoMapViewRenderer_TrackPoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Reset:
					ResetTrackPath(true);
					break;

				// adding and removing just updates the track path
				case NotifyCollectionChangedAction.Add:
				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Replace:
				case NotifyCollectionChangedAction.Move:
				default:
					break;
			}

			if (e.Action != NotifyCollectionChangedAction.Reset)
			{
				var trackPoints = sender as ObservableCollection<TrackPoint>;
				if (trackPoints != null)
				{
					UpdateTrackPath(trackPoints.Select(x => new LatLng((double)x.Location.Latitude, (double)x.Location.Longitude)));

					// only add point images for the last point added
					if (trackPoints.Any() && !string.IsNullOrWhiteSpace(trackPoints.Last().Image))
					{
						var lastPoint = trackPoints.Last();

						RemoveMarker(lastPoint);
						AddMarker(lastPoint);

						// Ids are kept so a Reset can remove every image marker the track added.
						if (!storedTrackPoints.Contains(lastPoint.TemporaryID))
						{
							storedTrackPoints.Add(lastPoint.TemporaryID);
						}
					}

				}
			}
		}

		/// <summary>
		/// The image markers are removed only when asked; a plain path redraw keeps them.
		/// </summary>
		void ResetTrackPath(bool removeMarkers = false)
		{
			if (storedTrackPath != null)
			{
				if (removeMarkers && storedTrackPoints?.Any() == true)
				{
					foreach (var point in storedTrackPoints)
					{
						RemoveMarker(point);
					}
					storedTrackPoints.Clear();
				}

				storedTrackPath?.Remove();
				storedTrackPath = null;
			}
		}

		void UpdateTrackPath(IEnumerable<LatLng> points)
		{
			var path = new PolylineOptions().Clickable(true)
											.InvokeColor(pathStrokeColor)
											.InvokeWidth(strokeWidth);
			foreach (var point in points)
			{
				path.Add(point);
			}

			// The new line is added before the old one is removed, so the track never disappears
			// between updates.
			var polyline = map.AddPolyline(path);

			ResetTrackPath();
			storedTrackPath = polyline;
		}
	}
}
