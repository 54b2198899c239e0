/*
 * Map region with a numeric ID, outer boundary locations, hole rings as arrays of locations, and
 * overlay properties; only TemporaryID is writable.
 */
using System.Collections.Generic;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
    public interface IMapRegion
    {
        string TemporaryID { get; set; }
        int ID { get; }
        string Name { get; }
        Location[] Bounds { get; }
        Location[][] Holes { get; }
        IEnumerable<string> OverlayProperties { get; }
    }
}
