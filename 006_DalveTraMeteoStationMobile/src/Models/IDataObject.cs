/*
 * Minimal item shape with a string identifier and display text.
 */
namespace DalveTra.MeteoStation.Mobile.Models
{
    public interface IDataObject
    {
        string ID { get; set; }
        string Text { get; set; }
    }
}
