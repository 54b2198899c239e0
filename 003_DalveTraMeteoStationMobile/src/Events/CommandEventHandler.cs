/*
 * Handler signature taking the sender and CommandEventArgs for command events.
 */
namespace DalveTra.MeteoStation.Mobile.Events
{
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);
}
