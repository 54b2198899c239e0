// Stands in for the app's web API: Notification, PhoneNumber, Telemetry and Geocoding (places from the seed).
using DalveTra.MeteoStation.Web.Models;
using Newtonsoft.Json.Linq;

namespace DalveTra.MeteoStation.Server;

public static class OtherEndpoints
{
    public static void Map(WebApplication app, State state)
    {
        app.MapGet("/api/Notification/Index", (HttpContext context) =>
        {
            var account = Api.Caller(context);
            var now = DateTime.UtcNow;
            lock (state.Sync)
            {
                return Api.Json(Api.Page(state.Notifications
                    .Where(x => x.ValidFrom <= now && x.ValidTo >= now)
                    .Where(x => x.ValidForClientUserID == null || x.ValidForClientUserID == account.Id)
                    .OrderByDescending(x => x.Registered), context.Request));
            }
        });

        app.MapGet("/api/PhoneNumber/Regions", () => Api.Json(state.PhoneRegions.OrderBy(x => x.Title).ToArray()));

        foreach (var kind in new[] { "Error", "Navigation", "Inspection" })
        {
            app.MapPost($"/api/Telemetry/{kind}", async (HttpContext context) =>
            {
                var body = Api.ParseToken(await Api.BodyText(context.Request));
                if (body is not JObject)
                {
                    return Api.BadRequest("The request is invalid.");
                }
                lock (state.Sync)
                {
                    state.Telemetry.Add(new { Kind = kind, Account = Api.Caller(context)?.Id, Body = body });
                }
                return Api.Done();
            });
        }

        // the names of the known places (the town, without its country) and stations nearest to the point, nearest first
        app.MapPost("/api/Geocoding/ReverseGeocode", async (HttpContext context) =>
        {
            var location = await Api.Body<Location>(context.Request);
            if (location == null) return Api.BadRequest("The request is invalid.");
            var names = state.Places.Select(x => (Name: x.Name.Split(',')[0], x.Latitude, x.Longitude))
                .Concat(state.Stations.Where(x => x.OwnerId != null).Select(x => (x.Name, x.Point.Latitude, x.Point.Longitude)))
                .OrderBy(x => Distance(location, x.Latitude, x.Longitude))
                .Take(3)
                .Select(x => x.Name)
                .ToArray();
            return Api.Json(names);
        });

        // Autocomplete/{term}?session=: place id to description
        app.MapGet("/api/Geocoding/Autocomplete/{term}", (string term) =>
            Api.Json(state.Places
                .Where(x => x.Name.Contains(term, StringComparison.OrdinalIgnoreCase))
                .ToDictionary(x => x.Id, x => x.Name)));

        app.MapGet("/api/Geocoding/Location/{placeId}", (string placeId) =>
        {
            var place = state.Places.FirstOrDefault(x => x.Id == placeId);
            return place == null ? Api.NotFound("The place was not found.") : Api.Json(new Location(place.Latitude, place.Longitude));
        });
    }

    public static decimal Distance(Location a, decimal latitude, decimal longitude)
    {
        var dLat = (double)(a.Latitude - latitude);
        var dLon = (double)(a.Longitude - longitude) * Math.Cos((double)latitude * Math.PI / 180);
        return (decimal)Math.Sqrt(dLat * dLat + dLon * dLon) * 111.2m;
    }
}
