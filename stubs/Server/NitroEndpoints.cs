// Stands in for the app's web API: Nitro/Probe (nitrogen recommendations worked out from the probe readings the app sends, development stages from the temperature sum).
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Alarm;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Nitro;

namespace DalveTra.MeteoStation.Server;

/// <summary>
/// Registers the probe routes. Index and Get list the caller's fields with their stored
/// recommendations, and Get expands the latest one with the readings of its saved request. Query,
/// Create and Edit first require at least one chlorophyll reading, then compute a recommendation;
/// Create and Edit also store the request by its ID and the result in state, and Edit replaces the
/// old entry while keeping its ID. Recommend multiplies the shortfall of the mean chlorophyll below
/// 45 by 6 and by the yield factor: a mean of 40 with MinimumYield 9 gives 5 × 6 × 1.5 = 45 kg
/// N/ha, stored as 0.0045. Nearest averages the posted path to one point and groups fields by a
/// ray-casting test against their first contour or their bounds, then by whether any vertex lies
/// within a Distance of 1. Stage sums daily air temperatures above zero since seeding, counts days
/// before the first reading at the mean, and divides the total by 15, capped at 99.
/// </summary>
public static class NitroEndpoints
{
    public static void Map(WebApplication app, State state)
    {
        app.MapGet("/api/Nitro/Probe/Index", (HttpContext context) =>
        {
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                return Api.Json(FieldEndpoints.FieldsOf(state, account).Select(x => new ProbeLocation
                {
                    ID = x.Field.ID,
                    IsAccessible = true,
                    IsOwn = true,
                    IsVirtual = false,
                    Field = FieldEndpoints.ToFertilized(x.Field),
                    Recommendations = state.Recommendations.Where(r => r.FieldID == x.Field.ID).OrderByDescending(r => r.Timestamp).ToArray(),
                    Applications = Array.Empty<FertilizerApplication>(),
                    Uptake = Array.Empty<NitrogenUptake>(),
                }).ToArray());
            }
        });

        app.MapGet("/api/Nitro/Probe/Get/{id:int}", (HttpContext context, int id) =>
        {
            var account = Api.Caller(context);
            lock (state.Sync)
            {
                var field = FieldEndpoints.FieldsOf(state, account).FirstOrDefault(x => x.Field.ID == id);
                if (field == null) return Api.NotFound("The field was not found.");
                var station = field.StationId.HasValue ? state.AccessibleStation(account, field.StationId.Value) : state.NearestStation(account, field.Field);
                var recommendations = state.Recommendations.Where(r => r.FieldID == id).OrderBy(r => r.Timestamp).ToList();
                var latest = recommendations.LastOrDefault();
                var request = latest?.RequestID != null && state.NitroRequests.TryGetValue(latest.RequestID, out var r) ? r : null;
                return Api.Json(new FieldProbeSummary
                {
                    ID = id,
                    IsOwn = true,
                    Field = FieldEndpoints.ToFertilized(field.Field),
                    Recommendation = latest == null ? null : new NitrogenRecommendationDetails
                    {
                        FieldID = latest.FieldID, RequestID = latest.RequestID, ID = latest.ID, Type = latest.Type, Location = latest.Location,
                        Track = latest.Track, Timestamp = latest.Timestamp, Value = latest.Value, DevelopmentStage = latest.DevelopmentStage,
                        MinimumYield = latest.MinimumYield, Fertilizer = latest.Fertilizer, Message = latest.Message,
                        Readings = request?.Readings, SourceID = request?.SourceID,
                    },
                    Device = station == null ? null : state.ToDeviceModel(station, account),
                    Messages = new List<BasicEvent>(),
                    Recommendations = recommendations.GroupBy(x => x.Timestamp).ToDictionary(x => x.Key, x => x.Last().Value),
                    Applications = new Dictionary<DateTimeOffset, double>(),
                    Statistics = station == null ? null : state.AgroStatisticsOf(station, null, null, null, field.Field.Crop?.StartDate),
                    OwnerEmail = account.Email,
                    OwnerPhone = account.PhoneNumber,
                });
            }
        });

        app.MapPost("/api/Nitro/Probe/Query", async (HttpContext context) =>
        {
            var request = await Api.Body<NitrogenRecommendationRequest>(context.Request);
            var invalid = Validate(request);
            return invalid ?? Api.Json(Recommend(request, null));
        });

