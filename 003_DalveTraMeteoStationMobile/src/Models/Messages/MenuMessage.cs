/*
 * Message carrying a read-only IsPresented flag fixed at construction.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Messages;

public class MenuMessage
{
    public bool IsPresented { get; }

    public MenuMessage(bool isPresented)
    {
        IsPresented = isPresented;
    }
}
