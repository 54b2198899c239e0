/*
 * Handler signature for IJavaScriptProxy.Event, taking the sender and JavaScriptEventArgs.
 */
namespace DalveTra.MeteoStation.Mobile.Events
{
    public delegate void JavaScriptEventHandler(object sender, JavaScriptEventArgs e);
}
