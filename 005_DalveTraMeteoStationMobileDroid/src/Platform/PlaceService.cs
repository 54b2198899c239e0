/*
 * Wraps the Google Places SDK and the Android Geocoder to turn text into city suggestions, a place
 * ID into coordinates and coordinates into a place name. Initialize must be called before the
 * other methods: it creates the Places client once per process in a static field, and a new
 * geocoder and autocomplete session token on each call. Query sends that session token, so all
 * autocomplete requests until the next Initialize belong to one session. Dispose releases the
 * geocoder and token but leaves the shared client.
 */
using Android.Gms.Maps.Model;
using Android.Gms.Extensions;
using Android.Locations;
using Android.Text;
using Android.Text.Style;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.GoogleAndroid.Libraries.Places.Api;
using Xamarin.GoogleAndroid.Libraries.Places.Api.Model;
using Xamarin.GoogleAndroid.Libraries.Places.Api.Net;
using Location = DalveTra.MeteoStation.Web.Models.Location;
using System.Linq;
using Android.Content;
using Android.App;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class PlaceService
        : Java.Lang.Object, IPlaceService
    {
        public void Initialize()
        {
            // Created by the first instance that initializes and reused by all later ones.
            if (placesClient == null)
                placesClient = Places.CreateClient(Application.Context);

            autocompleteSessionToken = AutocompleteSessionToken.NewInstance();

            geocoder = new Geocoder(Application.Context);
        }


        /// <summary>
        /// Passed as a bias, so predictions outside this box can still appear.
        /// </summary>
        private static RectangularBounds locationBias = RectangularBounds.NewInstance(
            new LatLngBounds(
                new LatLng(30.0, -13.0),  // SW lat, lng - Canary Islands
                new LatLng(72.0, 42.0))); // NE lat, lng - Russia

        private Geocoder geocoder;
        private static IPlacesClient placesClient;
        private AutocompleteSessionToken autocompleteSessionToken;

        public async Task<PlaceModel> GetPlace(Location location)
        {
            // Reverse geocoding asks for up to 5 candidate addresses.
            IList<Address> addresses = await geocoder.GetFromLocationAsync(
                Convert.ToDouble(location.Latitude),
                Convert.ToDouble(location.Longitude),
                5);


            // Picks, in order, the first address with both locality and sub-admin area, else the
            // first with a locality, else the first at all; e.g. results [A without locality, B
            // with locality only, C with both] give C. With the last fallback Locality may be null
            // or empty, and so would every text field below.
            Address preferredAddress = addresses.FirstOrDefault(p => !string.IsNullOrEmpty(p.Locality) && !string.IsNullOrEmpty(p.SubAdminArea));
            preferredAddress = preferredAddress ?? addresses.FirstOrDefault(p => !string.IsNullOrEmpty(p.Locality));
            preferredAddress = preferredAddress ?? addresses.FirstOrDefault();

            if (preferredAddress != null)
            {
                // Every text field gets the locality; no other address part is used.
                PlaceModel place = new PlaceModel();
                place.Text = preferredAddress.Locality;

                place.FullText = preferredAddress.Locality;
                place.PrimaryText = preferredAddress.Locality;
                place.SecondaryText = preferredAddress.Locality;
                return place;
            }

            // Reached when the geocoder returned no addresses.
            return null;
        }

        public async Task<Location> GetLocation(string placeId)
        {
            // Only coordinates are requested for the place.
            var placeFields = new List<Place.Field> { Place.Field.LatLng };

            var placeRequest = FetchPlaceRequest.InvokeBuilder(placeId, placeFields)
                                                .Build();

            var place = (await placesClient.FetchPlace(placeRequest).AsAsync<FetchPlaceResponse>()).Place;
            if (place != null)
                return new Location(place.LatLng.Latitude, place.LatLng.Longitude);

            return null;
        }

        public async Task<IEnumerable<IDataObject>> Query(string query)
        {
            if (string.IsNullOrWhiteSpace(query))
                return Enumerable.Empty<PlaceModel>();

            var matchStyle = new StyleSpan(Android.Graphics.TypefaceStyle.Normal);


            var autocompletePredictionsRequest = FindAutocompletePredictionsRequest.InvokeBuilder()
                                                                                    .SetLocationBias(locationBias)
                                                                                    .SetTypesFilter(new List<string> { PlaceTypes.Cities } )
                                                                                    .SetSessionToken(autocompleteSessionToken)
                                                                                    .SetQuery(query)
                                                                                    .Build();

            var autocompletePredictionsResponse = await placesClient.FindAutocompletePredictions(autocompletePredictionsRequest).AsAsync<FindAutocompletePredictionsResponse>();
            // Select is lazy: the PlaceModel objects are built each time the returned sequence is
            // enumerated. ID holds the place ID that GetLocation later resolves.
            return autocompletePredictionsResponse.AutocompletePredictions.Select(x =>
            {
                var place = new PlaceModel();
                place.ID = x.PlaceId;
                place.Text = x.GetFullText(matchStyle).ToString();
                return place;
            });
        }

        #region IDisposable
        private bool disposedValue;
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Both were created by Initialize; the static client is not disposed here
                    // because other instances share it.
                    geocoder.Dispose();
                    autocompleteSessionToken.Dispose();
                }

                disposedValue = true;
            }
            base.Dispose(disposing);
        }

        public new void Dispose()
        {
            Dispose(true);
        }
        #endregion IDisposable
    }
}
