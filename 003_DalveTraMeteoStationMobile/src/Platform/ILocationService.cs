/*
 * Disposable location source with an Initialize step, change and permission events, and the last
 * known Location.
 */
using DalveTra.MeteoStation.Web.Models;
using System;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface ILocationService : IDisposable
    {
        event EventHandler LocationChanged;
        event EventHandler PermissionGranted;
        event EventHandler PermissionDenied;
        void Initialize();
        Location GetLastKnownLocation();
    }
}
