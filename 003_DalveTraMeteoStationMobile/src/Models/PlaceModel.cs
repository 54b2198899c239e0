namespace DalveTra.MeteoStation.Mobile.Models
{
    /// <summary>
    /// A place found by search or reverse geocoding: its ID and name (Text), with the full name and
    /// its primary (locality) and secondary (region) parts.
    /// </summary>
    public class PlaceModel : DataObject
    {
        public string FullText { get; set; }
        public string PrimaryText { get; set; }
        public string SecondaryText { get; set; }
    }
}
