// Stand-in for SkiaSharp.Views.Maui.Controls.Hosting's UseSkiaSharp (SKCanvasView paints by itself here, so no handler is registered).
using Microsoft.Maui.Hosting;

namespace SkiaSharp.Views.Maui.Controls.Hosting
{
    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseSkiaSharp(this MauiAppBuilder builder)
        {
            return builder;
        }
    }
}
