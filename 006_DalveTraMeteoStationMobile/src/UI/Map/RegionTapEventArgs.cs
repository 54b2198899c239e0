/*
 * Event data that carries one IMapRegion, given at construction and settable afterwards.
 */
using System;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
    public class RegionTapEventArgs : EventArgs
    {
        public IMapRegion Region { get; set; }

        public RegionTapEventArgs(IMapRegion region)
        {
            Region = region;
        }
    }
}
