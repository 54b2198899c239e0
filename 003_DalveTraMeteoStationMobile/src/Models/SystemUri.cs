/*
 * System settings screens (Wi-Fi, Bluetooth, GPS) that ILauncher.Launch accepts.
 */
namespace DalveTra.MeteoStation.Mobile.Models
{
    public enum SystemUri
    {
        SettingsWiFi = 1,
        SettingsBluetooth = 2,
        SettingsGPS = 3,
    }
}
