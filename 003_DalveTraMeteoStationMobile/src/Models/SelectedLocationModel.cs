using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.Models
{
    /// <summary>
    /// A position picked for a station, with how it was picked.
    /// </summary>
    public class SelectedLocationModel
    {
        public enum Source
        {
            Automatic,
            LocationRequest,
            MapManipulation,
            Search,
        }

        public Source SelectionSource { get; }
        public Location Location { get; }
        public string Name { get; }

        /// <summary>
        /// Marked on the map or found by search, rather than taken from the device position.
        /// </summary>
        public bool IsManuallySelected => SelectionSource == Source.MapManipulation || SelectionSource == Source.Search;

        public SelectedLocationModel(Source selectionSource, Location location, string name = null)
        {
            SelectionSource = selectionSource;
            Location = location;
            Name = name;
        }
    }
}
