/*
 * A plain map marker whose properties are all set from outside, created either empty or with a
 * location, and always anchored at the bottom.
 */
using System.ComponentModel;
using Location = DalveTra.MeteoStation.Web.Models.Location;

namespace DalveTra.MeteoStation.Mobile.UI.Map;

public class TrackPoint : IMapMarker, INotifyPropertyChanged
{
    public TrackPoint()
    {
    }

    public TrackPoint(Location location)
    {
        Location = location;
    }

    public string TemporaryID { get; set; }

    public string ID { get; set; }

    public string Image { get; set; }

    public string Name { get; set; }

    public string Title { get; set; }

    public string Snippet { get; set; }

    public Location Location { get; set; }

    public IEnumerable<string> FlagProperties { get; set; }

    public bool AllowDrag { get; set; }

    public bool IsActive { get; set; }

    public MarkerAnchor Anchor => MarkerAnchor.Bottom;

    /// <summary>
    /// The cache key is the image string, so points that share an image share a key, and a null
    /// Image gives a null key.
    /// </summary>
    public string CacheKey => Image;

    public event PropertyChangedEventHandler PropertyChanged;
}
