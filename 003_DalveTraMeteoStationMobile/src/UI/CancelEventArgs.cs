/*
 * Event arguments with a settable Cancel flag visible only inside this assembly.
 */
namespace DalveTra.MeteoStation.Mobile.UI;

class CancelEventArgs : EventArgs
{
    internal bool Cancel { get; set; }
}
