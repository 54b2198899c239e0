/*
 * Posts recommendation queries to the probe query endpoint. It also reads the list of pending
 * recommendation requests kept in the Akavache cache under pendingKey.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache;
using DalveTra.MeteoStation.Mobile.Models;

namespace DalveTra.MeteoStation.Mobile.Services
{
	using Web.Models.Nitro;

	internal class NitrogenRecommendationService : BaseService
	{
		public static readonly string pendingKey = "NitrogenRecommendationRequest_Pending";

		public NitrogenRecommendationService(string token) : base(token)
		{
		}

		public async Task<StatusModel<NitrogenRecommendation>> Query(NitrogenRecommendationRequest request)
		{
			return await PostAsync<NitrogenRecommendation>(Urls.NitroProbe_Query, request);
		}

		public async Task<IEnumerable<NitrogenRecommendationRequest>> Pending()
		{
			try
			{
				// A missing key means nothing is pending, so an empty list is returned instead of
				// the exception.
				return await cache.GetObject<IEnumerable<NitrogenRecommendationRequest>>(pendingKey);
			}
			catch (KeyNotFoundException)
			{
				return new List<NitrogenRecommendationRequest>();
			}
		}
	}
}
