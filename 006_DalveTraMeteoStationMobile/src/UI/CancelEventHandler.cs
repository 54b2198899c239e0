/*
 * Internal delegate for handlers that receive the sender and a CancelEventArgs.
 */
namespace DalveTra.MeteoStation.Mobile.UI
{
    delegate void CancelEventHandler(object sender, CancelEventArgs e);
}
