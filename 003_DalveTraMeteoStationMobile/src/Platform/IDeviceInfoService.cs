/*
 * Platform details about the device and app: OS and model names, screen density and size, the
 * application version and code, and safe-area support. It also provides a timer that invokes a
 * callback at an interval.
 */
using System;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IDeviceInfoService
    {
        string Platform { get; }
        string OSName { get; }
        string OSVersion { get; }
        string DeviceModel { get; }
        float ScreenDensity { get; }
        float ScreenHeight { get; }
        float ScreenWidth { get; }
        string ApplicationVersion { get; }
        long ApplicationVersionCode { get; }
        bool SupportsSafeArea { get; }
        void StartTimer(TimeSpan interval, Func<bool> callback);
    }
}
