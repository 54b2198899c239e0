/*
 * Delegate for handlers that receive the sender and a JavaScriptEventArgs.
 */
namespace DalveTra.MeteoStation.Mobile.Events
{
    public delegate void JavaScriptEventHandler(object sender, JavaScriptEventArgs e);
}
