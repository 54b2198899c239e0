/*
 * Turns a location into a place name with the Android Geocoder, and uses the Google Places SDK for
 * city autocomplete and for looking up a place's coordinates. Initialize must run first, because
 * it assigns the geocoder, the session token and the Places client used by the other methods.
 * Query sends autocomplete requests limited to cities, biased toward a fixed rectangle and sharing
 * one session token. GetLocation turns a chosen place ID back into coordinates. The Places client
 * and the bias are static, so all instances share them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Locations;
using Android.Text.Style;
using Android.Util;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Mobile.Platform;
using Android.Gms.Extensions;
using Xamarin.GoogleAndroid.Libraries.Places.Api;
using Xamarin.GoogleAndroid.Libraries.Places.Api.Model;
using Xamarin.GoogleAndroid.Libraries.Places.Api.Net;
using DalveTra.MeteoStation.Mobile.Models;
using Android.Runtime;

using Location = DalveTra.MeteoStation.Web.Models.Location;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    /// <summary>
    /// https://developer.android.com/reference/android/location/Geocoder
    /// https://github.com/xamarin/GooglePlayServicesComponents/tree/master/samples/Android/PlacesSample
    /// </summary>
    public class PlaceService : Java.Lang.Object, IPlaceService
    {
        private Geocoder geocoder;

        public void Initialize()
        {
            // The client is created only once and reused by later instances and later calls.
            if (placesClient == null)
            {
                placesClient = Places.CreateClient(Application.Context);
            }
            // Create a new token for the autocomplete session. Pass this to FindAutocompletePredictionsRequest,
            // and once again when the user makes a selection (for example when calling fetchPlace()).
            autocompleteSessionToken = AutocompleteSessionToken.NewInstance();

            // Each Initialize call also replaces the session token, which starts a new
            // autocomplete session.
            geocoder = new Geocoder(Application.Context);
        }

        public async Task<PlaceModel> GetPlace(Location location)
        {
            // Asks for at most five candidate addresses for the point.
            var adrresses = await geocoder.GetFromLocationAsync(location.Latitude, location.Longitude, 5);

            //find address with locality and administrative_area_level_2 (subAdminArea)
            var addr = adrresses.FirstOrDefault(p => !string.IsNullOrEmpty(p.Locality) && !string.IsNullOrEmpty(p.SubAdminArea))
                    //find anly address with locality. Because system returns diferrent result on diferent requests 
                    ?? adrresses.FirstOrDefault(p => !string.IsNullOrEmpty(p.Locality))
                    //or take first
                    ?? adrresses.FirstOrDefault();
            

            // addr is null only when the geocoder returned no addresses, since the last fallback
            // takes any first entry.
            if (addr != null)
            {
                // All four text fields get the locality. With the last fallback that value may be
                // null or empty.
                return new PlaceModel
                {
                    Text = addr.Locality,
                    FullText = addr.Locality,
                    PrimaryText = addr.Locality,
                    SecondaryText = addr.Locality,
                };
            }

            return null;
        }

        public async Task<Location> GetLocation(string placeId)
        {
            // Only the LatLng field is requested, so the returned place carries coordinates and
            // nothing else.
            var placeFields = new List<Place.Field> { Place.Field.LatLng}.ToList();
            var request = FetchPlaceRequest.InvokeBuilder(placeId, placeFields)
                .Build();
            // AsAsync turns the Play Services task into an awaitable .NET task.
            var place = (await placesClient.FetchPlace(request).AsAsync<FetchPlaceResponse>()).Place;
            if (place != null)
            {
                return new Location(place.LatLng.Latitude, place.LatLng.Longitude);
            }
            return null;
        }

        public async Task<IEnumerable<IDataObject>> Query(string query)
        {
            // A blank or whitespace query returns an empty list without calling Places.
            if (string.IsNullOrWhiteSpace(query))
            {
                return Enumerable.Empty<PlaceModel>();
            }

            // GetFullText applies this span to the matched parts. ToString then drops all spans,
            // leaving plain text.
            var matchStyle = new StyleSpan(Android.Graphics.TypefaceStyle.Normal);

            // A location bias favours results inside the rectangle but does not exclude results
            // outside it.
            var request = FindAutocompletePredictionsRequest.InvokeBuilder()
                .SetLocationBias( locationBias)
                .SetTypeFilter(TypeFilter.Cities)
                .SetSessionToken(autocompleteSessionToken)
                .SetQuery(query)
                .Build();
            
            var response = await placesClient.FindAutocompletePredictions(request).AsAsync<FindAutocompletePredictionsResponse>();
            // ID holds the Places place ID, which GetLocation expects. The Select is lazy and runs
            // when the caller enumerates it.
            return response.AutocompletePredictions.Select(x => new PlaceModel { ID = x.PlaceId, Text = x.GetFullText(matchStyle).ToString() });
        }


        #region IDisposable Support
        private bool disposedValue = false;
        private AutocompleteSessionToken autocompleteSessionToken;

        /// <summary>
        /// disposedValue stops a second call from disposing the geocoder and token again, while the
        /// base Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    geocoder.Dispose();
                    autocompleteSessionToken.Dispose();
                }

                disposedValue = true;
            }
            base.Dispose(disposing);
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        /// <summary>
        /// The bounds run from a southwest corner at latitude 30, longitude -13 to a northeast
        /// corner at latitude 72, longitude 42.
        /// </summary>
        static private Xamarin.GoogleAndroid.Libraries.Places.Api.Model.RectangularBounds locationBias =
            RectangularBounds.NewInstance(new Android.Gms.Maps.Model.LatLngBounds(
                new Android.Gms.Maps.Model.LatLng(30, -13), new Android.Gms.Maps.Model.LatLng(72, 42)));
        
        static private Xamarin.GoogleAndroid.Libraries.Places.Api.Net.IPlacesClient placesClient;
    }
}
