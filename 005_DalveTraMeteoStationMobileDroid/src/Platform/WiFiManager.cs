/*
 * Connects the phone to a station's access point through an Android Wi-Fi network request, and
 * binds the whole process to that network while it lasts. Request registers a RequestCallback. Its
 * OnAvailable, OnLost and OnUnavailable update the shared callback and network fields and raise
 * the events, and Suspend unregisters the callback and unbinds. Those two fields carry the state:
 * a callback without a network means a request is pending, and a network means connected. Gateway
 * and SSID return null unless connected.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;

using DalveTra.MeteoStation.Mobile.Platform;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    /// <summary>
    /// Joins a station's access point with a Wi-Fi network request (Android 10 and later) and binds
    /// the process to it, so that the setup portal at its gateway is reached through it.
    /// </summary>
    public class WiFiManager : IWiFiManager
    {
        public event EventHandler<string> Available;
        public event EventHandler<bool> Link;
        public event EventHandler<string> Lost;
        public event EventHandler<string> Unavailable;
        public event EventHandler<string> Trace;

        private readonly ConnectivityManager connectivityManager;
        private readonly WifiManager wifiManager;
        private RequestCallback callback;
        private Network network;

        public WiFiManager()
        {
            connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);
            wifiManager = (WifiManager)Application.Context.GetSystemService(Context.WifiService);
        }

        /// <summary>
        /// Returns null when no network is held, even if the phone is on some other Wi-Fi.
        /// </summary>
        public string Gateway => network == null ? null : FormatAddress(wifiManager.DhcpInfo.Gateway);

        /// <summary>
        /// Android reports the SSID wrapped in double quotes, which Trim removes.
        /// </summary>
        public string SSID => network == null ? null : wifiManager.ConnectionInfo?.SSID?.Trim('"');

        public bool IsConnected => network != null;

        public bool IsRequesting => callback != null && network == null;

        public bool IsRequestingSupported => Build.VERSION.SdkInt >= BuildVersionCodes.Q;

        public void Request(string ssid, bool isPrefix = true, int timeout = 0)
        {
            // Drops any earlier request first, so at most one callback is registered and the
            // process is unbound before a new network is sought.
            Suspend();

            var specifier = new WifiNetworkSpecifier.Builder();
            if (isPrefix)
            {
                // With isPrefix, any access point whose SSID starts with ssid matches; for
                // example, "ST" matches "ST-0042".
                specifier.SetSsidPattern(new PatternMatcher(ssid, Pattern.Prefix));
            }
            else
            {
                specifier.SetSsid(ssid);
            }

            // The station's access point has no internet, so the request must not ask for it.
            var request = new NetworkRequest.Builder()
                .AddTransportType(TransportType.Wifi)
                .RemoveCapability(NetCapability.Internet)
                .SetNetworkSpecifier(specifier.Build())
                .Build();

            callback = new RequestCallback(this, ssid);
            Trace?.Invoke(this, $"Request {ssid} (prefix: {isPrefix}, timeout: {timeout} ms)");
            // With a positive timeout, Android calls OnUnavailable if no match appears within that
            // many milliseconds. With zero or less, the request stays pending until Suspend.
            if (timeout > 0)
            {
                connectivityManager.RequestNetwork(request, callback, timeout);
            }
            else
            {
                connectivityManager.RequestNetwork(request, callback);
            }
        }

        public Task<bool> CheckConnectionAsync()
        {
            return Task.FromResult(IsConnected);
        }

        /// <summary>
        /// Drops the request and leaves its network.
        /// </summary>
        public void Suspend()
        {
            if (callback != null)
            {
                connectivityManager.BindProcessToNetwork(null);
                connectivityManager.UnregisterNetworkCallback(callback);
                callback = null;
                network = null;
            }
        }

        private static string FormatAddress(int address)
        {
            // DhcpInfo packs the address little-endian.
            return $"{address & 0xff}.{(address >> 8) & 0xff}.{(address >> 16) & 0xff}.{(address >> 24) & 0xff}";
        }

        private class RequestCallback : ConnectivityManager.NetworkCallback
        {
            private readonly WiFiManager owner;
            private readonly string ssid;

            public RequestCallback(WiFiManager owner, string ssid)
            {
                this.owner = owner;
                this.ssid = ssid;
            }

            public override void OnAvailable(Network network)
            {
                owner.network = network;
                // Link reports whether binding the process to the new network succeeded.
                owner.Link?.Invoke(owner, owner.connectivityManager.BindProcessToNetwork(network));
                owner.Available?.Invoke(owner, owner.SSID ?? ssid);
            }

            public override void OnLost(Network network)
            {
                // SSID is read before network is cleared, because it returns null once network is
                // null. When it is unavailable, the requested ssid stands in, and that is only a
                // prefix when isPrefix is set.
                var lost = owner.SSID ?? ssid;
                owner.connectivityManager.BindProcessToNetwork(null);
                owner.network = null;
                owner.Lost?.Invoke(owner, lost);
            }

            public override void OnUnavailable()
            {
                // Only the callback reference is cleared here, so IsRequesting turns false and a
                // later Suspend does nothing for this request.
                owner.callback = null;
                owner.Unavailable?.Invoke(owner, ssid);
            }
        }
    }
}
