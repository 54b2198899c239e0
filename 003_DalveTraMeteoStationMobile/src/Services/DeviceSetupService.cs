using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.Services;

/// <summary>
/// The stations the user owns, and the configuration summary of one of them.
/// </summary>
internal class DeviceSetupService : BaseService
{
    public DeviceSetupService(string token) : base(token)
    {
    }

    /// <summary>
    /// Empty when the list could not be read.
    /// </summary>
    public async Task<IEnumerable<DeviceModel>> GetOwnDevices()
    {
        var result = await GetAsync<IEnumerable<DeviceModel>>(Urls.DeviceSetup_Index);
        return result.Success && result.Data != null ? result.Data : Enumerable.Empty<DeviceModel>();
    }

    /// <summary>
    /// Always from the server: the configuration page asks for a fresh summary each time it returns.
    /// </summary>
    public async Task<StatusModel<DeviceConfigurationSummary>> GetConfigurationSummary(int deviceID)
        => await GetAsync<DeviceConfigurationSummary>($"{Urls.DeviceSetup_Get}/{deviceID}", allowCache: false);
}
