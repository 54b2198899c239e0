/*
 * Keeps nitrogen recommendation requests usable offline. Each request is first sent through
 * NitroProbeService, and if the call fails it is written to the local cache as pending, to be sent
 * later by SendPending or dropped by DeletePending. Successful server replies are folded into the
 * cached ProbeLocation of their field, replacing the entry matched by request ID for creates or by
 * recommendation ID for edits. Index and the lookups read probe data through the base class cache
 * policy and overlay pending requests as built locations and recommendations, so lists include
 * unsent work. Save sends an InfoVisibleMessage with true, and DeletePending sends one with false.
 */
using Akavache;
using Newtonsoft.Json;
using DalveTra.MeteoStation.Localization;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models;
using Location = DalveTra.MeteoStation.Web.Models.Location;
using DalveTra.MeteoStation.Web.Models.Nitro;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using CommunityToolkit.Mvvm.Messaging;
using DalveTra.MeteoStation.Mobile.Models.Messages;

namespace DalveTra.MeteoStation.Mobile.Services
{
    internal class NitroCacheService : BaseCacheService
    {
        /// <summary>
        /// Evaluates to "DevelopmentStageResponse.Stages". This is the single cache key under which
        /// StageOrDefault stores and reads the stage dictionary.
        /// </summary>
        static readonly string DevelopmentStagesKey = string.Join(".",
            nameof(DevelopmentStageResponse),
            nameof(DevelopmentStageResponse.Stages)
        );
        public NitroCacheService(string token) : base(token)
        {
        }
        /// <summary>
        /// Counts the pending requests held in the cache, returning 0 when the cache read yields no
        /// data.
        /// </summary>
        public async Task<int> CountPending()
        {
	        var counter = await ReadCacheOrDefaultAsync<NitrogenRecommendationRequest>();
	        return counter.Data?.Count() ?? 0;
        }
        /// <summary>
        /// Removes every pending request one by one and returns how many were removed. It sends the
        /// false visibility message even when nothing was cached.
        /// </summary>
        public async Task<int> DeletePending()
        {
            int count = 0;
	        // Here a null result means there is nothing cached, so the loop is skipped and 0 is
	        // returned.
	        var cacheModels = await ReadCacheAsync<NitrogenRecommendationRequest>();
            if (cacheModels != null)
            {
                foreach (var cache in cacheModels)
                {
	                await InvalidateAsync<NitrogenRecommendationRequest>(cache.Data);
	                count++;
                }
            }
            WeakReferenceMessenger.Default.Send(new InfoVisibleMessage(false));
            return count;
        }
        /// <summary>
        /// Sends each pending request and returns one result per request, failures included. Only
        /// requests that succeeded are removed from the cache, so failed ones stay pending for the
        /// next call.
        /// </summary>
        public async Task<IEnumerable<StatusModel<NitrogenRecommendation>>> SendPending()
        {
            var results = new List<StatusModel<NitrogenRecommendation>>();
            var cacheModels = await ReadCacheOrDefaultAsync<NitrogenRecommendationRequest>();
            if (cacheModels.Data != null)
            {
                NitroProbeService service = new NitroProbeService(BearerToken);
                foreach (var item in cacheModels.Data)
                {
                    if (item.SeedingDate != null)
                    {
                        // Converts the seeding date to local time before the request is sent, as
                        // NearestOrAll does for field seeding dates.
                        item.SeedingDate = item.SeedingDate.Value.ToLocalTime();
                    }
                    // A request that already carries a recommendation is an edit of that server
                    // entry. Any other request is a create.
                    var result = item.HasAssociatedRecommendation ? await service.Edit(item) : await service.Create(item);
                    if (result.Success)
                    {
                        // Removes the sent request from the pending cache and then merges the
                        // server reply into the field's cached location. The match function
                        // follows the choice made above, so an edit replaces the entry with the
                        // same recommendation ID.
                        await InvalidateAsync(item);
                        if (item.HasAssociatedRecommendation)
                            await UpdateProbeCache(item, result.Data, MatchByRecommendation);
                        else
                            await UpdateProbeCache(item, result.Data, MatchByRequest);
                    }
                    results.Add(result);
                }
            }
            return results;
        }
        /// <summary>
        /// Returns the probe locations from the policy read, with pending requests merged in.
        /// IsPending reports whether any pending requests exist.
        /// </summary>
        public async Task<StatusModel<IEnumerable<ProbeLocation>>> Index(bool noCache = false)
        {
            var complete = await GetWithPolicyAsync<ProbeLocation>(Urls.NitroProbe_Index, null, noCache);
            var requests = await ReadCacheAsync<NitrogenRecommendationRequest>() ?? Enumerable.Empty<CacheModel<NitrogenRecommendationRequest>>();
            bool any = requests.Any();
            // A null Data from the policy read is treated as an empty list. Pending requests are
            // merged into this copy, never into the cached list.
            var locations = new List<ProbeLocation>(complete.Data ?? Enumerable.Empty<ProbeLocation>());
                if (any)
                MergeLocations(locations, requests);
            // Since && binds tighter than ||, the result is marked expired either when the policy
            // data is expired or when cached data is shown alongside pending requests. For
            // example, IsExpired false, IsCached true and one pending request gives true.
            bool timedout = complete.IsExpired || complete.IsCached && requests.Any();
            return new StatusModel<IEnumerable<ProbeLocation>>(locations, timedout) { IsExpired = timedout, IsPending = any, TimeStamp = complete.TimeStamp };
        }
        public async Task<CacheModel<NitrogenRecommendationRequest>> GetRequest(string requestID)
        {
            // Looks up a single pending request by its ID and returns null when nothing is found.
            var match = await ReadCacheAsync<NitrogenRecommendationRequest>(requestID);
            return match?.FirstOrDefault();
        }
        /// <summary>
        /// MatchByRequest pairs a recommendation with the request that created it.
        /// MatchByRecommendation pairs it with the server recommendation that a request edits.
        /// </summary>
        static readonly Func<NitrogenRecommendationRequest, NitrogenRecommendation, bool>
            MatchByRequest = (q, r) => r.RequestID == q.ID,
            MatchByRecommendation = (q, r) => r.ID == q.RecommendationID;
        /// <summary>
        /// Searches only the cached location of the field, never the network. When that cache holds
        /// nothing, the returned model has null data, and a missing recommendation ID also gives
        /// null data.
        /// </summary>
        public async Task<CacheModel<NitrogenRecommendation>> GetRecommendation(int fieldID, int recommendationID)
        {
            var cacheOrDefault = await ReadCacheOrDefaultAsync<ProbeLocation>(fieldID.ToString());
            if (cacheOrDefault?.Data?.Any() == true)
            {
                var probeLocation = cacheOrDefault.Data.First();
                return new CacheModel<NitrogenRecommendation>(
                    probeLocation.Recommendations.FirstOrDefault(x => x.ID == recommendationID),
                    cacheOrDefault.TimeStamp
                    );
            }
            return new CacheModel<NitrogenRecommendation>((NitrogenRecommendation)null);
        }
        /// <summary>
        /// Reads a probe summary through the cache policy and keeps only its first element.
        /// </summary>
        public async Task<StatusModel<FieldProbeSummary>> GetProbe(string probeID)
        {
            var cache = await GetWithPolicyAsync<FieldProbeSummary>(Urls.NitroProbe_Get, probeID);
            return StatusModel<FieldProbeSummary>.ToFirstOrDefault(cache);
        }
        /// <summary>
        /// Tries the server query for fields near the path first. If that fails, it falls back to
        /// one group holding every field from Index, sorted by localized crop variety name, then
        /// name, then area.
        /// </summary>
        public async Task<StatusModel<IEnumerable<FieldAssociationGroup>>> NearestOrAll(IEnumerable<Location> path)
        {
            var service = new NitroProbeService(BearerToken);
            var r = await service.QueryNearest(path);
            if (r.Success)
            {
                return r;
            }
            else
            {
                var maybeProbes = await Index();
                if (maybeProbes.Success && maybeProbes.Data != null)
                {
                    var fields = maybeProbes.Data.Select(x => x.Field).OrderBy(x => x.CropVariety?.LocalizedName).ThenBy(x => x.Name).ThenBy(x => x.Area).ToArray();
                    foreach (var field in fields.Where(x => x.SeedingDate != null))
                    {
                        field.SeedingDate = field.SeedingDate.Value.ToLocalTime();
                    }
                    // Passes true as the second constructor argument, as StageOrDefault does when
                    // it returns its cached fallback.
                    return new StatusModel<IEnumerable<FieldAssociationGroup>>(
                        Enumerable.Repeat(new FieldAssociationGroup(FieldAssociationGroup.Key.All, fields), 1),
                        true
                        );
                }
                // When both the query and Index fail, the result is a fresh status with an empty
                // sequence, not null data.
                var empty = StatusModel<IEnumerable<FieldAssociationGroup>>.FromNow();
                empty.Data = Enumerable.Empty<FieldAssociationGroup>();
                return empty;
            }
        }
        /// <summary>
        /// Uses the network first and stores only the Stages dictionary for later use. If the
        /// network fails, it rebuilds a response from that dictionary.
        /// </summary>
        public async Task<StatusModel<DevelopmentStageResponse>> StageOrDefault(DevelopmentStageRequest request)
        {
            var service = new NitroProbeService(BearerToken);
            //First try retrieving from network
            var queryResult = await service.QueryStage(request);
            if (queryResult.Success)
            {
                // The cache is refreshed on every successful query. A null Stages value is stored
                // as it is.
                await cache.SetObject<Dictionary<byte, string>>(DevelopmentStagesKey, queryResult.Data?.Stages);
                return queryResult;
            }
            //Then try retrieving from cache
            try
            {
                var stagesCache = await cache.GetObject<Dictionary<byte, string>>(DevelopmentStagesKey);
                return new StatusModel<DevelopmentStageResponse>(new DevelopmentStageResponse { Stages = stagesCache }, true);
            }
            catch (KeyNotFoundException)
            {
                // Akavache's GetObject throws KeyNotFoundException when the key was never stored.
                // In that case an empty status is returned instead of stage data.
                return new StatusModel<DevelopmentStageResponse>(new StatusModel());
            }
        }
        /// <summary>
        /// Stores the request as pending and signals with true, the counterpart of the false sent
        /// by DeletePending.
        /// </summary>
        public async Task<CacheModel<NitrogenRecommendationRequest>> Save(NitrogenRecommendationRequest request)
        {
	        var result = await WriteCacheAsync(request);
		    WeakReferenceMessenger.Default.Send(new InfoVisibleMessage(true));
		    return result;
        }
        /// <summary>
        /// A successful create updates the field's cached location. A failed one is saved as
        /// pending, and the result of that save is returned instead of the server error.
        /// </summary>
        public async Task<StatusModel> CreateOrSave(NitrogenRecommendationRequest request)
        {
	        var service = new NitroProbeService(BearerToken);
						var createResult = await service.Create(request);
			if (createResult.Success)
			{
                await UpdateProbeCache(request, createResult.Data, MatchByRequest);
				return createResult;
			}
		    return (await Save(request)).ToStatusModel();
		    
        }
        /// <summary>
        /// Works like CreateOrSave, but edits, and merges the reply by recommendation ID.
        /// </summary>
        public async Task<StatusModel> EditOrSave(NitrogenRecommendationRequest request)
        {
            var service = new NitroProbeService(BearerToken);
            var editResult = await service.Edit(request);
            if (editResult.Success)
            {
                await UpdateProbeCache(request, editResult.Data, MatchByRecommendation);
                return editResult;
            }
            return (await Save(request)).ToStatusModel();
        }
        async Task UpdateProbeCache(NitrogenRecommendationRequest request, NitrogenRecommendation recommendation, Func<NitrogenRecommendationRequest, NitrogenRecommendation, bool> match)
        {
            // The server's field ID wins over the request's. If both are null, the probe cache is
            // left untouched.
            if ((recommendation.FieldID ?? request.FieldID) is int fieldID)
            {
                var cachedLocations = await ReadCacheOrDefaultAsync<ProbeLocation>(fieldID.ToString());
                if (cachedLocations?.Data is IEnumerable<ProbeLocation> data && data.Any())
                {
                    var location = data.First();
                    MergeLocation(location, request, recommendation, match);
                    await WriteCacheAsync(location);
                }
                else
                {
                    // When no cached location exists for the field, a new one is built that holds
                    // only the server recommendation.
                    var location = RecommendationToLocation(recommendation, request);
                    await WriteCacheAsync(location);
                }
            }
        }
        /// <summary>
        /// Drops every recommendation the match function pairs with the request, adds the new one,
        /// and sorts by newest timestamp. For example, entries A at 10 and B at 5, merged with a
        /// new A at 12 under MatchByRequest, give A at 12 then B at 5.
        /// </summary>
        private static void MergeLocation(ProbeLocation location, NitrogenRecommendationRequest request, NitrogenRecommendation recommendation, Func<NitrogenRecommendationRequest, NitrogenRecommendation, bool> match)
        {
            var recommendations = location.Recommendations.Where(x => !match(request, x));
            location.Recommendations = Enumerable.Repeat(recommendation, 1).Concat(recommendations).OrderByDescending(x => x.Timestamp).ToArray();
        }
        private static void MergeLocations(List<ProbeLocation> locations, IEnumerable<CacheModel<NitrogenRecommendationRequest>> requests)
        {
            // Requests without a field ID have no server location, so each one becomes a location
            // of its own with ID 0.
            var requestsToAdd = requests.Where(x => x.Data.FieldID == null);
            locations.AddRange(requestsToAdd.Select(RequestToLocation));
            var requestsToMerge = requests.Where(x => x.Data.FieldID != null);
            foreach (var group in requestsToMerge.GroupBy(x => x.Data.FieldID.Value))
            {
                // If a pending request names a field ID that is not in the server list, a
                // location is built from the first request of the group and added.
                var location = locations.FirstOrDefault(x => x.Field?.ID == group.Key);
                if (location == null)
                {
                    location = RequestToLocation(group.First());
                    locations.Add(location);
                }
                // For a location just built from the group's first request, merging that same
                // request replaces its own entry by request ID, so it is not listed twice.
                foreach (var request in group)
                {
                    var recommendation = RequestToRecommendation(request.Data, request.TimeStamp);
                    MergeLocation(location, request.Data, recommendation, MatchByRequest);
                }
            }
        }
        /// <summary>
        /// Both the timestamp and the request's recommendation ID are required inputs. Calling
        /// .Value on a null timestamp throws, and the recommendation ID is copied so that an edit
        /// keeps its server ID. Location comes from the first reading, or is null when there are no
        /// readings.
        /// </summary>
        static NitrogenRecommendation RequestToRecommendation(NitrogenRecommendationRequest x, DateTimeOffset? timestamp) => new NitrogenRecommendation
        {
            RequestID = x.ID,
            ID = x.RecommendationID,
            Location = x.Readings.FirstOrDefault()?.Location,
            Timestamp = timestamp.Value,
            FieldID = x.FieldID
        };
        /// <summary>
        /// Builds a location from a request alone. Crop and Variety must be set, because .Value is
        /// read on both, and a null field ID gives location ID 0.
        /// </summary>
        public static ProbeLocation RequestToLocation(NitrogenRecommendationRequest x, DateTimeOffset? timestamp) => new ProbeLocation
        {
            Field = new FertilizedField
            {
                Name = x.Name,
                Area = x.Area,
                CropVariety = new CropVarietyDefinition
                {
                    Type = x.Crop.Value,
                    Variety = x.Variety.Value,
                    LocalizedName = x.VarietyName
                },
                SeedingDate = x.SeedingDate,
                ID = x.FieldID
            },
            IsAccessible = true,
            Recommendations = Enumerable.Repeat(RequestToRecommendation(x, timestamp), 1),
            ID = x.FieldID ?? default
        };
        /// <summary>
        /// Has the same shape as RequestToLocation but keeps the server recommendation. The field
        /// ID is taken from the recommendation first and from the request second.
        /// </summary>
        public static ProbeLocation RecommendationToLocation(NitrogenRecommendation r, NitrogenRecommendationRequest x)
        {
            var fieldID = r.FieldID ?? x.FieldID;
            return new ProbeLocation
            {
                Field = new FertilizedField
                {
                    Name = x.Name,
                    Area = x.Area,
                    CropVariety = new CropVarietyDefinition
                    {
                        Type = x.Crop.Value,
                        Variety = x.Variety.Value,
                        LocalizedName = x.VarietyName
                    },
                    SeedingDate = x.SeedingDate,
                    ID = fieldID
                },
                IsAccessible = true,
                Recommendations = Enumerable.Repeat(r, 1),
                ID = fieldID ?? default
            };
        }
        /// <summary>
        /// Unwraps the request and its timestamp. The CacheModel overload below is used as a method
        /// group by MergeLocations.
        /// </summary>
        public static ProbeLocation RequestToLocation(StatusModel<NitrogenRecommendationRequest> x) => RequestToLocation(x.Data, x.TimeStamp);
        public static ProbeLocation RequestToLocation(CacheModel<NitrogenRecommendationRequest> x) => RequestToLocation(x.Data, x.TimeStamp);
    }
}
