// Stand-in for ZXing.Net.Maui's BarcodeFormat (flags; only the format the app asks for).
using System;

namespace ZXing.Net.Maui
{
    [Flags]
    public enum BarcodeFormat
    {
        QrCode = 2048,
    }
}
