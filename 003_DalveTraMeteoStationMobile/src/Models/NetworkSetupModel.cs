using System.Collections.ObjectModel;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Diagnostics;

namespace DalveTra.MeteoStation.Mobile.Models;

/// <summary>
/// A station's network setup in progress: the station, when it last transmitted before the setup,
/// what was checked since (its transmission status), and a trace of what happened (the log the
/// wizard shows and copies).
/// </summary>
public class NetworkSetupModel
{
    /// <summary>
    /// One line of the setup trace.
    /// </summary>
    public class TraceEvent
    {
        public DateTimeOffset Timestamp { get; set; }
        public string Group { get; set; }
        public string Message { get; set; }

        public override string ToString() => $"{Timestamp:O} [{Group}] {Message}";
    }

    public DeviceConfigurationSummary Device { get; set; }

    /// <summary>
    /// The station's last transmission before the setup started.
    /// </summary>
    public DateTimeOffset? InitialTransmissionTimestamp { get; set; }

    public ObservableCollection<TraceEvent> Log { get; } = new();

    /// <summary>
    /// The latest signal reading of the last check (quality, capacity, alert level).
    /// </summary>
    public Transmission.Rssi TransmissionStatus { get; private set; }

    /// <summary>
    /// The last check found a transmission newer than the moment it was asked for.
    /// </summary>
    public bool HasNewTransmission { get; private set; }

    public void Trace(string message, string group)
    {
        Log.Add(new TraceEvent { Timestamp = DateTimeOffset.Now, Group = group, Message = message });
    }

    /// <summary>
    /// Asks up to <paramref name="attempts"/> times, a few seconds apart, whether the station has
    /// transmitted after <paramref name="since"/>; stops at the first new transmission or failed request.
    /// </summary>
    public async Task<StatusModel<Transmission>> CheckTransmissionRepeatedly(DateTimeOffset since, int attempts)
    {
        StatusModel<Transmission> result = null;
        HasNewTransmission = false;
        for (int attempt = 0; attempt < attempts; attempt++)
        {
            if (attempt > 0)
            {
                await Task.Delay(TimeSpan.FromSeconds(5));
            }
            using (var service = new StatusService(TokenServiceHelper.SessionToken))
            {
                result = await service.Transmission(Device.DeviceID);
            }
            Trace($"Transmission check {attempt + 1}/{attempts}: {(result.Success ? "ok" : result.Message)}", "Verify");
            if (!result.Success)
            {
                break;
            }
            var latest = result.Data?.RSSI?.OrderByDescending(x => x.Key).FirstOrDefault();
            if (latest?.Value != null)
            {
                TransmissionStatus = latest.Value.Value;
            }
            if (latest != null && latest.Value.Key > since
                && (!InitialTransmissionTimestamp.HasValue || latest.Value.Key > InitialTransmissionTimestamp.Value))
            {
                HasNewTransmission = true;
                break;
            }
        }
        return result;
    }
}
