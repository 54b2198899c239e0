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
        /// Region values add 256 to low bits they share with DeviceMarker and DesignPoint, so
        /// DeviceRegion is 257 and Regions is 259.
        /// </summary>
        DeviceRegion = 256 + 1,
        FieldRegion = 256 + 2,

        Regions = DeviceRegion | FieldRegion,
    }
}
