/*
 * Delegate for handlers that receive the sender and a CommandEventArgs.
 */
namespace DalveTra.MeteoStation.Mobile.Events
{
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);
}
