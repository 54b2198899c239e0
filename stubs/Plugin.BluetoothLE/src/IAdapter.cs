// Stand-in for Plugin.BluetoothLE's IAdapter.
using System;

namespace Plugin.BluetoothLE
{
    public interface IAdapter
    {
        AdapterStatus Status { get; }

        bool IsScanning { get; }

        /// <summary>The current status at once, then every change.</summary>
        IObservable<AdapterStatus> WhenStatusChanged();

        /// <summary>Scans until the subscription is disposed or StopScan is called.</summary>
        IObservable<IScanResult> Scan(ScanConfig config = null);

        void StopScan();
    }
}
