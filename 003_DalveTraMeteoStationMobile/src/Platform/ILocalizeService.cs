/*
 * Reads and sets the app culture, and gives country names by code and the current region code.
 */
using System.Globalization;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface ILocalizeService
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale(CultureInfo ci);
        string GetCountryName(string countryCode);
        string GetCurrentRegionCode();
    }
}
