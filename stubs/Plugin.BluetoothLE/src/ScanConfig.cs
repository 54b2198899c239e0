// Stand-in for Plugin.BluetoothLE's ScanConfig and BleScanType.
using System;
using System.Collections.Generic;

namespace Plugin.BluetoothLE
{
    public enum BleScanType
    {
        Balanced,
        LowLatency
    }

    public class ScanConfig
    {
        public BleScanType ScanType { get; set; } = BleScanType.Balanced;

        /// <summary>The services to look for (the radio's filter; this stand-in has no radio).</summary>
        public List<Guid> ServiceUuids { get; set; } = new List<Guid>();
    }
}
