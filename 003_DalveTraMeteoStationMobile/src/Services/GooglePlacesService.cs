/*
 * Serves place lookups through the server's geocoding endpoints. Query returns autocomplete
 * suggestions, GetLocation resolves a chosen place ID to a location, and GetPlace names a location
 * by reverse geocoding. Query and GetLocation share one session token until GetLocation completes
 * and a new one is drawn.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Platform;

namespace DalveTra.MeteoStation.Mobile.Services;

using DalveTra.MeteoStation.Web.Models;

internal class GooglePlacesService : BaseService, IPlaceService
{
    private string sessionToken;
    public GooglePlacesService(string token)
        : base(token)
    {
        ResetSessionToken();
    }

    /// <summary>
    /// Has an empty body, so the only setup is the session token drawn in the constructor.
    /// </summary>
    public void Initialize()
    {
    }

    private void ResetSessionToken()
    {
        // The "N" format gives 32 hex digits with no dashes, so a path "abc" becomes
        // "abc?session=" followed by those digits.
        sessionToken = Guid.NewGuid().ToString("N");
    }

    public async Task<Location> GetLocation(string placeId)
    {
        var searchPath = placeId + "?session=" + sessionToken;

        var statusModel = await GetAsync<Location>(Urls.Geocoding_Location, searchPath);
        ResetSessionToken();

        if (statusModel.Success)
        {
            return statusModel.Data;
        }

        return null;
    }

    /// <summary>
    /// The first name the server's reverse geocoding gives for the location fills every text of the
    /// place; null when it gives none.
    /// </summary>
    public async Task<PlaceModel> GetPlace(Location location)
    {
        var statusModel = await PostAsync<IEnumerable<string>>(Urls.Geocoding_ReverseGeocode, location);
        var name = statusModel.Success ? statusModel.Data?.FirstOrDefault() : null;
        if (name == null)
        {
            return null;
        }
        return new PlaceModel { Text = name, FullText = name, PrimaryText = name, SecondaryText = name };
    }

    public async Task<IEnumerable<IDataObject>> Query(string term)
    {
        var searchPath = term + "?session=" + sessionToken;

        var statusModel = await GetAsync<Dictionary<string, string>>(Urls.Geocoding_Autocomplete, searchPath);

        if (statusModel.Success)
        {
            // Each dictionary key becomes the place ID and each value its display text, and the
            // sequence is built lazily on enumeration.
            return statusModel.Data.Select(x => new PlaceModel { ID = x.Key, Text = x.Value });
        }

        return Enumerable.Empty<IDataObject>();
    }
}
