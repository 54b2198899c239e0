/*
 * Carries a command's string parameter to event handlers, fixed once constructed.
 */
using System;

namespace DalveTra.MeteoStation.Mobile.Events
{
    public class CommandEventArgs : EventArgs
    {
        public string CommandParameter { get; }
        public CommandEventArgs(string commandParameter)
        {
            CommandParameter = commandParameter;
        }
    }
}
