/*
 * Plain data holder pairing a string ID with display text.
 */
using DalveTra.MeteoStation.Mobile.Models;

namespace DalveTra.MeteoStation.Mobile.Models
{
    public class DataObject : IDataObject
    {
        public string ID { get; set; }
        public string Text { get; set; }
    }
}
