/*
 * Declares the map control that INativeMapView.Initialize receives. It owns the marker, region,
 * design-point and track-point collections and finds a marker or region by a temporary id string.
 * Its On methods take taps, map readiness and camera movement. Refresh takes an IProjection, and
 * RefreshRequested uses MeteoMapView's own handler type.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
    public interface IMeteoMapViewControl
    {
        event MeteoMapView.RefreshEventHandler RefreshRequested;

        void Refresh(IProjection projection);

        bool UseCustomMarkerOverlay { get; set; }
        bool UseCustomTextOverlay { get; set; }
        IMapMarker LastMarker { get; }
        IList<IMapRegion> Regions { get; }
        IList<IMapMarker> Markers { get; }
        /// <summary>
        /// A DoableCollection, unlike the plain IList used for the other collections.
        /// </summary>
        DoableCollection<DesignPoint> DesignPoints { get; }
        IList<TrackPoint> TrackPoints { get; }

        IMapMarker FindMarker(string temporaryId);
        IMapRegion FindRegion(string temporaryId);

        void OnCoordinateTap(Location location);
        void OnRegionTap(IMapRegion region);
        void OnMarkerTap(IMapMarker marker);
        void OnClusterItemTap(IMapMarker marker);
        void OnClusterTap(IMapMarker[] markers);
        void OnMapReady();
        void OnCameraMove(CameraView cameraView);
        void OnCameraIdle(CameraView cameraView);
    }
}
