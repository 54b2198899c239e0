/*
 * Handler signature taking the sender and PointerEventArgs for pointer events.
 */
namespace DalveTra.MeteoStation.Mobile.Events
{
    public delegate void PointerEventHandler(object sender, PointerEventArgs e);
}
