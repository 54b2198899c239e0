using System.Collections.Generic;
using System.ComponentModel;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
    /// <summary>
    /// Contract for an object drawn as a marker on the map. Property changes raised by it can drive
    /// icon refreshes.
    /// </summary>
    public interface IMapMarker : INotifyPropertyChanged
    {
        /// <summary>
        /// Marker temporary ID, available only when the marker is valid.
        /// If set to null, the marker is deleted when removed from the MapView markers collection.
        /// </summary>
        string TemporaryID { get; set; }

        /// <summary>
        /// Marker unique ID.
        /// </summary>
        string ID { get; }

        /// <summary>
        /// Marker name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Marker title. Used when displaying a default marker info window.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Marker description. Used when displaying a default marker info window.
        /// </summary>
        string Snippet { get; }

        /// <summary>
        /// Marker coordinates.
        /// </summary>
        Location Location { get; }

        /// <summary>
        /// List of string identifiers that represent the properties of the instance
        /// whose changes affect how the object is drawn. Currently just used to
        /// potentially auto-trigger a refresh of the custom icon of the marker object.
        /// </summary>
        IEnumerable<string> FlagProperties { get; }

        /// <summary>
        /// Allow the marker to be dragged.
        /// </summary>
        bool AllowDrag { get; }

        /// <summary>
        /// Returns whether the marker is the one just added among those visible in the MapView.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Cached key associated to the marker. This temporary key is set only for access to
        /// the custom overlay GDI+ surface cache and is not used elsewhere in the lifetime
        /// of the marker within the MapView.
        /// </summary>
        string CacheKey { get; }

        /// <summary>
        /// Anchor of the marker within the bounding rectangle of the icon.
        /// </summary>
        MarkerAnchor Anchor { get; }
    }
}
