// Stands in for the app's web API: reading requests and writing answers the way the app's BaseService sends and reads them (Newtonsoft JSON, bodies sent as text/html, errors as {"Message": ...}).
using System.Globalization;
using DalveTra.MeteoStation.Web.Models.Enum;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalveTra.MeteoStation.Server;

public static class Api
{
    /// <summary>Plain Newtonsoft settings, as the app's JsonConvert calls use: PascalCase names, enums as numbers.</summary>
    public static readonly JsonSerializerSettings Settings = new()
    {
        NullValueHandling = NullValueHandling.Include,
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
    };

    public static IResult Json(object value, int status = StatusCodes.Status200OK) =>
        Results.Content(JsonConvert.SerializeObject(value, Settings), "application/json", System.Text.Encoding.UTF8, status);

    /// <summary>An answer for the app's non-generic PostAsync (read as a string).</summary>
    public static IResult Done(string message = "OK") => Json(message);

    public static IResult Error(int status, string message, Dictionary<string, string[]> modelState = null) =>
        Json(modelState == null
            ? new { Message = message }
            : (object)new { Message = message, ModelState = modelState }, status);

    public static IResult BadRequest(string message, Dictionary<string, string[]> modelState = null) => Error(StatusCodes.Status400BadRequest, message, modelState);
    public static IResult NotFound(string message = "The resource was not found.") => Error(StatusCodes.Status404NotFound, message);
    public static IResult Forbidden(string message = "Access to this resource is not allowed.") => Error(StatusCodes.Status403Forbidden, message);
    public static IResult Unauthorized() => Error(StatusCodes.Status401Unauthorized, "Authorization has been denied for this request.");

    public static async Task<string> BodyText(HttpRequest request)
    {
        // multipart bodies are read elsewhere; JSON arrives as text/html or application/json
        using var reader = new StreamReader(request.Body);
        return await reader.ReadToEndAsync();
    }

    public static async Task<T> Body<T>(HttpRequest request)
    {
        var text = await BodyText(request);
        if (string.IsNullOrWhiteSpace(text))
        {
            return default;
        }
        try
        {
            return JsonConvert.DeserializeObject<T>(text, Settings);
        }
        catch (JsonException)
        {
            return default;
        }
    }

    /// <summary>
    /// The id of an action: from the path when it carries one, else from a body that is a JSON
    /// number (the app posts some ids as the body).
    /// </summary>
    public static async Task<int?> IdOf(HttpRequest request, int? routeId)
    {
        if (routeId.HasValue)
        {
            return routeId;
        }
        var text = (await BodyText(request))?.Trim().Trim('"');
        return int.TryParse(text, out var id) ? id : null;
    }

    public static Account Caller(HttpContext context) => context.Items["account"] as Account;

    public static DateTime? ParseStamp(string value)
    {
        if (string.IsNullOrWhiteSpace(value)) return null;
        if (DateTime.TryParseExact(value, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) return d;
        if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
        return null;
    }

    public static MeasureType? ParseMeasureType(string value)
    {
        if (string.IsNullOrWhiteSpace(value)) return null;
        if (ulong.TryParse(value, out var n)) return (MeasureType)n;
        return System.Enum.TryParse<MeasureType>(value, true, out var t) ? t : null;
    }

    /// <summary>An interval by name; "Auto" and unknown names give null (the period decides).</summary>
    public static AggregationInterval? ParseInterval(string value) =>
        !string.IsNullOrWhiteSpace(value) && System.Enum.TryParse<AggregationInterval>(value, true, out var i) && System.Enum.IsDefined(i) && i != AggregationInterval.Auto ? i : null;

    public static string QueryValue(HttpRequest request, string key) =>
        request.Query.FirstOrDefault(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase)).Value.FirstOrDefault();

    /// <summary>Paging when the query asks for it: skip/take, or page (from 1) and pageSize.</summary>
    public static List<T> Page<T>(IEnumerable<T> items, HttpRequest request)
    {
        int? skip = int.TryParse(QueryValue(request, "skip"), out var s) ? s : null;
        int? take = int.TryParse(QueryValue(request, "take"), out var t) ? t : null;
        if (int.TryParse(QueryValue(request, "pageSize"), out var size) && size > 0)
        {
            var page = int.TryParse(QueryValue(request, "page"), out var p) && p > 0 ? p : 1;
            skip = (page - 1) * size;
            take = size;
        }
        if (skip.HasValue) items = items.Skip(skip.Value);
        if (take.HasValue) items = items.Take(take.Value);
        return items.ToList();
    }

    public static JToken ParseToken(string text)
    {
        try { return JToken.Parse(text); }
        catch (JsonException) { return null; }
    }
}
