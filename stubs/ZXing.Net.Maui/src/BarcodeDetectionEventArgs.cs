// Stand-in for ZXing.Net.Maui's BarcodeDetectionEventArgs.
using System;

namespace ZXing.Net.Maui
{
    public class BarcodeDetectionEventArgs : EventArgs
    {
        public BarcodeDetectionEventArgs(BarcodeResult[] results)
        {
            Results = results;
        }

        public BarcodeResult[] Results { get; }
    }
}
