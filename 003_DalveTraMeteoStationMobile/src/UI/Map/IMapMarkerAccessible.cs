/*
 * Declares a single read-only IsAccessible flag.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Map
{
    public interface IMapMarkerAccessible
    {
        bool IsAccessible { get; }
    }
}
