using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.Services;

/// <summary>
/// Tracking of a moving station: its path and alarms since a moment, and starting (or extending)
/// and stopping the tracking.
/// </summary>
internal class TrackingService : BaseService
{
    public TrackingService(string token) : base(token)
    {
    }

    /// <summary>
    /// What happened since <paramref name="since"/> (everything when null); null when it could not be read.
    /// </summary>
    public async Task<TrackingSummary> GetDeviceStatus(int deviceID, DateTimeOffset? since)
    {
        var url = since.HasValue
            ? $"{Urls.Track_DeviceStatus}/{deviceID}?since={Uri.EscapeDataString(since.Value.ToString("o"))}"
            : $"{Urls.Track_DeviceStatus}/{deviceID}";
        var result = await GetAsync<TrackingSummary>(url, false);
        return result.Success ? result.Data : null;
    }

    public async Task<bool> StartDeviceTracking(int deviceID)
        => (await PostAsync(Urls.Track_StartDeviceTracking, deviceID, (object)null)).Success;

    public async Task<bool> StopDeviceTracking(int deviceID)
        => (await PostAsync(Urls.Track_StopDeviceTracking, deviceID, (object)null)).Success;
}
