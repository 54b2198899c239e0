/*
 * Posts a location to the server's reverse geocoding endpoint and returns the names it gives, or
 * an empty sequence when the call does not succeed.
 */
using DalveTra.MeteoStation.Mobile.Models;

namespace DalveTra.MeteoStation.Mobile.Services;

using DalveTra.MeteoStation.Web.Models;

internal class GeocodingService : BaseService
{
    public GeocodingService(string token)
        : base(token)
    {
    }

    public async Task<IEnumerable<string>> ReverseGeocode(Location location)
    {
        var statusModel = await PostAsync<IEnumerable<string>>(Urls.Geocoding_ReverseGeocode, location);
        if (statusModel.Success)
        {
            return statusModel.Data;
        }

        return Enumerable.Empty<string>();
    }
}
