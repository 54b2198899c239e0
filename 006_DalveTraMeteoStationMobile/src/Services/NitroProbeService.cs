/*
 * Wraps the nitrogen probe endpoints as GET or POST calls through the base service: probe index,
 * single probe summary, nearest fields along a path, development stage, and creating or editing
 * recommendations. Private generators build fake probe lists and field groups. GetMeasurementData
 * fetches real latest measures from MeteoStationService and puts measures derived from the probe's
 * recommendations in front of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Models;

namespace DalveTra.MeteoStation.Mobile.Services
{
	using Web.Models.Nitro;
	using Models.Measurement;

	internal class NitroProbeService : BaseService
	{
		public NitroProbeService(string token) : base(token)
		{
		}

		/// <summary>
		/// After a one-second delay builds ten probes with IDs 1 to 10. Even IDs are accessible and
		/// the area is ID×10, so probe 3 has area 30 and is not accessible. Each probe has three
		/// recommendations dated 33, 15 and 1 days back, sorted oldest first.
		/// </summary>
		private async Task<StatusModel<IEnumerable<ProbeLocation>>> IndexMock()
		{
			await Task.Delay(1000);

			return new StatusModel<IEnumerable<ProbeLocation>>(
				Enumerable.Range(1, 10).Select(x => new ProbeLocation()
				{
					ID = x,
					IsAccessible = x % 2 == 0,
					Field = new FertilizedField()
					{
						Area = x * 10,
						CropVariety = new Web.Models.CropVarietyDefinition()
						{
							Type = Web.Models.Enum.CropType.GRASS,
							Variety = Web.Models.Enum.CropVariety.Avenue,
							InternationalName = "Avenue",
							LocalizedName = "Avenue"
						}
					},
					Recommendations = new[]
					{
						new NitrogenRecommendation()
						{
							// All three recommendations of a probe share one coordinate derived
							// from its ID.
							Location = GenerateLocation(x),
							Timestamp = DateTime.Now.AddDays(-1.0),
							Value = 5.0
						},
						new NitrogenRecommendation()
						{
							Location = GenerateLocation(x),
							Timestamp = DateTime.Now.AddDays(-15.0),
							Value = 7.0
						},
						new NitrogenRecommendation()
						{
							Location = GenerateLocation(x),
							Timestamp = DateTime.Now.AddDays(-33.0),
							Value = 3.5
						}
					}
					.OrderBy(z => z.Timestamp)
					.ToArray()
				}),
				false
				);
		}

		/// <summary>
		/// Recommendations and applications are keyed by timestamp, so ToDictionary throws if two
		/// recommendations share one. Each application is the recommendation value times 1.2, e.g.
		/// 5.0 becomes 6.0; a null value throws at .Value.
		/// </summary>
		private async Task<StatusModel<DashboardModel>> MockMeasurementData(ProbeLocation probeLocation)
		{
			StatusModel<DashboardModel> realData;
			// The helper service uses this instance's bearer token and is disposed as soon as the
			// call returns.
			using (MeteoStationService service = new MeteoStationService(BearerToken))
			{
				realData = await service.GetLatestMeasures(probeLocation.ID);
			}

			System.Collections.Generic.IEnumerable<Models.Measurement.IMeasureModel> recommendations = Models.Probe.ProbeMeasureModel.FromHistory(
				new Web.Models.Nitro.FieldProbeSummary()
				{
					ID = probeLocation.ID,
					Field = probeLocation.Field,
					Recommendations = probeLocation.Recommendations.ToDictionary(x => x.Timestamp, x => x.Value),
					Applications = probeLocation.Recommendations.ToDictionary(x => x.Timestamp, x => x.Value.Value * 1.2),
				},
				DateTimeOffset.Now, false, false);

			// Derived measures are placed before any real ones.
			if (realData.Data?.Measures != null)
				realData.Data.Measures = recommendations.Concat(realData.Data?.Measures).ToArray();
			else
			{
				// With no data in the response a fresh dashboard is created, so the result always
				// carries the derived measures even when the real call failed.
				if (realData.Data == null)
					realData.Data = new DashboardModel();

				realData.Data.Measures = recommendations.ToArray();
						
			}
			return realData;
		}

		/// <summary>
		/// Casts 1 to 10 to CropVariety to make ten fields, each seeded 10×ID days ago. They form
		/// four groups: distance holds one blank field, variety the first field, crop type the next
		/// three, and management the remaining six.
		/// </summary>
		private async Task<StatusModel<IEnumerable<Web.Models.Nitro.FieldAssociationGroup>>> QueryNearestMock()
		{
			await Task.Delay(1000);

			var fields = Enumerable.Range(1, 10)
				.Select(x => (Web.Models.Enum.CropVariety)x)
				.Select(x => new Web.Models.Nitro.FertilizedField()
				{
					ID = (int)x,
					Area = (int)x * 10,
					CropVariety = new Web.Models.CropVarietyDefinition()
					{
						Type = Web.Models.Enum.CropType.GRASS,
						Variety = x,
						InternationalName = x.ToString(),
						LocalizedName = x.ToString()
					},
					SeedingDate = DateTime.Now.AddDays(-10 * (int)x),
					Name = x.ToString()
				});
			return new StatusModel<IEnumerable<Web.Models.Nitro.FieldAssociationGroup>>(
				new[]
				{
					new Web.Models.Nitro.FieldAssociationGroup(Web.Models.Nitro.FieldAssociationGroup.Key.Distance, Enumerable.Repeat(new Web.Models.Nitro.FertilizedField(), 1)),
					new Web.Models.Nitro.FieldAssociationGroup(Web.Models.Nitro.FieldAssociationGroup.Key.Variety, fields.Take(1)),
					new Web.Models.Nitro.FieldAssociationGroup(Web.Models.Nitro.FieldAssociationGroup.Key.CropType, fields.Skip(1).Take(3)),
					new Web.Models.Nitro.FieldAssociationGroup(Web.Models.Nitro.FieldAssociationGroup.Key.Management, fields.Skip(4))
				},
				false
				);
		}

		/// <summary>
		/// Moves 0.1 degree south and west per step from 42/24, e.g. x = 3 gives latitude 41.7 and
		/// longitude 23.7.
		/// </summary>
		private static Web.Models.Location GenerateLocation(int x)
		{
			return new Web.Models.Location()
			{
				Latitude = 42M - x * 0.1M,
				Longitude = 24M - x * 0.1M
			};
		}

		public async Task<StatusModel<IEnumerable<Web.Models.Nitro.FieldAssociationGroup>>> QueryNearest(IEnumerable<Web.Models.Location> path)
		{
			return await PostAsync<IEnumerable<Web.Models.Nitro.FieldAssociationGroup>>(Urls.NitroProbe_Nearest, path);
		}

		public async Task<StatusModel<Web.Models.Nitro.DevelopmentStageResponse>> QueryStage(Web.Models.Nitro.DevelopmentStageRequest request)
		{
			return await PostAsync<Web.Models.Nitro.DevelopmentStageResponse>(Urls.NitroProbe_Stage, request);
		}

		public async Task<StatusModel<IEnumerable<ProbeLocation>>> Index(bool noCache = false)
		{
			// The flag is inverted before being passed, so the default call passes true to
			// GetAsync.
			return await GetAsync<IEnumerable<ProbeLocation>>(Urls.NitroProbe_Index, !noCache);
		}

		public async Task<StatusModel<Web.Models.Nitro.FieldProbeSummary>> Get(int probeID)
		{
			return await GetAsync<Web.Models.Nitro.FieldProbeSummary>(Urls.NitroProbe_Get, probeID);
		}

		public async Task<StatusModel<Web.Models.Nitro.NitrogenRecommendation>> Create(Web.Models.Nitro.NitrogenRecommendationRequest request)
		{
			var retVal = await PostAsync<Web.Models.Nitro.NitrogenRecommendation>(Urls.NitroProbe_Create, request);
			// When the server leaves FieldID null, the request's FieldID is copied in so callers
			// can match the result to its field.
			if (retVal.Data != null)
				retVal.Data.FieldID = retVal.Data.FieldID ?? request.FieldID;
			return retVal;
		}

		public async Task<StatusModel<Web.Models.Nitro.NitrogenRecommendation>> Edit(Web.Models.Nitro.NitrogenRecommendationRequest request)
		{
			var retVal = await PostAsync<Web.Models.Nitro.NitrogenRecommendation>(Urls.NitroProbe_Edit, request);
			// Same FieldID fallback as Create.
			if (retVal.Data != null)
				retVal.Data.FieldID = retVal.Data.FieldID ?? request.FieldID;
			return retVal;
		}

		public async Task<StatusModel<DashboardModel>> GetMeasurementData(ProbeLocation probeLocation)
		{
			// Results come from MockMeasurementData, which mixes real measures with ones derived
			// from recommendations.
			return await MockMeasurementData(probeLocation);
		}
	}
}
