using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models.ClientUserRequest;

namespace DalveTra.MeteoStation.Mobile.Services;

/// <summary>
/// Exports of a station's measurements: the stations that can be exported, whether a station's
/// export may be requested now, and the request itself (the file is sent to the user).
/// </summary>
internal class ExportService : BaseService
{
    public ExportService(string token) : base(token)
    {
    }

    /// <summary>
    /// Empty when the list could not be read.
    /// </summary>
    public async Task<IEnumerable<DeviceMeasurementExportModel>> IndexDevices()
    {
        var result = await GetAsync<IEnumerable<DeviceMeasurementExportModel>>(Urls.Export_IndexDevices);
        return result.Success && result.Data != null ? result.Data : Enumerable.Empty<DeviceMeasurementExportModel>();
    }

    public async Task<ClientUserRequestStatus> StatusDevice(int deviceID)
        => ToRequestStatus(await GetAsync<ClientUserRequestStatus>(Urls.Export_StatusDevice, deviceID));

    public async Task<ClientUserRequestStatus> RequestDevice(DeviceMeasurementExportRequest model)
        => ToRequestStatus(await PostAsync<ClientUserRequestStatus>(Urls.Export_RequestDevice, model));

    /// <summary>
    /// A failed call reads as a request that is not allowed, with the error message.
    /// </summary>
    private static ClientUserRequestStatus ToRequestStatus(StatusModel<ClientUserRequestStatus> result)
    {
        if (result.Success && result.Data != null)
        {
            return result.Data;
        }
        return new ClientUserRequestStatus { IsAllowed = false, Message = result.Message };
    }
}
