using System;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
    /// <summary>
    /// Bit flags for kinds of map objects. Values can be OR-ed into masks.
    /// </summary>
    [Flags]
    internal enum MapObjectMask
    {
        DeviceMarker = 1,
        DesignPoint = 2,
        TrackPoint = 4,
        CurrentLocationMarker = 8,
        ProbeMarker = 16,

        Markers = DeviceMarker | DesignPoint | TrackPoint | CurrentLocationMarker | ProbeMarker,

        /// <summary>
        /// Region values use bits above the marker bits, so
        /// DeviceRegion is 256 and Regions is 768.
        /// </summary>
        DeviceRegion = 256,
        FieldRegion = 512,

        Regions = DeviceRegion | FieldRegion,
    }
}
