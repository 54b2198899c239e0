/*
 * Event arguments carrying a Cancel flag that only this assembly can read or set.
 */
using System;

namespace DalveTra.MeteoStation.Mobile.UI
{
    class CancelEventArgs : EventArgs
    {
        internal bool Cancel { get; set; }

        public CancelEventArgs() : base()
        {

        }
    }
}
