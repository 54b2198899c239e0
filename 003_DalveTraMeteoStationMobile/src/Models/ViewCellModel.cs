namespace DalveTra.MeteoStation.Mobile.Models
{
    /// <summary>
    /// A two-line list row: its text, the detail under it, and the key it stands for.
    /// </summary>
    public class ViewCellModel
    {
        public string Key { get; set; }
        public string Text { get; set; }
        public string Detail { get; set; }
    }
}
