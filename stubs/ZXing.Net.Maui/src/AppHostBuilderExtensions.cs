// Stand-in for ZXing.Net.Maui.Controls' UseBarcodeReader (the camera view reads its picture by itself here, so no handler is registered).
using Microsoft.Maui.Hosting;

namespace ZXing.Net.Maui.Controls
{
    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseBarcodeReader(this MauiAppBuilder builder)
        {
            return builder;
        }
    }
}
