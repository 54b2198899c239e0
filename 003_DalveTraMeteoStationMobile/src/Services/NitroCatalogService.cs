/*
 * Fetches catalog lists of crop varieties, fertilized-field locations and farms. Each list goes
 * through BaseService.GetServiceOrCacheAsync, keyed by its URL, and comes back wrapped in a
 * StatusModel.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Nitro;

namespace DalveTra.MeteoStation.Mobile.Services
{
    internal class NitroCatalogService : BaseService
    {
        /// <summary>
        /// Cache lifetimes per URL, read by the base class: 365 days for varieties and 100 days for
        /// locations.
        /// </summary>
        protected override Dictionary<string, TimeSpan> TTLs { get; } = new()
        {
            { Urls.NitroCatalog_Variety, TimeSpan.FromDays(365) },
            { Urls.NitroCatalog_Location, TimeSpan.FromDays(100) }

        };
        /// <summary>
        /// The token is passed unchanged to BaseService.
        /// </summary>
        public NitroCatalogService(string token) : base(token) { }

        public async Task<StatusModel<IEnumerable<CropVarietyDefinition>>> GetVarieties()
        {
            return await GetServiceOrCacheAsync<IEnumerable<CropVarietyDefinition>>(Urls.NitroCatalog_Variety);
        }

        public async Task<StatusModel<IEnumerable<FertilizedField>>> GetLocations()
        {
            return await GetServiceOrCacheAsync<IEnumerable<FertilizedField>>(Urls.NitroCatalog_Location);
        }

        public async Task<StatusModel<IEnumerable<Farm>>> GetFarms()
        {
            // Urls.NitroCatalog_Farm has no entry in TTLs.
            return await GetServiceOrCacheAsync<IEnumerable<Farm>>(Urls.NitroCatalog_Farm);
        }


    }
}
