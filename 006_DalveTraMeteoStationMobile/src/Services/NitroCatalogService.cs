/*
 * Fetches the crop variety and field location catalogs through the base service's cache-or-network
 * lookup. The TTLs table gives each catalog URL its own cache lifetime.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.Services
{
	using Web.Models.Nitro;

	internal class NitroCatalogService : BaseService
	{
		/// <summary>
		/// Per-URL cache lifetimes overriding the base table: variety definitions are kept 365 days
		/// and field locations 100 days. A URL missing here gets whatever the base class applies.
		/// </summary>
		protected override Dictionary<string, TimeSpan> TTLs { get; } =
			new Dictionary<string, TimeSpan>()
			{
				{ Urls.NitroCatalog_Variety, TimeSpan.FromDays(365.0) },
				{ Urls.NitroCatalog_Location, TimeSpan.FromDays(100.0) }
			};

		public NitroCatalogService(string token) : base(token)
		{
		}

		/// <summary>
		/// returns a list with Crop varieties and a derived type and descriptions
		/// </summary>
		public async Task<StatusModel<IEnumerable<CropVarietyDefinition>>> GetVarieties()
		{
			return await GetServiceOrCacheAsync<IEnumerable<CropVarietyDefinition>>(Urls.NitroCatalog_Variety);
		}

		public async Task<StatusModel<IEnumerable<FertilizedField>>> GetLocations()
		{
			return await GetServiceOrCacheAsync<IEnumerable<FertilizedField>>(Urls.NitroCatalog_Location);
		}
	}
}
