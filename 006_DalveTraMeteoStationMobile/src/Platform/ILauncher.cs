/*
 * Opens a settings screen chosen by the nested Uri enum, which shadows System.Uri inside this
 * interface.
 */
using System;
namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface ILauncher
    {
        enum Uri
        {
            SettingsWiFi = 1,
            SettingsBluetooth = 2,
            SettingsGPS = 3
        }

        void Launch(Uri uri);
    }
}
