/*
 * Declares the platform map surface. Initialize hands it an IMeteoMapViewControl. The view draws
 * markers, regions, design points and track paths, moves or animates the camera, and raises events
 * for clicks, drags, clusters and camera changes. Marker and region arguments are typed as object
 * so each platform can pass its own map objects, and GetMarkerID, GetRegionID and GetLocation turn
 * such an object back into an id or a Location.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
    public interface INativeMapView
    {
        bool AllowClustering { get; set; }

        IProjection Projection { get; }

        // Events
        event EventHandler RefreshRequested;
        event EventHandler MapReady;
        event EventHandler<CameraView> CameraIdle;
        event EventHandler<CameraView> CameraMove;
        event EventHandler<Location> MapClick;
        event EventHandler<object> MarkerClick;
        event EventHandler<object> MarkerDrag;
        event EventHandler<object> MarkerDragEnd;
        event EventHandler<object> MarkerDragStart;
        event EventHandler<IEnumerable<string>> ClusterClick;
        event EventHandler<string> ClusterItemClick;
        event EventHandler<object> PolygonClick;

        // Methods
        void Initialize(IMeteoMapViewControl view);
        void CleanUp();
        void Invalidate();
        void AnimateCamera(CameraView camera);
        void MoveCamera(CameraView camera);
        void AddMarker(IMapMarker marker);
        void RemoveMarker(IMapMarker marker);
        void ClearMarkers();
        /// <summary>
        /// Its signature matches PropertyChangedEventHandler, so it can be subscribed directly to
        /// an IMapMarker's PropertyChanged event, since IMapMarker extends INotifyPropertyChanged.
        /// </summary>
        void MarkerPropertyChanged(object sender, PropertyChangedEventArgs e);
        void AddRegion(IMapRegion region);
        void RemoveRegion(IMapRegion region);
        void ClearRegions();

        /// <summary>
        /// The index is optional; passing null leaves the position to the implementation.
        /// </summary>
        void AddDesignPoint(DesignPoint item, int? index = null);
        int PromoteDesignPoint(object marker);
        int GetSecondaryDesignPointCount();
        void SetSecondaryDesignPoint(int index, Location location);
        /// <summary>
        /// Returns int?, so a removal can report no index; alsoRemoveSecondary defaults to false.
        /// </summary>
        int? RemoveDesignPoint(DesignPoint item, bool alsoRemoveSecondary = false);
        void RemoveAllDesignPointsPrimary();
        void RemoveAllDesignPointsSecondary();
        void UpdateDesingPath(DesignPoint itemInMutation = null);
        void ResetDesignPath();
        void ShowPrimaryDesignPoints();
        void HidePrimaryDesignPoints();
        void ShowSecondaryDesignPoints();
        void HideSecondaryDesignPoints();
        void SetTrackPath(IEnumerable<TrackPoint> points);
        void ClearTrackPath();
        void ClearTrackPoints();

        string GetMarkerID(object marker);
        string GetRegionID(object region);
        Location GetLocation(object marker);
    }
}
