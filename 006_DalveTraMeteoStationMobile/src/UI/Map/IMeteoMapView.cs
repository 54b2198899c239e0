/*
 * Describes the control behind a map view. It holds lists of regions, markers and design points,
 * finds a marker by its string id, and redraws from a given projection. It also takes callbacks
 * for taps, map readiness and camera moves. A flags mask sorts map objects into a marker group and
 * a region group.
 */
using System;
using System.Collections.Generic;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Mobile.Models;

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
        IList<DesignPoint> DesignPoints { get; }
        IMapMarker FindMarker(string id);
        void OnCoordinateTap(Location location);
        void OnRegionTap(IMapRegion region);
        void OnMarkerTap(IMapMarker marker);
        void OnClusterItemTap(IMapMarker marker);
        /// <summary>
        /// Takes all markers of a tapped cluster as an array, while OnClusterItemTap takes one
        /// marker.
        /// </summary>
        void OnClusterTap(IMapMarker[] markers);
        void OnMapReady();
        void OnCameraMove(CameraView cameraView);
        void OnCameraIdle(CameraView cameraView);
    }

    /// <summary>
    /// Markers is 31, which is 1|2|4|8|16, every marker bit. Region values use bits above the
    /// marker bits: DeviceRegion 256, FieldRegion 512, Regions 768 = 256|512.
    /// </summary>
    [Flags]
    internal enum MapObjectMask
    {
        DeviceMarker = 1,
        DesignPoint = 2,
        TrackPoint = 4,
        CurrentLocationMarker = 8,
        ProbeMarker = 16,
        Markers = 31,
        /// <summary>
        /// Bits 32, 64 and 128 go unused, so no region value shares a bit with Markers.
        /// </summary>
        DeviceRegion = 256,
        FieldRegion = 512,
        Regions = 768
    }

}
