// Stand-in for the Google Places SDK binding: no place service is reachable here, so queries find nothing.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Maps.Model;

namespace Xamarin.GoogleAndroid.Libraries.Places.Api
{
    public static class Places
    {
        public static bool IsInitialized { get; private set; }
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

    internal sealed class PlacesClient : Java.Lang.Object, IPlacesClient
    {
        public Android.Gms.Tasks.Task FetchPlace(FetchPlaceRequest request)
            => Android.Gms.Tasks.Task.FromResult(new FetchPlaceResponse(null));

        public Android.Gms.Tasks.Task FindAutocompletePredictions(FindAutocompletePredictionsRequest request)
            => Android.Gms.Tasks.Task.FromResult(new FindAutocompletePredictionsResponse(new List<AutocompletePrediction>()));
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
