/*
 * Builds the MAUI application. It registers App along with the compatibility, SkiaSharp,
 * barcode-reader and media-element extensions, lets an optional caller hook adjust the builder,
 * then adds the map view handler and calls Build. Each call creates a new builder and returns a
 * new MauiApp.
 */
using System;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.LifecycleEvents;
using DalveTra.MeteoStation.Mobile.UI.Map;
using CommunityToolkit.Maui;
using ZXing.Net.Maui.Controls;
using SkiaSharp.Views.Maui.Controls.Hosting;
using Microsoft.Maui.Controls.Compatibility.Hosting;

namespace DalveTra.MeteoStation.Mobile;

public static class MauiProgram
{
    /// <summary>
    /// configureBuilder runs before the handlers are registered and before Build, so it can still
    /// change the builder.
    /// </summary>
    public static MauiApp CreateMauiApp(Action<MauiAppBuilder> configureBuilder = null)
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseMauiCompatibility()
            .UseSkiaSharp()
            .UseBarcodeReader();

        // IsMauiCommunityToolkitMediaElementSupported always returns true, so the media element is
        // always registered.
        if (IsMauiCommunityToolkitMediaElementSupported())
        {
            builder.UseMauiCommunityToolkitMediaElement();
        }

        if (configureBuilder != null)
        {
            configureBuilder(builder);
        }

        builder.ConfigureMauiHandlers(ConfigureMauiHandlers);

        return builder.Build();
    }

    internal static bool IsMauiCommunityToolkitMediaElementSupported()
    {
        return true;
    }

    static void ConfigureMauiHandlers(IMauiHandlersCollection handlers)
    {
        // Without this mapping, MAUI has no handler to create the platform view for MeteoMapView.
        handlers.AddHandler(typeof(MeteoMapView), typeof(MeteoMapViewHandler));
    }
}
