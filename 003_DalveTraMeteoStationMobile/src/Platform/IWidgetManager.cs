/*
 * Declares widget operations on integer ids: a pin-support check, add requests by id or
 * DeviceModel, and async updates and settings reads that take params id arrays.
 */
using DalveTra.MeteoStation.Web.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Web.Models.Widget;
using DeviceModel = DalveTra.MeteoStation.Web.Models.DeviceModel;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IWidgetManager
    {
        bool IsPinSupported();
        void RequestAdd(int id, int? matchingWallpaperId = null);
        void RequestAdd(DeviceModel deviceModel, int? matchingWallpaperId = null);
        Task Update(params int[] ids);
        Task UpdateAll();
        IEnumerable<CurrentSetting> GetSettings(params int[] ids);
        IEnumerable<CurrentSetting> GetSettingsAll();
    }

    public enum Permissions
    {
        /// <summary>
        /// Starts at 1, so default(Permissions), which is 0, matches no member; Camera is 2 and
        /// Storage is 3.
        /// </summary>
        Location = 1,
        Camera,
        Storage
    }
}
