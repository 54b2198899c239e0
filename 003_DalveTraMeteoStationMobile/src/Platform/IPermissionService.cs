/*
 * Checks and requests platform permissions, with events for a granted or a denied permission.
 */
using System;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IPermissionService
    {
        event EventHandler PermissionGranted;
        event EventHandler PermissionDenied;
        bool IsAvailable(Permissions permission);
        bool Request(Permissions permission);
    }
}
