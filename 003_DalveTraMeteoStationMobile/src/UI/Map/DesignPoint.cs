using System.ComponentModel;
using System.Runtime.CompilerServices;
using Location = DalveTra.MeteoStation.Web.Models.Location;

namespace DalveTra.MeteoStation.Mobile.UI.Map;

/// <summary>
/// A corner of a field outline being drawn. Primary points are the corners; secondary points are the
/// draggable midpoints between two corners, and a secondary point dragged by the user is promoted to
/// a primary one. Only observed points get native markers and neighbouring midpoints.
/// </summary>
public class DesignPoint : IMapMarker, INotifyPropertyChanged
{
    static int lastID;

    Location location;

    public DesignPoint()
    {
        ID = Interlocked.Increment(ref lastID).ToString();
        IsPrimary = true;
        Observe = true;
    }

    public DesignPoint(Location location) : this()
    {
        this.location = location;
    }

    /// <summary>
    /// A copy (same ID) that the collection can take as a replacement of <paramref name="other"/>.
    /// </summary>
    public DesignPoint(DesignPoint other)
    {
        ID = other.ID;
        TemporaryID = other.TemporaryID;
        location = other.location;
        IsPrimary = other.IsPrimary;
        IsPromoted = other.IsPromoted;
        Observe = other.Observe;
        AllowDrag = other.AllowDrag;
    }

    public string TemporaryID { get; set; }

    public string ID { get; set; }

    public string Name => null;

    public string Title => null;

    public string Snippet => null;

    public Location Location
    {
        get => location;
        set
        {
            location = value;
            OnPropertyChanged();
        }
    }

    public IEnumerable<string> FlagProperties => Enumerable.Empty<string>();

    public bool AllowDrag { get; set; } = true;

    public bool IsActive => IsPrimary;

    public string CacheKey => IsPrimary ? "designpoint_primary" : "designpoint_secondary";

    public MarkerAnchor Anchor => MarkerAnchor.Center;

    public bool IsPrimary { get; private set; }

    /// <summary>
    /// A midpoint the user dragged, which became a corner.
    /// </summary>
    public bool IsPromoted { get; private set; }

    /// <summary>
    /// The map shows native markers for the point and keeps its neighbouring midpoints.
    /// </summary>
    public bool Observe { get; private set; }

    public DesignPoint MakePrimary()
    {
        if (!IsPrimary)
        {
            IsPromoted = true;
        }
        IsPrimary = true;
        return this;
    }

    public DesignPoint MakeSecondary()
    {
        IsPrimary = false;
        IsPromoted = false;
        return this;
    }

    public DesignPoint DoObserve()
    {
        Observe = true;
        return this;
    }

    public DesignPoint DoNotObserve()
    {
        Observe = false;
        return this;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    void OnPropertyChanged([CallerMemberName] string propertyName = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
