using DalveTra.MeteoStation.Mobile.Platform;

namespace DalveTra.MeteoStation.Mobile.Services;

/// <summary>
/// Connects the phone to a station's access point and follows the setup through its stages: free
/// (no request), requesting the access point, captive (the station's setup portal is reachable at the
/// network gateway) and leaving (the portal saved the settings and the station leaves access point mode).
/// A stage that lasts longer than its request's time-out is reported as stale.
/// </summary>
public class ConnectionSetupService : IDisposable
{
    public enum Stages
    {
        Free,
        Requesting,
        Captive,
        Leaving,
    }

    public class StageChangedEventArgs : EventArgs
    {
        public Stages Old { get; }
        public Stages New { get; }

        public StageChangedEventArgs(Stages oldStage, Stages newStage)
        {
            Old = oldStage;
            New = newStage;
        }
    }

    private static readonly HttpClient portalClient = new HttpClient();
    private CancellationTokenSource staleness;
    private Stages stage = Stages.Free;
    private bool disposed;

    public event EventHandler<StageChangedEventArgs> StageChanged;
    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    public event EventHandler<Stages> StalenessDetected;

    public IWiFiManager WiFiManager { get; }

    public IConnectivity Connectivity { get; }

    public Stages Stage => stage;

    /// <summary>
    /// The phone opens the captive portal by itself (the app then does not open it).
    /// </summary>
    public bool IsCaptivePortalManaged => false;

    public bool IsCheckingCaptivePortal { get; private set; }

    /// <summary>
    /// The phone is on the station's access point, in its setup portal.
    /// </summary>
    public bool IsInCaptivePortal => stage == Stages.Captive;

    /// <summary>
    /// The station's setup portal, at the gateway of the network the phone joined.
    /// </summary>
    public string CaptiveUrl => string.IsNullOrWhiteSpace(WiFiManager?.Gateway) ? null : $"http://{WiFiManager.Gateway}/";

    public ConnectionSetupService(IWiFiManager wiFiManager)
    {
        WiFiManager = wiFiManager;
        Connectivity = Microsoft.Maui.Networking.Connectivity.Current;
        Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        if (WiFiManager != null)
        {
            WiFiManager.Available += WiFiManager_Available;
            WiFiManager.Lost += WiFiManager_Lost;
            WiFiManager.Unavailable += WiFiManager_Unavailable;
        }
    }

    /// <summary>
    /// Asks the phone to join the access point <paramref name="ssid"/>; the request is stale after
    /// <paramref name="timeout"/>.
    /// </summary>
    public void Request(string ssid, bool isPrefix, TimeSpan timeout)
    {
        ChangeStage(Stages.Requesting);
        WiFiManager?.Request(ssid, isPrefix, (int)timeout.TotalMilliseconds);
        WatchStaleness(Stages.Requesting, timeout);
    }

    /// <summary>
    /// Tries up to <paramref name="attempts"/> times, each within <paramref name="timeoutSeconds"/>,
    /// to reach the setup portal.
    /// </summary>
    public async Task<bool> IsCaptivePortalReachable(int attempts, int timeoutSeconds)
    {
        IsCheckingCaptivePortal = true;
        try
        {
            for (int attempt = 0; attempt < attempts && !disposed; attempt++)
            {
                var url = CaptiveUrl;
                if (url != null)
                {
                    try
                    {
                        using var cancellation = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds));
                        using var response = await portalClient.GetAsync(url, cancellation.Token);
                        return true;
                    }
                    catch (Exception)
                    {
                    }
                }
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
            return false;
        }
        finally
        {
            IsCheckingCaptivePortal = false;
        }
    }

    private async void WiFiManager_Available(object sender, string ssid)
    {
        if (stage == Stages.Requesting && await IsCaptivePortalReachable(4, 5))
        {
            ChangeStage(Stages.Captive);
            WatchStaleness(Stages.Captive, TimeSpan.FromMinutes(5));
        }
    }

    private void WiFiManager_Lost(object sender, string ssid)
    {
        // Losing the access point while in the portal means the station took its new settings.
        if (stage == Stages.Captive)
        {
            ChangeStage(Stages.Leaving);
        }
        if (stage == Stages.Leaving)
        {
            ChangeStage(Stages.Free);
        }
    }

    private void WiFiManager_Unavailable(object sender, string ssid)
    {
        if (stage == Stages.Requesting)
        {
            ChangeStage(Stages.Free);
        }
    }

    private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
    {
        ConnectivityChanged?.Invoke(this, e);
    }

    private void ChangeStage(Stages newStage)
    {
        var oldStage = stage;
        stage = newStage;
        StageChanged?.Invoke(this, new StageChangedEventArgs(oldStage, newStage));
    }

    private void WatchStaleness(Stages watched, TimeSpan timeout)
    {
        staleness?.Cancel();
        staleness = new CancellationTokenSource();
        var token = staleness.Token;
        _ = Task.Run(async () =>
        {
            try
            {
                await Task.Delay(timeout, token);
                if (stage == watched && !disposed)
                {
                    StalenessDetected?.Invoke(this, watched);
                }
            }
            catch (TaskCanceledException)
            {
            }
        });
    }

    public void Dispose()
    {
        disposed = true;
        staleness?.Cancel();
        Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        if (WiFiManager != null)
        {
            WiFiManager.Available -= WiFiManager_Available;
            WiFiManager.Lost -= WiFiManager_Lost;
            WiFiManager.Unavailable -= WiFiManager_Unavailable;
            WiFiManager.Suspend();
        }
    }
}
