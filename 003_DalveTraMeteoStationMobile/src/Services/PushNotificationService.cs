/*
 * Fetches the devices owned by the account whose token is passed, for push notifications, and
 * returns only the payload, which may be null.
 */
using System.Collections.ObjectModel;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.RemoteControl;

namespace DalveTra.MeteoStation.Mobile.Services
{
    internal class PushNotificationService(string token) : BaseService(token)
    {
        public async Task<ObservableCollection<DeviceModel>?> GetOwnDevices()
        {
            var result = await GetAsync<ObservableCollection<DeviceModel>>(Urls.PushNotification_IndexOwnDevices);
            return result.Data;
        }
    }
}
