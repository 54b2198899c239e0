// Stand-in for the Google Places SDK binding: the place service is a small list of towns shipped with the stand-in (data/places.csv), searched by the typed text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Gms.Maps.Model;

namespace Xamarin.GoogleAndroid.Libraries.Places.Api
{
    public static class Places
    {
        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// Both arguments are ignored and no key is checked, whereas Google's client rejects
        /// requests made with an invalid key.
        /// </summary>
        public static void Initialize(Context context, string apiKey) => IsInitialized = true;
        public static Net.IPlacesClient CreateClient(Context context) => new Net.PlacesClient();
    }
}

namespace Xamarin.GoogleAndroid.Libraries.Places.Api.Model
{
    public sealed class AutocompleteSessionToken : Java.Lang.Object
    {
        private AutocompleteSessionToken() { }
        public static AutocompleteSessionToken NewInstance() => new AutocompleteSessionToken();
    }

    public sealed class RectangularBounds : Java.Lang.Object
    {
        private RectangularBounds(LatLngBounds bounds) { Bounds = bounds; }
        public LatLngBounds Bounds { get; }
        public static RectangularBounds NewInstance(LatLngBounds bounds) => new RectangularBounds(bounds);
    }

    public static class PlaceTypes
    {
        public const string Cities = "(cities)";
        public const string Address = "address";
    }

    public class Place : Java.Lang.Object
    {
        public LatLng LatLng { get; set; }
        public string Name { get; set; }

        public sealed class Field : Java.Lang.Object
        {
            private Field(string name) { Name = name; }
            public string Name { get; }
            public static Field LatLng { get; } = new Field("LAT_LNG");
        }
    }

    public class AutocompletePrediction : Java.Lang.Object
    {
        public string PlaceId { get; set; }
        public string FullText { get; set; }
        /// <summary>
        /// The match style is ignored and no span is applied, unlike Google's prediction, which
        /// styles the parts of the text that match the query.
        /// </summary>
        public Java.Lang.ICharSequence GetFullText(Android.Text.Style.CharacterStyle matchStyle) => new Java.Lang.String(FullText);
    }
}

namespace Xamarin.GoogleAndroid.Libraries.Places.Api.Net
{
    using Xamarin.GoogleAndroid.Libraries.Places.Api.Model;

    public interface IPlacesClient : Android.Runtime.IJavaObject
    {
        Android.Gms.Tasks.Task FetchPlace(FetchPlaceRequest request);
        Android.Gms.Tasks.Task FindAutocompletePredictions(FindAutocompletePredictionsRequest request);
    }

    /// <summary>
    /// Autocomplete finds the towns of data/places.csv whose name or country has a word starting
    /// with the typed text (case and accents ignored), those inside the location bias first, at most
    /// five as Google gives; fetching a place gives its location.
    /// </summary>
    internal sealed class PlacesClient : Java.Lang.Object, IPlacesClient
    {
        private const int MaxPredictions = 5;

        private sealed class Entry
        {
            public string Id;
            public string Name;
            public string FullText;
            public LatLng LatLng;
        }

        private static readonly Lazy<IReadOnlyList<Entry>> entries = new Lazy<IReadOnlyList<Entry>>(Load);

        public Android.Gms.Tasks.Task FetchPlace(FetchPlaceRequest request)
        {
            var entry = entries.Value.FirstOrDefault(x => x.Id == request.PlaceId);
            // An unknown id gives a response with a null place, whereas Google's task fails. Name
            // is filled whatever fields were asked for, while Google's place holds only the
            // requested fields.
            var place = entry == null ? null : new Place
            {
                Name = entry.Name,
                LatLng = request.Fields.Contains(Place.Field.LatLng) ? entry.LatLng : null,
            };
            // The task is already complete when it is returned, whereas Google's task finishes
            // after a network call.
            return Android.Gms.Tasks.Task.FromResult(new FetchPlaceResponse(place));
        }