        app.MapPost("/api/Nitro/Probe/Create", async (HttpContext context) =>
        {
            var account = Api.Caller(context);
            var request = await Api.Body<NitrogenRecommendationRequest>(context.Request);
            var invalid = Validate(request);
            if (invalid != null) return invalid;
            lock (state.Sync)
            {
                if (request.FieldID.HasValue && !FieldEndpoints.FieldsOf(state, account).Any(x => x.Field.ID == request.FieldID))
                {
                    return Api.NotFound("The field was not found.");
                }
                request.ID ??= Guid.NewGuid().ToString("N");
                var recommendation = Recommend(request, state.NextId());
                state.NitroRequests[request.ID] = request;
                state.Recommendations.Add(recommendation);
                return Api.Json(recommendation);
            }
        });

        app.MapPost("/api/Nitro/Probe/Edit", async (HttpContext context) =>
        {
            var account = Api.Caller(context);
            var request = await Api.Body<NitrogenRecommendationRequest>(context.Request);
            var invalid = Validate(request);
            if (invalid != null) return invalid;
            lock (state.Sync)
            {
                var existing = state.Recommendations.FirstOrDefault(x => x.ID == request.RecommendationID
                    && FieldEndpoints.FieldsOf(state, account).Any(f => f.Field.ID == x.FieldID));
                if (existing == null) return Api.NotFound("The recommendation was not found.");
                request.ID ??= existing.RequestID ?? Guid.NewGuid().ToString("N");
                var recommendation = Recommend(request, existing.ID);
                state.Recommendations.Remove(existing);
                state.NitroRequests[request.ID] = request;
                state.Recommendations.Add(recommendation);
                return Api.Json(recommendation);
            }
        });

        // fields grouped by where the walked path lies: inside (Around), within a kilometre (Nearest), the rest (Other)
        app.MapPost("/api/Nitro/Probe/Nearest", async (HttpContext context) =>
        {
            var account = Api.Caller(context);
            var path = await Api.Body<List<Location>>(context.Request);
            if (path == null || path.Count == 0) return Api.BadRequest("A path of at least one point is required.");
            var center = new Location(path.Average(x => x.Latitude), path.Average(x => x.Longitude));
            lock (state.Sync)
            {
                var groups = FieldEndpoints.FieldsOf(state, account).Select(x => x.Field).GroupBy(f =>
                {
                    var points = f.Contours?.FirstOrDefault() ?? f.Bounds ?? Array.Empty<Location>();
                    if (points.Length == 0) return FieldAssociationGroup.Key.Other;
                    if (Inside(center, points)) return FieldAssociationGroup.Key.Around;
                    var distance = points.Min(p => OtherEndpoints.Distance(center, p.Latitude, p.Longitude));
                    return distance <= 1m ? FieldAssociationGroup.Key.Nearest : FieldAssociationGroup.Key.Other;
                });
                return Api.Json(groups.OrderBy(x => x.Key == FieldAssociationGroup.Key.Around ? 0 : x.Key == FieldAssociationGroup.Key.Nearest ? 1 : 2)
                    .Select(g => new FieldAssociationGroup { Group = g.Key, Fields = g.Select(FieldEndpoints.ToFertilized).ToArray() })
                    .ToArray());
            }
        });

