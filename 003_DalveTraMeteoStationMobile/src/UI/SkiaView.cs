/*
 * A SkiaSharp canvas view whose every paint calls the overridable Draw, which by default invokes
 * the CustomDraw delegate. Refresh raises RefreshRequested and then invalidates the surface to
 * request a new paint. OnGeometryChanged is a static bindable-property callback that routes to
 * Refresh. Static helpers load typefaces through the platform asset service and read the screen
 * density from the device info service.
 */
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;

namespace DalveTra.MeteoStation.Mobile.UI;

public class SkiaView : SKCanvasView
{
    private double width;
    private double height;

    public delegate void DrawDelegate(SKSurface surface, SKImageInfo info);

    public DrawDelegate CustomDraw { get; set; }

    public enum FillMode
    {
        None,
        Fill,
        Clip
    }

    private static string GetFilePath(string name)
    {
        return "Fonts/" + name;
    }

    internal static SKTypeface GetDefaultTypeface(bool useFallback = false)
    {
        var assets = DependencyService.Get<Mobile.Platform.IAssets>();

        string filename = GetFilePath("OpenSans-Regular");

        // The fallback replaces OpenSans with Roboto. Both names get the Fonts prefix and no file
        // extension.
        if (useFallback)
            filename = GetFilePath("Roboto-Regular");

        // The asset is copied into a byte array, so the typeface keeps its data after both streams
        // are disposed.
        using (var assetStream = assets.GetContentStream(filename))
        using (var ms = new MemoryStream())
        {
            assetStream.CopyTo(ms);
            return SKTypeface.FromStream(new SKMemoryStream(ms.ToArray()));
        }
    }

    internal static SKTypeface GetBoldTypeface()
    {
        var assets = DependencyService.Get<Mobile.Platform.IAssets>();

        string filename = GetFilePath("OpenSans-SemiBold");

        using (var assetStream = assets.GetContentStream(filename))
        using (var ms = new MemoryStream())
        {
            assetStream.CopyTo(ms);
            return SKTypeface.FromStream(new SKMemoryStream(ms.ToArray()));
        }
    }

    internal static float GetScalingFactor()
    {
        var deviceInfoService = DependencyService.Get<Mobile.Platform.IDeviceInfoService>();
        return deviceInfoService.ScreenDensity;
    }

    /// <summary>
    /// Built from the last allocated size, so it stays zero-sized until the first allocation.
    /// </summary>
    public Rect Rectangle => new Rect(0, 0, width, height);
    public event EventHandler RefreshRequested;

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);

        // Bindings are reapplied only when the size actually changes. Repeated layout passes with
        // an unchanged size skip ApplyBindings.
        if (this.width != width || this.height != height)
        {
            this.width = width;
            this.height = height;
            ApplyBindings();
        }
    }

    protected static void OnGeometryChanged(BindableObject sender, object oldValue, object newValue)
    {
        (sender as SkiaView)?.Refresh();
    }

    public virtual void Refresh()
    {
        RefreshRequested?.Invoke(this, EventArgs.Empty);
        // The event is raised first, so listeners can update state before the repaint is
        // requested.
        InvalidateSurface();
    }

    public virtual void OnPointer(Events.PointerEventArgs e)
    {
    }

    public virtual void Draw(SKSurface surface, SKImageInfo info)
    {
        CustomDraw?.Invoke(surface, info);
    }

    protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
    {
        Draw(e.Surface, e.Info);
    }
}
