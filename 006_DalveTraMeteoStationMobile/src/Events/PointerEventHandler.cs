/*
 * Delegate for handlers that receive the sender and a PointerEventArgs.
 */
namespace DalveTra.MeteoStation.Mobile.Events
{
    public delegate void PointerEventHandler(object sender, PointerEventArgs e);
}
