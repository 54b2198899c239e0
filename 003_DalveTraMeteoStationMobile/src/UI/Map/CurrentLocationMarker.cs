/*
 * Represents the user's own position as a map marker, centred on its location, with a fixed ID and
 * a cache key derived from the snippet. Setting Snippet, Location or IsActive raises
 * PropertyChanged, while Name, AllowDrag and Style raise nothing when set.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Location = DalveTra.MeteoStation.Web.Models.Location;

namespace DalveTra.MeteoStation.Mobile.UI.Map;

/// <summary>
/// The user's position on the map: a symbol (<see cref="Snippet"/>) drawn with <see cref="Style"/>.
/// </summary>
public class CurrentLocationMarker : IMapMarker, INotifyPropertyChanged
{
    Location location;
    string snippet;
    bool isActive;

    public string TemporaryID { get; set; }

    /// <summary>
    /// Every instance has the same ID, which is the type name.
    /// </summary>
    public string ID => nameof(CurrentLocationMarker);

    public string Name { get; set; }

    public string Title => Name;

    public string Snippet
    {
        get => snippet;
        set { snippet = value; OnPropertyChanged(); }
    }

    public Location Location
    {
        get => location;
        set { location = value; OnPropertyChanged(); }
    }

    public IEnumerable<string> FlagProperties => Enumerable.Empty<string>();

    public bool AllowDrag { get; set; }

    public bool IsActive
    {
        get => isActive;
        set { isActive = value; OnPropertyChanged(); }
    }

    public MarkerStyle Style { get; set; }

    /// <summary>
    /// Markers with the same snippet share a cache key, and a null snippet yields just the type
    /// name.
    /// </summary>
    public string CacheKey => nameof(CurrentLocationMarker) + Snippet;

    public MarkerAnchor Anchor => MarkerAnchor.Center;

    public event PropertyChangedEventHandler PropertyChanged;

    void OnPropertyChanged([CallerMemberName] string propertyName = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
