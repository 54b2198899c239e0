/*
 * Platform location source that can be limited to GPS and reports whether it is enabled. It raises
 * events when the location changes or when permission is granted or denied. It is disposable.
 */
using System;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IGeolocation : IDisposable
    {
        bool UseOnlyGps { get; set; }
        bool IsEnabled { get; }

        event EventHandler LocationChanged;
        event EventHandler PermissionGranted;
        event EventHandler PermissionDenied;

        /// <summary>
        /// This returns synchronously with a timestamped position.
        /// </summary>
        TimestampedItem<LatLngPosition> GetLastKnownLocation();
    }
}
