/*
 * Read-only device facts supplied per platform: operating system, model, screen density and size,
 * application version and code, and whether safe areas are supported.
 */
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
    }
}
