/*
 * Event data holding one read-only string command parameter, fixed at construction.
 */
namespace DalveTra.MeteoStation.Mobile.Events;

public class CommandEventArgs : EventArgs
{
    public string CommandParameter { get; }

    public CommandEventArgs(string commandParameter)
    {
        CommandParameter = commandParameter;
    }
}
