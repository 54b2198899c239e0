/*
 * Plain data holder with an identifier, a text and a description.
 */
namespace DalveTra.MeteoStation.Mobile.Models.NitroTester
{
    public class Item
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
    }
}