        // the BBCH stage from the temperature sum (base 0 °C) since seeding, about 15 degree-days a stage
        app.MapPost("/api/Nitro/Probe/Stage", async (HttpContext context) =>
        {
            var account = Api.Caller(context);
            var request = await Api.Body<DevelopmentStageRequest>(context.Request);
            if (request == null) return Api.BadRequest("The request is invalid.");
            lock (state.Sync)
            {
                var fieldId = request.FieldID ?? request.ProbeID;
                var field = FieldEndpoints.FieldsOf(state, account).FirstOrDefault(x => x.Field.ID == fieldId);
                var seeding = request.SeedingDate ?? field?.Field.Crop?.StartDate;
                var variety = request.Variety ?? field?.Field.CropVariety;
                Station station = field?.StationId is int sid ? state.AccessibleStation(account, sid) : null;
                if (station == null && request.Path != null && request.Path.Any())
                {
                    var at = request.Path.First();
                    station = state.Accessible(account).OrderBy(x => OtherEndpoints.Distance(at, x.Point.Latitude, x.Point.Longitude)).FirstOrDefault();
                }
                var messages = new List<BasicEvent>();
                byte? stage = null;
                if (seeding == null)
                {
                    messages.Add(new BasicEvent { Type = "SeedingDate", Level = AlertLevel.Warning, Message = "The seeding date is needed to work out the stage." });
                }
                else if (station == null)
                {
                    messages.Add(new BasicEvent { Type = "Station", Level = AlertLevel.Warning, Message = "No station is near enough." });
                }
                else
                {
                    var days = state.Daily(station, MeasureType.AirTemperature, new DateTimeOffset(seeding.Value, station.Offset), DateTimeOffset.UtcNow);
                    var measuredSum = days.Sum(x => Math.Max(0, x.Value));
                    // days before the readings begin count at the mean of the readings
                    var missing = Math.Max(0, (days.FirstOrDefault().Day == default ? DateTime.UtcNow : days.First().Day).Subtract(seeding.Value.Date).Days);
                    var mean = days.Any() ? days.Average(x => Math.Max(0, x.Value)) : 0;
                    stage = (byte)Math.Min(99, (measuredSum + missing * mean) / 15m);
                }
                var ranges = new[]
                {
                    new DevelopmentStageRange(0, 0, 9, "Germination"),
                    new DevelopmentStageRange(1, 10, 19, "Leaf development"),
                    new DevelopmentStageRange(2, 20, 29, "Tillering"),
                    new DevelopmentStageRange(3, 30, 39, "Stem elongation"),
                    new DevelopmentStageRange(4, 40, 49, "Booting"),
                    new DevelopmentStageRange(5, 50, 59, "Heading"),
                    new DevelopmentStageRange(6, 60, 69, "Flowering"),
                    new DevelopmentStageRange(7, 70, 99, "Ripening"),
                };
                return Api.Json(new DevelopmentStageResponse
                {
                    Variety = variety,
                    SeedingDate = seeding,
                    Stage = stage,
                    Messages = messages,
                    OptimalRange = new DevelopmentStageRange(25, 32, "Measuring window"),
                    Stages = ranges.ToDictionary(x => x.Start, x => x.Title),
                    StageRanges = ranges,
                });
            }
        });
    }

    private static IResult Validate(NitrogenRecommendationRequest request)
    {
        if (request == null) return Api.BadRequest("The request is invalid.");
        var readings = request.Readings?.Where(x => x.Chlorophyll.HasValue).ToList();
        if (readings == null || readings.Count == 0)
        {
            return Api.BadRequest("The request is invalid.", new Dictionary<string, string[]> { ["Readings"] = new[] { "At least one chlorophyll reading is required." } });
        }
        return null;
    }

    /// <summary>
    /// Nitrogen to apply (kg N/ha): the shortfall of the mean chlorophyll reading below 45 units,
    /// 6 kg for each unit, scaled by the expected yield (6 t/ha is the reference); with a
    /// fertilizer, the message gives the product rate.
    /// </summary>
    private static NitrogenRecommendation Recommend(NitrogenRecommendationRequest request, int? id)
    {
        var readings = request.Readings.Where(x => x.Chlorophyll.HasValue).ToList();
        var mean = readings.Average(x => x.Chlorophyll.Value);
        var yieldFactor = request.MinimumYield.HasValue && request.MinimumYield > 0 ? request.MinimumYield.Value / 6.0 : 1.0;
        var nitrogen = Math.Round(Math.Max(0, (45 - mean) * 6) * yieldFactor, 1);
        var message = $"Mean chlorophyll {mean:0.0} from {readings.Count} reading(s): {nitrogen:0.#} kg N/ha.";
        if (request.Fertilizer != null && request.Fertilizer.NitrogenPercent > 0)
        {
            message += $" That is {nitrogen / (request.Fertilizer.NitrogenPercent / 100):0} kg/ha of {request.Fertilizer.Type}.";
        }
        var located = readings.Where(x => x.Location != null).Select(x => x.Location).ToList();
        return new NitrogenRecommendation
        {
            ID = id,
            FieldID = request.FieldID,
            RequestID = request.ID,
            Type = request.Type,
            Location = located.Any() ? new Location(located.Average(x => x.Latitude), located.Average(x => x.Longitude)) : null,
            Track = located,
            Timestamp = readings.Max(x => x.Timestamp) ?? DateTimeOffset.UtcNow,
            // the app reads the value per square metre (AreaModel.RoundRecommendation scales it to the user's area unit)
            Value = nitrogen / 10000,
            DevelopmentStage = request.DevelopmentStage,
            MinimumYield = request.MinimumYield,
            Fertilizer = request.Fertilizer,
            Message = message,
        };
    }

    private static bool Inside(Location p, Location[] polygon)
    {
        bool inside = false;
        for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
        {
            var a = polygon[i];
            var b = polygon[j];
            if ((a.Latitude > p.Latitude) != (b.Latitude > p.Latitude)
                && p.Longitude < (b.Longitude - a.Longitude) * (p.Latitude - a.Latitude) / (b.Latitude - a.Latitude) + a.Longitude)
            {
                inside = !inside;
            }
        }
        return inside;
    }
}
