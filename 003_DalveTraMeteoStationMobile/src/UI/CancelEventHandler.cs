/*
 * Declares an internal handler delegate taking a sender and CancelEventArgs.
 */
namespace DalveTra.MeteoStation.Mobile.UI
{
    internal delegate void CancelEventHandler(object sender, CancelEventArgs e);
}
