/*
 * An Item with a timestamp, visible only inside its own assembly.
 */
using System;

namespace DalveTra.MeteoStation.Mobile.Models.NitroTester
{
    class ScanItem : Item
    {
        public DateTime Timestamp { get; set; }
    }
}
