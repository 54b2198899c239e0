/*
 * Item with a string ID and text, returned by IAutoCompleteSource queries.
 */
namespace DalveTra.MeteoStation.Mobile.Models
{
    public interface IDataObject
    {
        string ID { get; set; }
        string Text { get; set; }
    }
}
