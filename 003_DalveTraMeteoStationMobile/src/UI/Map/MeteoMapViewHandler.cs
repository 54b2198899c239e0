/*
 * Connects a cross-platform map view to an Android platform view that implements INativeMapView,
 * and keeps the two in step in both directions. ConnectHandler subscribes to the native events and
 * to the virtual view's marker, region, design point and track point collections, and
 * DisconnectHandler removes those subscriptions. Native taps, drags and camera moves become
 * callbacks on the virtual view, while collection changes are pushed into the native map. Design
 * points are primary points plus secondary points at the median between each primary and its next
 * neighbour; dragging a secondary marker promotes it to a primary. Drag state lives in three
 * fields that drag start sets and drag end clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
	/// <summary>
	/// Binds MeteoMapView to an Android view that is expected to also implement INativeMapView;
	/// most native calls go through NativeMapView rather than PlatformView.
	/// </summary>
	public class MeteoMapViewHandler : ViewHandler<MeteoMapView, Android.Views.View>
	{
		/// <summary>
		/// Must be assigned before the first platform view is created; CreatePlatformView calls it
		/// with this handler and throws InvalidOperationException if it returns null.
		/// </summary>
		public static Func<ViewHandler<MeteoMapView, Android.Views.View>, Android.Views.View> PlatformViewFactory { get; set; }

		/// <summary>
		/// Null while no platform view exists or when the platform view does not implement
		/// INativeMapView, which is why many calls below use the null-conditional operator.
		/// </summary>
		public INativeMapView NativeMapView => PlatformView as INativeMapView;

		/// <summary>
		/// Set to true at drag start and back to false at drag end.
		/// </summary>
		private bool isInMutation;
		/// <summary>
		/// The design point currently being dragged, or null. It is passed to UpdateDesingPath
		/// after every non-reset design point collection change.
		/// </summary>
		private DesignPoint designPointInMutation;
		/// <summary>
		/// Location of the dragged design point before the drag began. It is captured only once per
		/// drag through the null-coalescing assignments, and drag end compares against it and then
		/// clears it.
		/// </summary>
		private Location preDragLocation;

		public static void MapCameraView(MeteoMapViewHandler handler, MeteoMapView element)
		{
			// Uses an animated camera move for binding changes, unlike MapReady, which moves the
			// camera without animation.
			handler.NativeMapView?.AnimateCamera(element.CameraView);
		}

		public static void MapUseCustomMarkerOverlayProperty(MeteoMapViewHandler handler, MeteoMapView element)
		{
			// Only forces a redraw; the overlay content itself is rebuilt by RefreshRequested.
			handler?.NativeMapView?.Invalidate();
		}

		public static void MapUseCustomTextOverlayProperty(MeteoMapViewHandler handler, MeteoMapView element)
		{
			handler?.NativeMapView?.Invalidate();
		}

		/// <summary>
		/// Extends ViewHandler.ViewMapper, so the standard view properties are still mapped
		/// alongside these three.
		/// </summary>
		public static IPropertyMapper<MeteoMapView, MeteoMapViewHandler> PropertyMapper = new PropertyMapper<MeteoMapView, MeteoMapViewHandler>(ViewHandler.ViewMapper)
		{
			[MeteoMapView.CameraViewProperty.PropertyName] = MapCameraView,
			[MeteoMapView.UseCustomMarkerOverlayProperty.PropertyName] = MapUseCustomMarkerOverlayProperty,
			[MeteoMapView.UseCustomTextOverlayProperty.PropertyName] = MapUseCustomTextOverlayProperty,
		};

		public MeteoMapViewHandler() : base(PropertyMapper)
		{

		}

		public MeteoMapViewHandler(IPropertyMapper mapper, CommandMapper commandMapper = null) : base(mapper, commandMapper)
		{

		}

		protected override Android.Views.View CreatePlatformView()
		{
			return PlatformViewFactory.Invoke(this) ?? throw new InvalidOperationException();
		}

		protected override void ConnectHandler(Android.Views.View platformView)
		{
			base.ConnectHandler(platformView);

			// ConnectHandlerInterface dereferences its argument without a null check, so the
			// platform view must implement INativeMapView.
			ConnectHandlerInterface(platformView as INativeMapView);
		}

		private void ConnectHandlerInterface(INativeMapView platformView)
		{
			platformView.RefreshRequested += PlatformView_RefreshRequested;
			platformView.MapReady += PlatformView_MapReady;
			platformView.ClusterClick += PlatformView_ClusterClick;
			platformView.ClusterItemClick += PlatformView_ClusterItemClick;

			platformView.MapClick += PlatformView_MapClick;

			platformView.MarkerClick += PlatformView_MarkerClick;
			platformView.MarkerDrag += PlatformView_MarkerDrag;
			platformView.MarkerDragEnd += PlatformView_MarkerDragEnd;
			platformView.MarkerDragStart += PlatformView_MarkerDragStart;

			platformView.PolygonClick += PlatformView_PolygonClick;

			platformView.CameraIdle += PlatformView_CameraIdle;
			platformView.CameraMove += PlatformView_CameraMove;

			// Native events are subscribed before Initialize, so events raised synchronously
			// during initialization already reach the handlers.
			platformView.Initialize(VirtualView);

			((INotifyCollectionChanged)VirtualView.Markers).CollectionChanged += Markers_CollectionChanged;
			((INotifyCollectionChanged)VirtualView.Regions).CollectionChanged += Regions_CollectionChanged;
			// DesignPoints exposes CollectionChanged directly; the other three collections are
			// cast to INotifyCollectionChanged.
			VirtualView.DesignPoints.CollectionChanged += DesignPoints_CollectionChanged;
			((INotifyCollectionChanged)VirtualView.TrackPoints).CollectionChanged += TrackPoints_CollectionChanged;
		}


		protected override void DisconnectHandler(Android.Views.View platformView)
		{
			base.DisconnectHandler(platformView);

			// Unlike connecting, this path tolerates a platform view without INativeMapView; the
			// collection subscriptions are removed either way.
			DisconnectHandlerInterface(platformView as INativeMapView);
		}

		private void DisconnectHandlerInterface(INativeMapView platformView)
		{
			if (platformView != null)
			{
				platformView.RefreshRequested -= PlatformView_RefreshRequested;
				platformView.MapReady -= PlatformView_MapReady;
				platformView.ClusterClick -= PlatformView_ClusterClick;
				platformView.ClusterItemClick -= PlatformView_ClusterItemClick;

				platformView.MapClick -= PlatformView_MapClick;

				platformView.MarkerClick -= PlatformView_MarkerClick;
				platformView.MarkerDrag -= PlatformView_MarkerDrag;
				platformView.MarkerDragEnd -= PlatformView_MarkerDragEnd;
				platformView.MarkerDragStart -= PlatformView_MarkerDragStart;

				platformView.PolygonClick -= PlatformView_PolygonClick;

				platformView.CameraIdle -= PlatformView_CameraIdle;
				platformView.CameraMove -= PlatformView_CameraMove;

				// CleanUp runs only after every native event has been detached.
				platformView.CleanUp();
			}

			((INotifyCollectionChanged)VirtualView.Markers).CollectionChanged -= Markers_CollectionChanged;
			((INotifyCollectionChanged)VirtualView.Regions).CollectionChanged -= Regions_CollectionChanged;

			VirtualView.DesignPoints.CollectionChanged -= DesignPoints_CollectionChanged;

			((INotifyCollectionChanged)VirtualView.TrackPoints).CollectionChanged -= TrackPoints_CollectionChanged;
		}

		private void ReleaseElement(MeteoMapView element)
		{

		}

		private void RefreshNativeMapView()
		{
			NativeMapView?.Invalidate();
		}

		#region DesigPoints

		/// <summary>
		/// Translates design point collection changes into native marker changes. A negative
		/// NewStartingIndex, which means the position is unknown, is passed as null. Move actions
		/// are ignored.
		/// </summary>
		private void DesignPoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			var action = e.Action;

			switch (action)
			{
				case NotifyCollectionChangedAction.Add:
					AddDesignPoints(e.NewItems, e.NewStartingIndex >= 0 ? e.NewStartingIndex : null);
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
				default:
					break;
			}

			// Reset clears the path through ResetDesignPath instead, so the path is redrawn only
			// after the other actions.
			if (action != NotifyCollectionChangedAction.Reset)
			{
				NativeMapView?.UpdateDesingPath(designPointInMutation);
			}
		}

		/// <summary>
		/// Pairs old and new items by position, so NewItems must hold at least as many items as
		/// OldItems.
		/// </summary>
		private void ReplaceDesignPoints(IList oldPoints, IList newPoints)
		{
			for (var i = 0; i < oldPoints.Count; i++)
			{
				ReplaceDesignPoint(oldPoints[i] as DesignPoint, newPoints[i] as DesignPoint);
			}
		}

		private void ReplaceDesignPoint(DesignPoint oldPoint, DesignPoint newPoint)
		{
			// The removal returns the slot the old point occupied, and the new point is added into
			// that same slot. The result is null when there is no native view.
			var replacementIndex = NativeMapView?.RemoveDesignPoint(oldPoint);
			AddDesignPoint(newPoint, replacementIndex);

			if (replacementIndex.HasValue && newPoint.Observe)
			{
				// index that MIGHT BE there BEFORE the newPoint
				var preceedingIndex = MeteoMapView.GetMarkerIndexPrevious(replacementIndex.Value, VirtualView.DesignPoints.Count);
				// OBSOLETE point
				var preceedingPrimaryPoint = VirtualView.DesignPoints[preceedingIndex];
				// if such an obsolete point exists, update it's secondary point
				if (preceedingIndex < NativeMapView.GetSecondaryDesignPointCount())
				{
					// new secondary point-position
					var secondaryLocation = Location.GetMedian(preceedingPrimaryPoint.Location, newPoint.Location);
					// Example: with primaries A, B', C, D, where B' replaced B in slot 1, and
					// assuming GetMarkerIndexPrevious returns 0, secondary 0 moves to the median
					// of A and B'.
					NativeMapView.SetSecondaryDesignPoint(preceedingIndex, secondaryLocation);
				}
			}
		}

		/// <summary>
		/// When a starting index is given, it is advanced once per item so that consecutive items
		/// land in consecutive slots. A null index stays null for every item.
		/// </summary>
		private void AddDesignPoints(IEnumerable points, int? startingIndex = null)
		{
			if (points != null)
			{
				foreach (var item in points)
				{
					var designPoint = item as DesignPoint;
					AddDesignPoint(designPoint, startingIndex);

					startingIndex = startingIndex == null ? null : startingIndex.Value + 1;
				}
			}
		}

		/// <summary>
		/// Only observed points reach the native view. For a primary point, once there are more
		/// than two design points, this fills in the secondary points that are still missing. When
		/// secondaries already exist, the fill starts at the item's own index. Otherwise it starts
		/// at 0, and the count covers the gap between the number of design points and the number of
		/// existing secondaries.
		/// </summary>
		private void AddDesignPoint(DesignPoint item, int? index = null)
		{
			if (item.Observe)
			{
				NativeMapView?.AddDesignPoint(item, index);
				if (item.IsPrimary && VirtualView.DesignPoints.Count > 2)
				{
					var secondaryCount = NativeMapView.GetSecondaryDesignPointCount();
					var secondaryStart = secondaryCount > 0 ? VirtualView.DesignPoints.IndexOf(item) : secondaryCount;

					var diff = VirtualView.DesignPoints.Count - secondaryCount;
					// Example: when the third point arrives with no secondaries, the start is 0,
					// the gap is 3 and the limit is 3, which creates secondaries 0, 1 and 2. When
					// a fourth point is inserted at index 2 with three secondaries, the start is
					// 2, the gap is 1 and the limit is 3, which creates one secondary at index 2.
					var limit = secondaryStart + diff;

					if (VirtualView.DesignPoints.Count > 3)
					{
						// This is a fail-safe, because secondary points might not always be properly cleaned-up!
						var beforeLastIndex = (secondaryStart == 0 ? VirtualView.DesignPoints.Count : secondaryStart) - 1;
						// A start of 0 means the predecessor is the last point. For example, with
						// four points the index is 3.
						var lastPrimaryPoint = VirtualView.DesignPoints[beforeLastIndex];
						var secondaryLocation = Location.GetMedian(item.Location, lastPrimaryPoint.Location);
						if (beforeLastIndex < secondaryCount)
						{
							// Moves the existing secondary before the new point to its new median,
							// but only if that secondary slot exists.
							NativeMapView.SetSecondaryDesignPoint(beforeLastIndex, secondaryLocation);
						}
					}

					for (var i = secondaryStart; i < limit; i++)
					{
						// Each call adds a secondary through AddDesignPoint. The recursion ends
						// there when the secondary point's IsPrimary is false.
						AddSecondaryDesignPointFor(i);
					}
				}
			}
		}

		/// <summary>
		/// Secondary i is placed at the median of primary i and the point returned by
		/// GetMarkerIndexNext for i. It is inserted into the native view at index i.
		/// </summary>
		private void AddSecondaryDesignPointFor(int designPointIndex)
		{
			var designPointInCreation = VirtualView.DesignPoints[designPointIndex];
			var nextPointIndex = MeteoMapView.GetMarkerIndexNext(designPointIndex, VirtualView.DesignPoints.Count);
			var nextDesignPoint = VirtualView.DesignPoints[nextPointIndex];

			var secondaryLocation = Location.GetMedian(designPointInCreation.Location, nextDesignPoint.Location);
			var secondaryDesignPoint = new DesignPoint
			{
				Location = secondaryLocation
			}.MakeSecondary();

			AddDesignPoint(secondaryDesignPoint, designPointIndex);
		}

		/// <summary>
		/// Removes each point from the native view. Only the first non-null slot index returned is
		/// kept, and the secondary before that gap is then re-spanned to the new neighbour.
		/// </summary>
		private void RemoveDesignPoints(IList points)
		{
			if (NativeMapView != null)
			{
				int? tranferIndex = null;
				foreach (var item in points)
				{
					var designPoint = item as DesignPoint;
					var replacementIndex = NativeMapView.RemoveDesignPoint(designPoint);
					tranferIndex ??= replacementIndex;
				}

				if (tranferIndex.HasValue && VirtualView.DesignPoints.Count > 2)
				{
					var preceedingIndex = MeteoMapView.GetMarkerIndexPrevious(tranferIndex.Value, VirtualView.DesignPoints.Count);
					// Example: removing B from A, B, C, D leaves A, C, D; assuming the previous
					// index for slot 1 is 0, secondary 0 becomes the median of A and C.
					var preceedingDesignPoint = VirtualView.DesignPoints[preceedingIndex];

					var followingIndex = MeteoMapView.GetMarkerIndexNext(preceedingIndex, VirtualView.DesignPoints.Count);
					var followingDesignPoint = VirtualView.DesignPoints[followingIndex];

					var secondaryLocation = Location.GetMedian(preceedingDesignPoint.Location, followingDesignPoint.Location);
					NativeMapView.SetSecondaryDesignPoint(preceedingIndex, secondaryLocation);
				}

				// Mirrors the rule in AddDesignPoint that secondaries exist only when there are
				// more than two design points.
				if (VirtualView.DesignPoints.Count < 3)
				{
					NativeMapView.RemoveAllDesignPointsSecondary();
				}
			}
		}

		private void RemoveAllDesignPoints()
		{
			// Unlike most calls here, this requires a native view and has no null check.
			NativeMapView.RemoveAllDesignPointsPrimary();
			NativeMapView.RemoveAllDesignPointsSecondary();

			NativeMapView.ResetDesignPath();
		}

		public DesignPoint GetDesignPoint(object marker)
		{
			var markerId = NativeMapView.GetMarkerID(marker);
			// Maps a native marker back to its design point through TemporaryID. It returns null
			// when no design point carries that ID.
			return VirtualView.DesignPoints.FirstOrDefault(dp => dp.TemporaryID == markerId);
		}

		/// <summary>
		/// Moves an item from the secondary list into the primary list. Secondary i sits after
		/// primary i, so the item is inserted at i + 1, or appended when that index is past the
		/// end. If the item is not found, idx equals the secondary count and RemoveAt throws.
		/// Example: a match at secondary index 2 with three primaries inserts at index 3, which is
		/// the end of the list.
		/// </summary>
		public static int PromoteDesignPoint<T>(T item, IList<T> primaryCollection,
			IList<T> secondaryCollection, Func<T, T, bool> equalityComparator)
		{
			var idx = secondaryCollection.TakeWhile(m => !equalityComparator(m, item)).Count();

			secondaryCollection.RemoveAt(idx);

			var primaryInsertionIdx = idx + 1;
			if (primaryInsertionIdx > primaryCollection.Count)
			{
				primaryCollection.Add(item);
			}
			else
			{
				primaryCollection.Insert(primaryInsertionIdx, item);
			}

			return primaryInsertionIdx;
		}


		#endregion

		#region NativeMapView Events

		private void PlatformView_RefreshRequested(object sender, EventArgs e)
		{
			if (VirtualView != null && NativeMapView != null)
			{
				// Overlays are re-projected only when a custom overlay is enabled.
				if (VirtualView.UseCustomMarkerOverlay || VirtualView.UseCustomTextOverlay)
				{
					VirtualView.Refresh(NativeMapView.Projection);
				}
			}
		}

		/// <summary>
		/// Replays everything already held in the virtual view's collections onto the freshly ready
		/// native map. The bound camera is applied without animation, and only when no
		/// InitialCameraView is set.
		/// </summary>
		private void PlatformView_MapReady(object sender, EventArgs e)
		{
			if (VirtualView != null)
			{
				if (VirtualView.Markers.Any())
				{
					AddMarkers(VirtualView.Markers);
				}

				if (VirtualView.DesignPoints.Any())
				{
					AddDesignPoints(VirtualView.DesignPoints);
				}

				if (VirtualView.TrackPoints.Any())
				{
					UpdateTrackPath(VirtualView.TrackPoints);
				}

				if (VirtualView.Regions.Any())
				{
					AddRegions(VirtualView.Regions);
				}

				#region Bindable Camera View adapation

				if (VirtualView.CameraView != null && VirtualView.InitialCameraView == null)
				{
					NativeMapView?.MoveCamera(VirtualView.CameraView);
				}

				#endregion

			}

			VirtualView?.OnMapReady();
		}

		private void PlatformView_ClusterClick(object sender, IEnumerable<string> nativeIds)
		{
			// The lookup is deferred and only runs when ToArray is called.
			var markers = nativeIds.Select(x => VirtualView.FindMarker(x));

			VirtualView?.OnClusterTap(markers.ToArray());

			RefreshNativeMapView();
		}

		private void PlatformView_ClusterItemClick(object sender, string nativeId)
		{
			// A null ID skips the callback, but the map is still refreshed.
			if (nativeId != null)
			{
				var marker = VirtualView.FindMarker(nativeId);
				VirtualView.OnClusterItemTap(marker);
			}

			RefreshNativeMapView();
		}

		private void PlatformView_MarkerDrag(object sender, object marker)
		{
			PlatformView_MarkerDrag(sender, marker, false);
		}

		/// <summary>
		/// Shared by drag and drag start. With clustering off, the bound marker's location is
		/// updated in place and reported, even when no marker is found. For design points, the new
		/// location is written directly into the point. The path redraw is skipped for the start
		/// event because drag start redraws it after any promotion.
		/// </summary>
		private void PlatformView_MarkerDrag(object sender, object marker, bool isStartEvent)
		{
			var location = NativeMapView.GetLocation(marker);
			if (!NativeMapView.AllowClustering)
			{
				// Report number-picket marker, that is unspecified when using MarkerClustering
				var customMarker = VirtualView.FindMarker(NativeMapView?.GetMarkerID(marker));
				if (customMarker != null)
				{
					customMarker.Location.Latitude = location.Latitude;
					customMarker.Location.Longitude = location.Longitude;
				}
				VirtualView.OnMarkerDrag(customMarker);
			}

			var designPoint = GetDesignPoint(marker);
			if (designPoint != null)
			{
				// Only the first drag event of a drag records the pre-drag location.
				preDragLocation = preDragLocation ?? designPoint.Location;

				var designPointUpdate = new DesignPointUpdate
				{
					Point = designPoint,
					Index = VirtualView.DesignPoints.IndexOf(designPoint),
					Location = location
				};

				designPoint.Location = designPointUpdate.Location;

				if (!isStartEvent)
					NativeMapView.UpdateDesingPath(designPoint);
			}
		}

		/// <summary>
		/// Needs at least three design points to rebuild the two secondaries beside the dropped
		/// point. For an observed point they are re-centred on the new location. For an unobserved
		/// point, which is one promoted at drag start, its marker is re-added as observed at its
		/// index and two new secondaries are created.
		/// </summary>
		private void PlatformView_MarkerDragEnd(object sender, object marker)
		{
			var designPoint = GetDesignPoint(marker);
			if (designPoint != null)
			{
				var mutatedPrimaryPoints = false;
				var designPointIndex = VirtualView.DesignPoints.IndexOf(designPoint);
				if (VirtualView.DesignPoints.Skip(2).Any())
				{
					var previousIndex = MeteoMapView.GetMarkerIndexPrevious(designPointIndex, VirtualView.DesignPoints.Count);
					var previousDesignPoint = VirtualView.DesignPoints[previousIndex];

					var nextIndex = MeteoMapView.GetMarkerIndexNext(designPointIndex, VirtualView.DesignPoints.Count);
					var nextDesignPoint = VirtualView.DesignPoints[nextIndex];

					if (designPoint.Observe)
					{
						NativeMapView.SetSecondaryDesignPoint(previousIndex, Location.GetMedian(previousDesignPoint.Location, designPoint.Location));
						NativeMapView.SetSecondaryDesignPoint(designPointIndex, Location.GetMedian(nextDesignPoint.Location, designPoint.Location));
					}
					else
					{
						// Keeps the surrounding secondaries, because they are recreated or
						// repositioned right after.
						NativeMapView.RemoveDesignPoint(designPoint, alsoRemoveSecondary: false);
						// Replace this with a new observed DesignPoint object
						designPoint.DoObserve();
						NativeMapView.AddDesignPoint(designPoint, designPointIndex);
						AddSecondaryDesignPointFor(previousIndex);
						AddSecondaryDesignPointFor(designPointIndex);
					}
					NativeMapView.ShowSecondaryDesignPoints();

					mutatedPrimaryPoints = true;
				}
				// The corners hidden at drag start come back however many there are.
				NativeMapView.ShowPrimaryDesignPoints();

				// Observable updates must be done at the end
				// Since we are only mutating the original object's properties they won't be caught either
				if (preDragLocation != null)
				{
					if (designPoint.Observe && !preDragLocation.Equals(designPoint.Location))
					{
						// This implicitly sends a collection reset info
						var newPoint = new DesignPoint(designPoint);
						// Gives the old item back its pre-drag location, so the replacement shows
						// the old item at its start position and a new item at its drop position.
						designPoint.Location = preDragLocation;

						VirtualView.DesignPoints.ReplaceAt(designPointIndex, newPoint);
					}
					preDragLocation = null;
				}

				if (mutatedPrimaryPoints)
				{
					// GC ~ new object
					NativeMapView.UpdateDesingPath(null);
				}
			}

			// Raised for every dragged marker, including design points, before the drag state is
			// cleared.
			VirtualView.OnMarkerDragEnd(VirtualView.FindMarker(NativeMapView?.GetMarkerID(marker)));
			
			isInMutation = false;
			designPointInMutation = null;
		}

		/// <summary>
		/// Starts a drag. A marker that matches no bound marker and no design point is treated as a
		/// secondary being promoted. It becomes an unobserved primary DesignPoint that carries the
		/// marker's ID and location.
		/// </summary>
		private void PlatformView_MarkerDragStart(object sender, object marker)
		{
			isInMutation = true;
			PlatformView_MarkerDrag(sender, marker, true);

			if (VirtualView.DesignPoints.Any() && VirtualView.FindMarker(NativeMapView.GetMarkerID(marker)) == null)
			{
				var promoted = false;
				var designPoint = GetDesignPoint(marker);
				if (designPoint == null)
				{
					promoted = true;
					var tempID = NativeMapView.GetMarkerID(marker);
					designPoint = new DesignPoint
					{
						Location = NativeMapView.GetLocation(marker),
						TemporaryID = tempID
					}.DoNotObserve().MakePrimary();
				}
				// For a promoted point, the drag call above found no design point, so the pre-drag
				// location is captured here.
				preDragLocation = preDragLocation ?? designPoint.Location;
				// Assigned before the collection insert, so the Add handler's UpdateDesingPath
				// already receives this point. AddDesignPoint skips it at that time because it is
				// not observed.
				designPointInMutation = designPoint;

				if (promoted)
				{
					// The native view returns the primary slot for the promoted marker. A value
					// past the end of the collection means the point is appended.
					var primaryInsertion = NativeMapView.PromoteDesignPoint(marker);
					if (primaryInsertion > VirtualView.DesignPoints.Count)
					{
						VirtualView.DesignPoints.Add(designPoint);
					}
					else
					{
						VirtualView.DesignPoints.Insert(primaryInsertion, designPoint);
					}
				}

				// UI interactions
				NativeMapView.HidePrimaryDesignPoints();
				// UI interactions
				NativeMapView.HideSecondaryDesignPoints();
				// GC + UI interactions
				NativeMapView.UpdateDesingPath(designPoint);
			}

			// Both kinds of design point marker were hidden above; drag end shows them again.
			VirtualView.OnMarkerDragBegin(VirtualView.FindMarker(NativeMapView?.GetMarkerID(marker)));
		}

		private void PlatformView_MarkerClick(object sender, object marker)
		{
			if (NativeMapView != null)
			{
				IMapMarker customMarker = null;
				if (NativeMapView.AllowClustering)
				{
					// With clustering on, taps are reported without a marker.
					VirtualView.OnMarkerTap(null);
					return;
				}
				customMarker = VirtualView.FindMarker(NativeMapView?.GetMarkerID(marker));
				VirtualView.OnMarkerTap(customMarker);
			}
		}

		private void PlatformView_MapClick(object sender, Location point)
		{
			VirtualView.OnCoordinateTap(point);
		}

		private void PlatformView_PolygonClick(object sender, object polygon)
		{
			if (NativeMapView != null)
			{
				var region = VirtualView.FindRegion(NativeMapView?.GetRegionID(polygon));
				VirtualView.OnRegionTap(region);
			}
		}

		private void PlatformView_CameraIdle(object sender, CameraView e)
		{
			VirtualView?.OnCameraIdle(e);
		}

		private void PlatformView_CameraMove(object sender, CameraView e)
		{
			// Invalidates on every camera move so that custom overlays follow the camera.
			RefreshNativeMapView();

			VirtualView?.OnCameraMove(e);
		}

		#endregion

		#region ObservableCollection Events

		/// <summary>
		/// Replace is handled as remove then add. Move is ignored.
		/// </summary>
		private void Markers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			var action = e.Action;

			switch (action)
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
					ClearMarkers();
					break;
				case NotifyCollectionChangedAction.Move:
				default:
					break;
			}
		}

		private void AddMarkers(IEnumerable markers)
		{
			if (markers != null)
			{
				foreach (var item in markers)
				{
					var mapMarker = item as IMapMarker;
					AddMarker(mapMarker);
				}
			}
		}

		private void AddMarker(IMapMarker item)
		{
			NativeMapView?.AddMarker(item);

			// Requires a native view; marker property changes are forwarded to it until
			// RemoveMarker detaches them.
			item.PropertyChanged += NativeMapView.MarkerPropertyChanged;
		}

		private void RemoveMarkers(IList markers)
		{
			if (markers != null)
			{
				foreach (var item in markers)
				{
					var mapMarker = item as IMapMarker;
					RemoveMarker(mapMarker);
				}
			}
		}

		private void RemoveMarker(IMapMarker item)
		{
			// The handler is detached before the native marker is removed.
			item.PropertyChanged -= NativeMapView.MarkerPropertyChanged;

			NativeMapView?.RemoveMarker(item);
		}

		private void ClearMarkers()
		{
			if (VirtualView != null)
			{
				// Unsubscribes every marker still present in VirtualView.Markers before clearing
				// the native markers.
				foreach (var iMapMarker in VirtualView.Markers)
				{
					iMapMarker.PropertyChanged -= NativeMapView.MarkerPropertyChanged;
				}
			}

			NativeMapView?.ClearMarkers();
		}

		#endregion

		#region Region and Polyline Functions

		/// <summary>
		/// Same pattern as markers, but without property change subscriptions.
		/// </summary>
		private void Regions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			var action = e.Action;

			switch (action)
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
				case NotifyCollectionChangedAction.Move:
				default:
					break;
			}
		}

		private void AddRegions(IEnumerable regions)
		{
			if (regions != null)
			{
				foreach (var item in regions)
				{
					var mapRegion = item as IMapRegion;
					NativeMapView?.AddRegion(mapRegion);
				}
			}
		}

		private void RemoveRegions(IList regions)
		{
			if (regions != null)
			{
				foreach (var item in regions)
				{
					var mapRegion = item as IMapRegion;
					NativeMapView?.RemoveRegion(mapRegion);
				}
			}
		}

		private void RemoveAllRegions()
		{
			NativeMapView?.ClearRegions();
		}

		/// <summary>
		/// Only Reset is handled incrementally; it clears both the track points and the path. Every
		/// other action redraws the whole path from the sender when the sender is an
		/// ObservableCollection of TrackPoint.
		/// </summary>
		private void TrackPoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			var action = e.Action;

			switch (action)
			{
				case NotifyCollectionChangedAction.Reset:
					ResetTrackPath(removeMarkers: true);
					break;
				default:
				case NotifyCollectionChangedAction.Add:
				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Replace:
				case NotifyCollectionChangedAction.Move:
					break;
			}

			if (action != NotifyCollectionChangedAction.Reset)
			{
				if (sender is ObservableCollection<TrackPoint> trackPoints)
				{
					UpdateTrackPath(trackPoints);
				}
			}
		}

		private void ResetTrackPath(bool removeMarkers = false)
		{
			if (removeMarkers)
			{
				NativeMapView?.ClearTrackPoints();
			}

			NativeMapView?.ClearTrackPath();
		}

		/// <summary>
		/// After setting the path, a last track point with a non-blank Image is removed and
		/// re-added as a marker. This refreshes its native marker and keeps its property change
		/// subscription single.
		/// </summary>
		private void UpdateTrackPath(IEnumerable<TrackPoint> trackPoints)
		{
			NativeMapView?.SetTrackPath(trackPoints);

			if (trackPoints.Any() && !string.IsNullOrWhiteSpace(trackPoints.Last().Image))
			{
				var lastExistingTrackPoint = trackPoints.Last();

				RemoveMarker(lastExistingTrackPoint);
				AddMarker(lastExistingTrackPoint);
			}
		}

		#endregion
	}
}
