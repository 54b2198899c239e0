/*
 * Item carrying a group key and a flag for hiding its group header.
 */
namespace DalveTra.MeteoStation.Mobile.Models
{
    public interface IGroupItem
    {
        string Key { get; set; }
        bool HideGroupHeader { get; set; }
    }
}
