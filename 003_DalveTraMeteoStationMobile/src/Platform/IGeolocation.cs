/*
 * Disposable location source with change and permission events, a GPS-only switch, an enabled
 * state and the last known position with its timestamp.
 */
using DalveTra.MeteoStation.Mobile.Models;
using System;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IGeolocation : IDisposable
    {
        event EventHandler LocationChanged;
        event EventHandler PermissionGranted;
        event EventHandler PermissionDenied;
        bool UseOnlyGps { get; set; }
        bool IsEnabled { get; }
        TimestampedItem<LatLngPosition> GetLastKnownLocation();
    }
}
