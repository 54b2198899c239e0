// Stand-in for Android.Net's network requests (ConnectivityManager, NetworkRequest), Android.Net.Wifi (WifiManager, WifiNetworkSpecifier) and Android.OS.PatternMatcher: the access points in range are read from the METEOBOT_WIFI_NETWORKS setting ("ssid=gateway;..."); joining or leaving one changes the phone's connectivity, told as Android's connectivity broadcast.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Android.Net.Wifi;
using Android.OS;

namespace Android.OS
{
    public enum Pattern { Literal = 0, Prefix = 1, SimpleGlob = 2, AdvancedGlob = 3 }

    public class PatternMatcher : Java.Lang.Object
    {
        public PatternMatcher(string pattern, Pattern type) { Path = pattern; Type = type; }
        public string Path { get; }
        public Pattern Type { get; }
        public bool Match(string str) => str != null && (Type == Pattern.Prefix ? str.StartsWith(Path, StringComparison.Ordinal) : str == Path);
    }
}

namespace Android.Net
{
    public enum TransportType { Cellular = 0, Wifi = 1, Bluetooth = 2, Ethernet = 3 }
    public enum NetCapability { Internet = 12, NotRestricted = 13, Validated = 16 }

    public class NetworkSpecifier : Java.Lang.Object { }

    /// <summary>A network the phone joined: an access point in range and its gateway.</summary>
    public class Network : Java.Lang.Object
    {
        internal Network(string ssid, string gateway) { Ssid = ssid; Gateway = gateway; }
        internal string Ssid { get; }
        internal string Gateway { get; }
        public override string ToString() => Ssid;
    }

    public class NetworkRequest : Java.Lang.Object
    {
        internal NetworkSpecifier Specifier { get; private set; }

        public class Builder : Java.Lang.Object
        {
            private readonly NetworkRequest result = new NetworkRequest();
            public Builder AddTransportType(TransportType transportType) => this;
            public Builder RemoveCapability(NetCapability capability) => this;
            public Builder SetNetworkSpecifier(NetworkSpecifier networkSpecifier) { result.Specifier = networkSpecifier; return this; }
            public NetworkRequest Build() => result;
        }
    }

    /// <summary>Joins a requested access point when one in range matches, else reports it unavailable after the time-out.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public class NetworkCallback : Java.Lang.Object
        {
            public virtual void OnAvailable(Network network) { }
            public virtual void OnLost(Network network) { }
            public virtual void OnUnavailable() { }
        }

        /// <summary>What the phone is linked through, as MAUI's Connectivity reads it.</summary>
        internal enum Link { None, Local, Internet }

        /// <summary>
        /// The phone's own Wi-Fi (with internet) until the app joins a requested access point: the phone
        /// has one Wi-Fi radio, so it leaves its own network, and a station's access point has no
        /// internet. After the app leaves it, Android reconnects to the saved network a moment later.
        /// </summary>
        internal static Link Current { get; private set; } = Link.Internet;

        /// <summary>Android's CONNECTIVITY_ACTION broadcast: told after each change of <see cref="Current"/>.</summary>
        internal static event Action LinkChanged;

        private static readonly TimeSpan ReconnectDelay = TimeSpan.FromSeconds(1);

        private static void ChangeLink(Link link)
        {
            if (Current == link)
                return;
            Current = link;
            Console.WriteLine($"[wifi] connectivity: {link}");
            LinkChanged?.Invoke();
        }

        private readonly Dictionary<NetworkCallback, Network> requests = new Dictionary<NetworkCallback, Network>();

        public Network BoundNetworkForProcess { get; private set; }

        /// <summary>The access points in range, from the setting ("ssid=gateway;...").</summary>
        internal static IEnumerable<Network> InRange()
            => (System.Environment.GetEnvironmentVariable("METEOBOT_WIFI_NETWORKS") ?? string.Empty)
                .Split(';', StringSplitOptions.RemoveEmptyEntries)
                .Select(e => e.Split('=', 2))
                .Select(p => new Network(p[0].Trim(), p.Length > 1 ? p[1].Trim() : null));

