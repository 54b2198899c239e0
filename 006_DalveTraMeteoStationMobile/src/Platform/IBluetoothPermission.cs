/*
 * Checks and requests the Bluetooth permission, reporting the outcome as a MAUI PermissionStatus.
 */
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IBluetoothPermission
    {
        Task<PermissionStatus> CheckStatusAsync();
        Task<PermissionStatus> RequestAsync();
    }
}
