/*
 * Looks up phone-number regions from the server and maps between country calling codes and region
 * codes in both directions. Both lookups reuse the full region list from GetSupportedRegions, so
 * each one depends on that list's cached result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Web.Models.Settings;

namespace DalveTra.MeteoStation.Mobile.Services;

internal class PhoneNumberService : BaseService
{
    public PhoneNumberService()
    {
        // The region list changes rarely, so cached results are kept for 120 days.
        cacheExpiration = TimeSpan.FromDays(120);
    }

    /// <summary>
    /// Gets a list of data needed to render phone numbers with regions, eg country calling code
    /// </summary>
    public async Task<IEnumerable<PhoneNumberRegion>> GetSupportedRegions()
    {
        var serviceResult = await GetAsync<IEnumerable<PhoneNumberRegion>>(Urls.PhoneNumber_Regions, true);

        // An empty list is returned instead of null when no result or data comes back.
        return serviceResult?.Data ?? Enumerable.Empty<PhoneNumberRegion>();
    }

    public async Task<string?> GetRegionCodeForCountryCode(int countryCallingCode)
    {
        // Returns the first region in list order with this dial code, or null when none matches.
        return (await GetSupportedRegions())
            .FirstOrDefault(x => x.DialCode == countryCallingCode)?
            .RegionCode;
    }

    public async Task<int?> GetCountryCodeForRegion(string regionCode)
    {
        return (await GetSupportedRegions())
            .FirstOrDefault(x => x.RegionCode == regionCode)?
            .DialCode;
    }
}
