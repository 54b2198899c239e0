/*
 * A plain pair of an ID string and display text, implementing IDataObject.
 */
namespace DalveTra.MeteoStation.Mobile.Models
{
    public class DataObject : IDataObject
    {
        public string ID { get; set; }
        public string Text { get; set; }
    }
}
