/*
 * Declares Wi-Fi connection state (Gateway, SSID, connection and request flags), a Request call
 * taking an SSID with isPrefix defaulting to true and timeout to 0, an async connection check,
 * Suspend, and events carrying strings or a bool.
 */
using System;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IWiFiManager
    {
        event EventHandler<string> Available;
        event EventHandler<bool> Link;
        event EventHandler<string> Lost;
        event EventHandler<string> Unavailable;
        event EventHandler<string> Trace;

        string Gateway { get; }
        string SSID { get; }
        bool IsConnected { get; }
        bool IsRequesting { get; }
        bool IsRequestingSupported { get; }

        void Request(string ssid, bool isPrefix = true, int timeout = 0);
        Task<bool> CheckConnectionAsync();
        void Suspend();
    }
}
