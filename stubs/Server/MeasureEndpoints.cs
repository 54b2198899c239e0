// Stands in for the app's web API: Measure (readings over a period, aggregated; agro statistics) and Forecast (daily, hourly).
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Server;

/// <summary>
/// Registers six GET routes, each of which takes the shared state's Sync lock, looks up the station
/// by serialHex through AccessibleStation, and answers NotFound when none is found. Period readings
/// use the given start and end in the station's offset. Failing those, a center moment is used,
/// with the span before it mirrored after it, or else the period start before the end. Chart
/// requests map Wind to WindDirection for each parsed sensor and merge the results by time,
/// complementing entries for the same moment. Agro statistics pass the latest crop start date among
/// the caller's fields on that station. Forecasts reject an unknown provider id.
/// </summary>
public static class MeasureEndpoints
{
    public static void Map(WebApplication app, State state)
    {
        // ?serialHex=&start=yyyyMMddHHmmss&end=...&measureType=&aggregationInterval=&sensorPort=&trait=
        app.MapGet("/api/Measure/GetForPeriodList", (HttpContext context) => { lock (state.Sync) return Period(state, context, null); });

        // ?serialHex=&sensors=AirTemperature;EarthTemperature:0&aggregationInterval=&start=&end= (or now/center)
        app.MapGet("/api/Measure/GetForPeriodChart", (HttpContext context) =>
        {
            var sensors = Api.QueryValue(context.Request, "sensors");
            lock (state.Sync) return Period(state, context, string.IsNullOrWhiteSpace(sensors)
                ? null
                : sensors.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(x =>
                {
                    try { return SensorIdentifier.Parse(x); }
                    catch { return null; }
                }).Where(x => x != null).ToArray());
        });

        app.MapGet("/api/Measure/GetAgroStatistics", (HttpContext context) => { lock (state.Sync) return Agro(state, context, false); });
        app.MapGet("/api/Measure/GetAgroStatisticsSince", (HttpContext context) => { lock (state.Sync) return Agro(state, context, true); });

        app.MapGet("/api/Forecast/Daily", (HttpContext context) => { lock (state.Sync) return Forecast(state, context, false); });
        app.MapGet("/api/Forecast/Hourly", (HttpContext context) => { lock (state.Sync) return Forecast(state, context, true); });
    }

    private static IResult Period(State state, HttpContext context, SensorIdentifier[] sensors)
    {
        var request = context.Request;
        var station = state.AccessibleStation(Api.Caller(context), Api.QueryValue(request, "serialHex"));
        if (station == null)
        {
            return Api.NotFound("The station was not found.");
        }
        var nowLocal = DateTimeOffset.UtcNow.ToOffset(station.Offset);
        DateTimeOffset Local(DateTime d) => new(DateTime.SpecifyKind(d, DateTimeKind.Unspecified), station.Offset);

        var asked = Api.ParseInterval(Api.QueryValue(request, "aggregationInterval"));
        var startValue = Api.ParseStamp(Api.QueryValue(request, "start"));
        var endValue = Api.ParseStamp(Api.QueryValue(request, "end"));
        if (startValue == null && endValue == null && Api.ParseStamp(Api.QueryValue(request, "center")) is DateTime center)
        {
            // a chart centred on a moment: the period of its tab (told by the interval) either side
            startValue = State.PeriodStart(Local(center), asked).DateTime;
            endValue = center + (center - startValue.Value);
        }
        var end = endValue.HasValue ? Local(endValue.Value) : nowLocal;
        var start = startValue.HasValue ? Local(startValue.Value) : State.PeriodStart(end, asked);
        if (start > end)
        {
            return Api.BadRequest("The start of the period is after its end.");
        }

        var interval = asked ?? State.AutoInterval(start, end);
        var trait = Api.QueryValue(request, "trait");
        if (sensors == null)
        {
            var type = Api.ParseMeasureType(Api.QueryValue(request, "measureType"));
            int? port = int.TryParse(Api.QueryValue(request, "sensorPort"), out var p) ? p : null;
            return Api.Json(Api.Page(state.Measures(station, start, end, type, port, trait, interval), request));
        }

        // several sensors: merged into one list of moments, each under the name it was asked by (the chart page looks it up so)
        var merged = new SortedDictionary<DateTimeOffset, MeasureInfoModel>();
        foreach (var sensor in sensors)
        {
            // Wind is drawn as the direction it blows from; its speed is asked as WindSpeed
            var type = sensor.MeasureType == MeasureType.Wind ? MeasureType.WindDirection : sensor.MeasureType;
            foreach (var item in state.Measures(station, start, end, type, sensor.Port, sensor.Meta, interval))
            {
                var measures = item.Measures.SelectMany(x => x.Value).ToList();
                measures.ForEach(x => x.MeasureType = sensor.MeasureType);
                item.Measures = new() { [sensor.MeasureType] = measures };
                if (merged.TryGetValue(item.Time, out var existing))
                {
                    existing.Complement(item);
                }
                else
                {
                    merged.Add(item.Time, item);
                }
            }
        }
        return Api.Json(Api.Page(merged.Values, request));
    }

    private static IResult Agro(State state, HttpContext context, bool since)
    {
        var request = context.Request;
        var account = Api.Caller(context);
        var station = state.AccessibleStation(account, Api.QueryValue(request, "serialHex"));
        if (station == null)
        {
            return Api.NotFound("The station was not found.");
        }
        var from = since ? Api.ParseStamp(Api.QueryValue(request, "since")) : null;
        var until = since ? Api.ParseStamp(Api.QueryValue(request, "until")) : null;
        var provider = Api.QueryValue(request, "forecastProvider");
        // the seeding date of the caller's field nearest to the station, if any
        DateTime? seeding = state.Fields
            .Where(x => x.OwnerId == account.Id && x.StationId == station.Id)
            .Select(x => x.Field.Crop?.StartDate)
            .Where(x => x.HasValue)
            .DefaultIfEmpty(null)
            .Max();
        return Api.Json(state.AgroStatisticsOf(station, from, until, provider, seeding));
    }

    private static IResult Forecast(State state, HttpContext context, bool hourly)
    {
        var request = context.Request;
        var station = state.AccessibleStation(Api.Caller(context), Api.QueryValue(request, "serialHex"));
        if (station == null)
        {
            return Api.NotFound("The station was not found.");
        }
        var provider = Api.QueryValue(request, "provider");
        if (!string.IsNullOrWhiteSpace(provider) && !state.Providers.Any(x => string.Equals(x.Id, provider, StringComparison.OrdinalIgnoreCase)))
        {
            return Api.BadRequest($"The forecast provider '{provider}' is not known.");
        }
        return Api.Json(hourly ? state.Hourly(station, provider) : state.Daily(station, provider));
    }
}
