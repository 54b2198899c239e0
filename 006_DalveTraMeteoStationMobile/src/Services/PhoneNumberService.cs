/*
 * Gives the phone-number regions supported by the server and maps between region codes and country
 * dialling codes using that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Settings;

namespace DalveTra.MeteoStation.Mobile.Services
{
    class PhoneNumberService : BaseService
    {
        public PhoneNumberService()
        {
            // No token is passed to the base service here, and the cache expiration is set to 120
            // days.
            cacheExpiration = TimeSpan.FromDays(120);
        }

        public async Task<IEnumerable<PhoneNumberRegion>> GetSupportedRegions()
        {
            // A null response or null Data yields an empty sequence, so the lookups below never
            // get null.
            return (await GetAsync<IEnumerable<PhoneNumberRegion>>(Urls.PhoneNumber_Regions, true))?.Data
                ?? Enumerable.Empty<PhoneNumberRegion>();
        }

        public async Task<string> GetRegionCodeForCountryCode(int countryCallingCode)
        {
            var phoneRegions = await GetSupportedRegions();
            // Each lookup fetches the region list again, and the first region with a matching dial
            // code wins; null if none matches.
            return phoneRegions.FirstOrDefault(x => x.DialCode == countryCallingCode)?.RegionCode;
        }

        public async Task<int?> GetCountryCodeForRegion(string regionCode)
        {
            var phoneRegions = await GetSupportedRegions();
            // Returns null when no region has this exact code; the comparison is ordinal and
            // case-sensitive.
            return phoneRegions.FirstOrDefault(x => x.RegionCode== regionCode)?.DialCode;
        }
    }
}
