/*
 * Wraps a single map region, given at construction, as event data.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Map;

public class RegionTapEventArgs : EventArgs
{
    public IMapRegion Region { get; set; }

    public RegionTapEventArgs(IMapRegion region)
    {
        Region = region;
    }
}
