/*
 * Wraps a string payload for event handlers; Data is fixed at construction.
 */
using System;

namespace DalveTra.MeteoStation.Mobile.Events
{
    public class JavaScriptEventArgs : EventArgs
    {
        public string Data { get; }
        public JavaScriptEventArgs(string data)
        {
            Data = data;
        }
    }
}
