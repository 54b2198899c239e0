/*
 * A map marker model that holds identifiers, display texts, a Location, a set of flag strings,
 * drag and active flags and a cache key. All of these are plain auto-properties with no validation
 * or defaults beyond null and false.
 */
using System.Collections.Generic;
using System.ComponentModel;

using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
    public class TrackPoint : IMapMarker, INotifyPropertyChanged
    {
        public string TemporaryID { get; set; }

        public string ID { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public string Snippet { get; set; }

        public Location Location { get; set; }
        public IEnumerable<string> FlagProperties { get; set; }

        public bool AllowDrag { get; set; }
        public bool IsActive { get; set; }
        public string CacheKey { get; set; }

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
