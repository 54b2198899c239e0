/*
 * Map marker contract with identity, display text, location, flag properties, drag and active
 * state, and a cache key. It raises property change notifications, and only TemporaryID is
 * writable.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
    public interface IMapMarker : INotifyPropertyChanged
    {
        string TemporaryID { get; set; }

        string ID { get; }
        string Name { get; }
        string Title { get; }
        string Snippet { get; }
        Location Location { get; }
        IEnumerable<string> FlagProperties { get; }

        bool AllowDrag { get; }
        bool IsActive { get; }
        string CacheKey { get; }
    }
}
