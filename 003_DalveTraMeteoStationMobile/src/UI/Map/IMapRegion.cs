using System.Collections.Generic;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
    /// <summary>
    /// Contract for a polygon region drawn on the map.
    /// </summary>
    public interface IMapRegion
    {
        /// <summary>
        /// Region temporary ID, available only when the region is valid.
        /// If set to null, the region is deleted when removed from the MapView regions collection.
        /// </summary>
        string TemporaryID { get; set; }

        /// <summary>
        /// Region unique ID.
        /// </summary>
        int ID { get; }

        /// <summary>
        /// Region name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Region bounds vertexes in clockwork order.
        /// </summary>
        Location[] Bounds { get; }

        /// <summary>
        /// Region holes, whose bounds vertexes are not in clockwork order.
        /// </summary>
        Location[][] Holes { get; }

        /// <summary>
        /// List of string identifiers that represent the properties of the instance
        /// whose changes affect how the object is drawn. Currently just used to
        /// potentially auto-trigger a refresh of the custom draw of the region object.
        /// </summary>
        IEnumerable<string> OverlayProperties { get; }
    }
}