        public Android.Gms.Tasks.Task FindAutocompletePredictions(FindAutocompletePredictionsRequest request)
        {
            var query = Fold(request.Query);
            var bounds = request.LocationBias?.Bounds;
            // TypesFilter and SessionToken are never read, so a cities or address filter changes
            // nothing, unlike Google's service.
            var found = string.IsNullOrWhiteSpace(query)
                ? new List<AutocompletePrediction>()
                : entries.Value
                    .Where(x => Fold(x.FullText).StartsWith(query, StringComparison.Ordinal)
                        || Fold(x.FullText).Split(' ', ',', '-').Any(w => w.StartsWith(query, StringComparison.Ordinal)))
                    .OrderBy(x => bounds != null && bounds.Contains(x.LatLng) ? 0 : 1)
                    .Take(MaxPredictions)
                    .Select(x => new AutocompletePrediction { PlaceId = x.Id, FullText = x.FullText })
                    .ToList();
            return Android.Gms.Tasks.Task.FromResult(new FindAutocompletePredictionsResponse(found));
        }

        /// <summary>Lower case without accents, so "novi sad" finds "Novi Sad" and "nis" finds "Niš".</summary>
        private static string Fold(string text)
        {
            var decomposed = (text ?? string.Empty).Trim().Normalize(NormalizationForm.FormD);
            var folded = new StringBuilder(decomposed.Length);
            foreach (var c in decomposed)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    folded.Append(char.ToLowerInvariant(c));
            }
            return folded.ToString();
        }

        /// <summary>Lines "name,country,latitude,longitude"; # starts a comment.</summary>
        private static IReadOnlyList<Entry> Load()
        {
            using var stream = typeof(PlacesClient).Assembly.GetManifestResourceStream("places.csv")
                ?? throw new FileNotFoundException("The Places stand-in's data file places.csv is not embedded.");
            using var reader = new StreamReader(stream, Encoding.UTF8);
            var list = new List<Entry>();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                    continue;
                var fields = line.Split(',');
                list.Add(new Entry
                {
                    Id = "place-" + (list.Count + 1).ToString(CultureInfo.InvariantCulture),
                    Name = fields[0],
                    FullText = fields[0] + ", " + fields[1],
                    LatLng = new LatLng(double.Parse(fields[2], CultureInfo.InvariantCulture), double.Parse(fields[3], CultureInfo.InvariantCulture)),
                });
            }
            return list;
        }
    }

    public sealed class FetchPlaceRequest : Java.Lang.Object
    {
        private FetchPlaceRequest(string placeId, IList<Place.Field> fields) { PlaceId = placeId; Fields = fields; }
        public string PlaceId { get; }
        public IList<Place.Field> Fields { get; }

        public static Builder InvokeBuilder(string placeId, IList<Place.Field> placeFields) => new Builder(placeId, placeFields);

        public sealed class Builder : Java.Lang.Object
        {
            private readonly string placeId;
            private readonly IList<Place.Field> fields;
            internal Builder(string placeId, IList<Place.Field> fields) { this.placeId = placeId; this.fields = fields; }
            public FetchPlaceRequest Build() => new FetchPlaceRequest(placeId, fields);
        }
    }

    public sealed class FetchPlaceResponse : Java.Lang.Object
    {
        public FetchPlaceResponse(Place place) { Place = place; }
        public Place Place { get; }
    }

    public sealed class FindAutocompletePredictionsRequest : Java.Lang.Object
    {
        public string Query { get; private set; }
        public RectangularBounds LocationBias { get; private set; }
        public IList<string> TypesFilter { get; private set; }
        public AutocompleteSessionToken SessionToken { get; private set; }

        public static Builder InvokeBuilder() => new Builder();

        public sealed class Builder : Java.Lang.Object
        {
            private readonly FindAutocompletePredictionsRequest request = new FindAutocompletePredictionsRequest();
            public Builder SetLocationBias(RectangularBounds bias) { request.LocationBias = bias; return this; }
            public Builder SetTypesFilter(IList<string> types) { request.TypesFilter = types; return this; }
            public Builder SetSessionToken(AutocompleteSessionToken token) { request.SessionToken = token; return this; }
            public Builder SetQuery(string query) { request.Query = query; return this; }
            public FindAutocompletePredictionsRequest Build() => request;
        }
    }

    public sealed class FindAutocompletePredictionsResponse : Java.Lang.Object
    {
        public FindAutocompletePredictionsResponse(IList<AutocompletePrediction> predictions) { AutocompletePredictions = predictions; }
        public IList<AutocompletePrediction> AutocompletePredictions { get; }
    }
}