        public void RequestNetwork(NetworkRequest request, NetworkCallback networkCallback) => RequestNetwork(request, networkCallback, 0);

        public void RequestNetwork(NetworkRequest request, NetworkCallback networkCallback, int timeoutMs)
        {
            var specifier = request.Specifier as WifiNetworkSpecifier;
            var network = InRange().FirstOrDefault(n => specifier == null || specifier.Matches(n.Ssid));
            Console.WriteLine($"[wifi] request {specifier}: {(network == null ? "none in range" : network.Ssid)}");
            lock (requests)
                requests[networkCallback] = network;
            _ = Task.Run(async () =>
            {
                if (network != null)
                {
                    await Task.Delay(100);
                    if (IsRequested(networkCallback, network))
                    {
                        WifiManager.Joined = network;
                        networkCallback.OnAvailable(network);
                        ChangeLink(Link.Local);
                    }
                }
                else if (timeoutMs > 0)
                {
                    await Task.Delay(timeoutMs);
                    if (IsRequested(networkCallback, null))
                        networkCallback.OnUnavailable();
                }
            });
        }

        private bool IsRequested(NetworkCallback networkCallback, Network network)
        {
            lock (requests)
                return requests.TryGetValue(networkCallback, out var requested) && requested == network;
        }

        /// <summary>Leaves the requested network (no OnLost, as on a phone); the phone goes back to its own Wi-Fi.</summary>
        public void UnregisterNetworkCallback(NetworkCallback networkCallback)
        {
            Network network;
            lock (requests)
            {
                requests.TryGetValue(networkCallback, out network);
                requests.Remove(networkCallback);
            }
            if (network != null && WifiManager.Joined == network)
            {
                WifiManager.Joined = null;
                Console.WriteLine($"[wifi] left {network.Ssid}");
                ChangeLink(Link.None);
                _ = Task.Run(async () =>
                {
                    await Task.Delay(ReconnectDelay);
                    if (WifiManager.Joined == null)
                        ChangeLink(Link.Internet);
                });
            }
        }

        public bool BindProcessToNetwork(Network network)
        {
            BoundNetworkForProcess = network;
            return true;
        }
    }
}

namespace Android.Net.Wifi
{
    public class WifiNetworkSpecifier : NetworkSpecifier
    {
        private string ssid;
        private PatternMatcher pattern;

        internal bool Matches(string name) => pattern != null ? pattern.Match(name) : name == ssid;

        public override string ToString() => pattern != null ? pattern.Path + "*" : ssid;

        public class Builder : Java.Lang.Object
        {
            private readonly WifiNetworkSpecifier result = new WifiNetworkSpecifier();
            public Builder SetSsid(string ssid) { result.ssid = ssid; return this; }
            public Builder SetSsidPattern(PatternMatcher ssidPattern) { result.pattern = ssidPattern; return this; }
            public WifiNetworkSpecifier Build() => result;
        }
    }

    public class WifiInfo : Java.Lang.Object
    {
        /// <summary>The name in quotes, or "&lt;unknown ssid&gt;" when not joined, as on a phone.</summary>
        public string SSID { get; internal set; }
    }

    public class DhcpInfo : Java.Lang.Object
    {
        /// <summary>IPv4 address in network byte order packed little-endian, as Android gives it.</summary>
        public int Gateway { get; internal set; }
    }

    public class WifiManager : Java.Lang.Object
    {
        internal static Network Joined { get; set; }

        public WifiInfo ConnectionInfo => new WifiInfo { SSID = Joined == null ? "<unknown ssid>" : "\"" + Joined.Ssid + "\"" };

        public DhcpInfo DhcpInfo
            => new DhcpInfo { Gateway = Joined?.Gateway != null && IPAddress.TryParse(Joined.Gateway, out var ip) ? BitConverter.ToInt32(ip.GetAddressBytes(), 0) : 0 };
    }
}
