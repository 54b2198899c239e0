/*
 * Place lookup that also answers autocomplete queries; it resolves a place ID to a Location and a
 * Location to a PlaceModel.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models;
using System;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IPlaceService : IAutoCompleteSource, IDisposable
    {
        void Initialize();

        Task<Location> GetLocation(string placeId);

        Task<PlaceModel> GetPlace(Location location);
    }
}
