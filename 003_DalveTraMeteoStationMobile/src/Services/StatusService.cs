using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models.Diagnostics;

namespace DalveTra.MeteoStation.Mobile.Services;

/// <summary>
/// Diagnostics of a station: how its last transmissions went.
/// </summary>
internal class StatusService : BaseService
{
    public StatusService(string token) : base(token)
    {
    }

    public async Task<StatusModel<Transmission>> Transmission(int deviceID)
        => await GetAsync<Transmission>(Urls.Status_Transmission, deviceID);
}
