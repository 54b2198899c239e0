/*
 * Draws a SkiaSharp layer over a map control: centred text labels for map regions and round
 * measurement markers at their locations. The overlay listens to the bound map's RefreshRequested
 * event and stores the projection that event carries. It then marks itself dirty and asks for a
 * redraw. Draw clears the canvas and, once a projection exists, paints only the regions and
 * markers that the projection reports as on screen. Marker circles and their text are rendered
 * once into small images, cached per template hash and per snippet string, then stamped at each
 * marker's screen point.
 */
using SkiaSharp;
using SkiaSharp.Views.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Web.Models.Enum;
using Color = Microsoft.Maui.Graphics.Color;
using Location = DalveTra.MeteoStation.Web.Models.Location;

namespace DalveTra.MeteoStation.Mobile.UI.Map;

/// <summary>
/// Shared styling, built once when the type is first used; colorAir, colorSoil, colorRain,
/// colorWind and colorMedium must already exist as Color entries in the application resources by
/// then, because the casts read them directly.
/// </summary>
public static class OverlayStyle
{
    public static readonly uint PathStrokeColor = 4284439800u;
    public static readonly uint PolygonStrokeColor = 4279617309u;
    public static readonly uint PolygonStrokeSoilColor = 4285154847u;
    public static readonly uint PolygonFillColor = 788529151u;
    public static readonly SKColor SkiaPathStrokeColor = new SKColor(PathStrokeColor);
    public static readonly SKColor SkiaPolygonStrokeColor = new SKColor(PolygonStrokeColor);
    public static readonly SKColor SkiaPolygonFillColor = new SKColor(PolygonFillColor);
    public static readonly SKColor SkiaColorAir = EColor.ToSkia((Color)Application.Current.Resources["colorAir"]);
    public static readonly SKColor SkiaColorSoil = EColor.ToSkia((Color)Application.Current.Resources["colorSoil"]);
    public static readonly SKColor SkiaColorRain = EColor.ToSkia((Color)Application.Current.Resources["colorRain"]);
    public static readonly SKColor SkiaColorWind = EColor.ToSkia((Color)Application.Current.Resources["colorWind"]);
    public static readonly SKColor SkiaColorMedium = EColor.ToSkia((Color)Application.Current.Resources["colorMedium"]);
    public static readonly float ScalingFactor = SkiaView.GetScalingFactor();
    internal static readonly SKTypeface DefaultTypeface = SkiaView.GetDefaultTypeface(false);
    internal static readonly SKTypeface DefaultTypefaceBold = SkiaView.GetBoldTypeface();
    internal static readonly bool WithStroke = true;
    internal static readonly bool WithBackground = true;
    internal static readonly int TopOffset = 120;
    public static readonly int BorderUniversalInner = 1;
    public static readonly int BorderUniversal = 2;
    /// <summary>
    /// Scaled widths are truncated to int, so a scaling factor of 2.5 makes Border 5 and
    /// BorderInner 2.
    /// </summary>
    public static readonly int BorderInner = (int)(BorderUniversalInner * ScalingFactor);
    public static readonly int Border = (int)(BorderUniversal * ScalingFactor);
    internal static readonly float TextSize = 18f * ScalingFactor;
    internal static readonly float LargeTextSize = 20f * ScalingFactor;
    /// <summary>
    /// These paints are static and shared by every overlay; DrawMarkerText sets TextBoxPaint.Color
    /// (or TextPaint.Color in its else branch), and that colour stays in place for later draws.
    /// </summary>
    internal static readonly SKPaint TextPaint = new SKPaint { Color = SKColors.White, IsAntialias = true, TextSize = TextSize, StrokeWidth = 0f, Style = SKPaintStyle.Fill, Typeface = DefaultTypeface };
    internal static readonly SKPaint LargeTextPaint = new SKPaint { Color = SKColors.White, IsAntialias = true, TextSize = LargeTextSize, StrokeWidth = 0f, Style = SKPaintStyle.Fill, Typeface = DefaultTypeface };
    internal static readonly SKPaint TextStrokePaint = new SKPaint { Color = SKColors.Black, IsAntialias = true, TextSize = TextSize, StrokeWidth = Border, Style = SKPaintStyle.Stroke, Typeface = DefaultTypeface };
    internal static readonly SKPaint TextBoxPaint = new SKPaint { Color = SKColors.Gray, Style = SKPaintStyle.Fill };
    internal static readonly SKPaint PinPaint = new SKPaint { Color = SKColors.Black, StrokeWidth = Border, Style = SKPaintStyle.Stroke };
    internal static readonly SKPaint PathStrokePaint = new SKPaint { Color = SkiaPathStrokeColor, IsAntialias = true, StrokeWidth = Border, Style = SKPaintStyle.Stroke };
    internal static readonly SKPaint PolygonInnerStrokePaint = new SKPaint { Color = SkiaPolygonStrokeColor, IsAntialias = true, StrokeWidth = BorderInner, Style = SKPaintStyle.Stroke };
    internal static readonly SKPaint PolygonStrokePaint = new SKPaint { Color = SkiaPolygonStrokeColor, IsAntialias = true, StrokeWidth = Border, Style = SKPaintStyle.Stroke };
    internal static readonly SKPaint PolygonFillPaint = new SKPaint { Color = SkiaPolygonFillColor, IsAntialias = false, Style = SKPaintStyle.Fill };
    internal static readonly SKPaint MarkerBorderPaint = new SKPaint { Color = SKColors.White, StrokeWidth = Border, Style = SKPaintStyle.Stroke };
}

public class MeteoMapViewOverlay : SkiaView
{
    public static BindableProperty MapViewProperty = BindableProperty.Create(nameof(MapView), typeof(IMeteoMapViewControl), typeof(MeteoMapViewOverlay), null, BindingMode.OneWay, propertyChanged: MapViewPropertyChanged);
    /// <summary>
    /// Background circle images are keyed by DeviceMarker template hash and text images by snippet
    /// string; both are filled on first need and kept for the overlay's lifetime.
    /// </summary>
    private readonly Dictionary<ulong, SKImage> bgTemplates = new Dictionary<ulong, SKImage>();
    private readonly Dictionary<string, SKImage> fgTemplates = new Dictionary<string, SKImage>();
    /// <summary>
    /// Latest projection from the map; it stays null until the first refresh event, and nothing is
    /// drawn before then.
    /// </summary>
    private IProjection projection;
    private const int selectedMarkerHalfHeight = 43;
    private const int regularMarkerHalfHeight = 22;
    private double width;
    private double height;
    /// <summary>
    /// Set by Refresh and cleared after a pass that had a projection, so a requested redraw still
    /// goes through when both custom overlays are off.
    /// </summary>
    private bool isDirty;
    private const float markerSizeLarge = 52f;
    private const float markerSizeMedium = 44f;
    private const float markerFontLarge = 18f;
    private const float markerFontMedium = 14f;
    /// <summary>
    /// Screen density from the platform service, read once for all instances; DrawSnippetText
    /// scales by this value instead of OverlayStyle.ScalingFactor.
    /// </summary>
    private static readonly float scaling = DependencyService.Get<IDeviceInfoService>(DependencyFetchTarget.GlobalInstance).ScreenDensity;

    public IMeteoMapViewControl MapView
    {
        get => (IMeteoMapViewControl)GetValue(MapViewProperty);
        set => SetValue(MapViewProperty, value);
    }

    /// <summary>
    /// The handler is removed from the previous map before it is added to the new one, so the
    /// overlay reacts only to the map that is currently bound.
    /// </summary>
    private static void MapViewPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is MeteoMapViewOverlay overlay)
        {
            if (oldValue is IMeteoMapViewControl oldMap)
            {
                oldMap.RefreshRequested -= overlay.map_RefreshRequested;
            }
            if (newValue is IMeteoMapViewControl newMap)
            {
                newMap.RefreshRequested += overlay.map_RefreshRequested;
            }
        }
    }

    /// <summary>
    /// The projection must be stored before Refresh, because the redraw it triggers reads this
    /// field.
    /// </summary>
    private void map_RefreshRequested(object sender, ProjectionEventArgs e)
    {
        projection = e.Projection;
        Refresh();
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        if (this.width != width || this.height != height)
        {
            this.width = width;
            this.height = height;
            ApplyBindings();
        }
    }

    /// <summary>
    /// The canvas is cleared on every pass, so an early return leaves an empty overlay rather than
    /// stale drawings.
    /// </summary>
    public override void Draw(SKSurface surface, SKImageInfo info)
    {
        surface.Canvas.Clear();
        if (MapView == null)
        {
            return;
        }
        // With both custom overlays off, the pass continues only after an explicit Refresh; the
        // inner Draw then paints nothing and resets isDirty.
        if (!MapView.UseCustomMarkerOverlay && !MapView.UseCustomTextOverlay && !isDirty)
        {
            return;
        }
        Draw(surface, info, projection);
    }

    public override void Refresh()
    {
        isDirty = true;
        base.Refresh();
    }

    /// <summary>
    /// Regions are drawn before markers, so marker images sit on top of the labels. A null
    /// projection returns early and leaves isDirty set.
    /// </summary>
    private void Draw(SKSurface surface, SKImageInfo info, IProjection projection)
    {
        if (projection == null)
        {
            return;
        }
        if (MapView.UseCustomTextOverlay)
        {
            // A region counts as visible when at least one of its bound points lies inside the
            // projection.
            var visibleRegions = MapView.Regions.Where(region => region.Bounds.Any(p => projection.Contains((double)p.Latitude, (double)p.Longitude)));
            foreach (IMapRegion region in visibleRegions)
            {
                DrawFieldText(surface, info, projection, region);
            }
        }
        if (MapView.UseCustomMarkerOverlay)
        {
            var visibleMarkers = MapView.Markers.Where(m => projection.Contains((double)m.Location.Latitude, (double)m.Location.Longitude));
            foreach (IMapMarker marker in visibleMarkers)
            {
                DrawMarker(surface, info, projection, marker);
            }
        }
        isDirty = false;
    }

    /// <summary>
    /// Centres the region's non-blank overlay strings as one block: horizontally on the middle of
    /// the bounding box, and vertically around the centre latitude as projected at the left edge.
    /// </summary>
    private void DrawFieldText(SKSurface surface, SKImageInfo info, IProjection projection, IMapRegion field)
    {
        Location[] bounds = field.Bounds;
        double maxLatitude = (double)bounds.Max(x => x.Latitude);
        double maxLongitude = (double)bounds.Max(x => x.Longitude);
        double minLatitude = (double)bounds.Min(x => x.Latitude);
        double minLongitude = (double)bounds.Min(x => x.Longitude);
        // Both longitude extremes are projected at the same centre latitude, which gives a
        // horizontal screen span; its width decides which lines fit.
        double centerLatitude = (maxLatitude + minLatitude) / 2d;
        Point left = projection.ToScreenLocationNative(new LatLngPosition(centerLatitude, minLongitude));
        Point right = projection.ToScreenLocationNative(new LatLngPosition(centerLatitude, maxLongitude));
        float fieldWidth = (float)Math.Abs(right.X - left.X);
        string[] properties = field.OverlayProperties.ToArray();
        var lines = new List<TextDescriptior>(properties.Length);
        // Each line is at least 1.4 times the text size high, so a text size of 36 gives 50.4
        // pixels; a taller measured text uses its own height.
        float lineHeight = OverlayStyle.TextStrokePaint.TextSize * 1.4f;
        for (int i = 0; i < properties.Length; i++)
        {
            string property = properties[i];
            if (string.IsNullOrWhiteSpace(property))
            {
                continue;
            }
            string text = Convert.ToString(property);
            SKRect textBounds = SKRect.Empty;
            (OverlayStyle.WithStroke ? OverlayStyle.TextStrokePaint : OverlayStyle.TextPaint).MeasureText(text, ref textBounds);
            double ratio = 0.5;
            // A line is dropped only when it is more than twice the field width: text 300 wide
            // over a field 140 wide gives 150 > 140 and is skipped, while text 250 wide is kept.
            if (!(textBounds.Width * ratio > fieldWidth))
            {
                lines.Add(new TextDescriptior { Value = text, Width = textBounds.Width, Height = Math.Max(lineHeight, textBounds.Height) });
            }
        }
        float totalHeight = lines.Select(d => d.Height).DefaultIfEmpty(0f).Sum();
        float offset = 0f;
        foreach (TextDescriptior line in lines)
        {
            float x = (float)(Math.Max(right.X, left.X) + Math.Min(right.X, left.X));
            x /= 2f;
            x -= line.Width / 2f;
            offset += line.Height;
            // Each baseline moves down by the line's height before drawing, so the block straddles
            // the centre: two lines of height 25 around a centre Y of 400 get baselines at 400 and
            // 425.
            float y = (float)(left.Y - totalHeight / 2f + offset);
            // The black stroke goes down first and the white fill over it, giving outlined text.
            if (OverlayStyle.WithStroke)
            {
                surface.Canvas.DrawText(line.Value, x, y, OverlayStyle.TextStrokePaint);
            }
            surface.Canvas.DrawText(line.Value, x, y, OverlayStyle.TextPaint);
        }
    }

    private void DrawSnippetText(SKSurface surface, SKImageInfo info, IProjection projection, IMapMarker marker)
    {
        Point position = projection.ToScreenLocationNative(new LatLngPosition(marker.Location));
        string snippet = marker.Snippet;
        // A marker counts as selected only when it is the same object as MapView.LastMarker; a
        // selected marker uses the larger paint and the 43 offset instead of 22.
        bool isSelected = ReferenceEquals(marker, MapView.LastMarker);
        int halfHeight = isSelected ? selectedMarkerHalfHeight : regularMarkerHalfHeight;
        SKRect textBounds = SKRect.Empty;
        SKPaint paint = isSelected ? OverlayStyle.LargeTextPaint : OverlayStyle.TextPaint;
        paint.MeasureText(snippet, ref textBounds);
        float x = (float)(position.X - textBounds.Width / 2f);
        // At a density of 3, a regular marker's text is centred 66 pixels above the point: y = Y -
        // 22 * 3 + textHeight / 2.
        float y = (float)(position.Y - halfHeight * scaling + textBounds.Height / 2f);
        surface.Canvas.DrawText(snippet, x, y, paint);
    }

    /// <summary>
    /// Stacks the marker's flag strings as coloured boxes, starting TopOffset above the marker and
    /// going down, then draws a pin line from the top of the stack to the marker point.
    /// </summary>
    private void DrawMarkerText(SKSurface surface, SKImageInfo info, IProjection projection, IMapMarker marker)
    {
        Point position = projection.ToScreenLocationNative(new LatLngPosition(marker.Location));
        Point top = position.Offset(0d, -OverlayStyle.TopOffset);
        Point current = top;
        SKColor[] colors = new[] { SKColors.Gray, SKColors.Orange, SKColors.DodgerBlue };
        string[] flags = marker.FlagProperties.ToArray();
        for (int i = 0; i < flags.Length; i++)
        {
            SKColor color = colors[i];
            string text = Convert.ToString(flags[i]);
            SKRect box = SKRect.Empty;
            (OverlayStyle.WithStroke ? OverlayStyle.TextStrokePaint : OverlayStyle.TextPaint).MeasureText(text, ref box);
            float textWidth = box.Width;
            float textHeight = box.Height;
            // Each box pads the measured text by Border on every side, and the next box starts at
            // this box's bottom edge.
            box = new SKRect((float)current.X, (float)current.Y, (float)current.X + textWidth + OverlayStyle.Border * 2, (float)current.Y + textHeight + OverlayStyle.Border * 2);
            if (OverlayStyle.WithBackground)
            {
                OverlayStyle.TextBoxPaint.Color = color;
                surface.Canvas.DrawRect(box, OverlayStyle.TextBoxPaint);
            }
            else
            {
                OverlayStyle.TextPaint.Color = color;
            }
            float x = box.Left + OverlayStyle.Border;
            float y = box.Bottom - OverlayStyle.Border * 2;
            if (OverlayStyle.WithStroke)
            {
                surface.Canvas.DrawText(text, x, y, OverlayStyle.TextStrokePaint);
            }
            surface.Canvas.DrawText(text, x, y, OverlayStyle.TextPaint);
            current.Y += box.Height;
        }
        surface.Canvas.DrawLine((float)top.X, (float)top.Y, (float)top.X, (float)position.Y, OverlayStyle.PinPaint);
    }

    /// <summary>
    /// Draws a circle coloured by the displayed measure type with the snippet on top, anchored so
    /// the circle's bottom centre sits on the marker's screen point.
    /// </summary>
    private void DrawMarker(SKSurface surface, SKImageInfo info, IProjection projection, IMapMarker marker)
    {
        var deviceMarker = marker as DeviceMarker;
        ulong templateHash = DeviceMarker.GetTemplateHash(deviceMarker);
        // Any marker that is not a DeviceMarker, and any accessible one, gets the large size: 52
        // scaled by the factor, so 104 pixels with a radius of 52 at factor 2; other devices get
        // 44.
        bool isLarge = deviceMarker == null || deviceMarker.IsAccessible;
        float size = isLarge ? markerSizeLarge : markerSizeMedium;
        float fontSize = isLarge ? markerFontLarge : markerFontMedium;
        size *= OverlayStyle.ScalingFactor;
        fontSize *= OverlayStyle.ScalingFactor;
        float radius = size / 2f;
        string snippet = marker.Snippet ?? string.Empty;
        SKImage background;
        // The background is looked up by template hash alone; a hash seen before returns the
        // stored image without redrawing it.
        if (bgTemplates.ContainsKey(templateHash))
        {
            background = bgTemplates[templateHash];
        }
        else
        {
            using (SKSurface templateSurface = SKSurface.Create(new SKImageInfo((int)Math.Ceiling(size), (int)Math.Ceiling(size))))
            {
                var borderPaint = new SKPaint { Color = SKColors.White, StrokeWidth = OverlayStyle.Border * 1.5f, Style = SKPaintStyle.Stroke };
                // A null measure type, as for markers that are not devices, falls through GetColor
                // to the medium colour.
                var fillPaint = new SKPaint { Color = GetColor(deviceMarker?.DisplayedMeasureType) };
                templateSurface.Canvas.DrawCircle(radius, radius, radius, fillPaint);
                templateSurface.Canvas.DrawCircle(radius, radius, radius, borderPaint);
                background = templateSurface.Snapshot();
                bgTemplates.Add(templateHash, background);
            }
        }
        // Text images are keyed by the snippet string alone; a null snippet is stored under the
        // empty string.
        if (!fgTemplates.ContainsKey(snippet))
        {
            using (SKSurface templateSurface = SKSurface.Create(new SKImageInfo((int)Math.Ceiling(size), (int)Math.Ceiling(size))))
            {
                // Text width is estimated as half a font size per character: "12.5" with font size
                // 36 and radius 52 gives x = 52 - 4 / 2 * 36 / 2 = 16 and y = 52 + 18 = 70.
                // fontSize only affects this placement; the glyphs use TextPaint's own size.
                float x = radius - snippet.Length / 2f * fontSize / 2f;
                float y = radius + fontSize / 2f;
                templateSurface.Canvas.DrawText(snippet, x, y, OverlayStyle.TextPaint);
                fgTemplates.Add(snippet, templateSurface.Snapshot());
            }
        }
        Point position = projection.ToScreenLocationNative(new LatLngPosition(marker.Location));
        // Offsetting by minus the radius and minus the full size puts the image's bottom centre on
        // the point; the background is drawn first so the text lands on top.
        Point topLeft = position.Offset(-radius, -size);
        surface.Canvas.DrawImage(background, new SKPoint((float)topLeft.X, (float)topLeft.Y));
        surface.Canvas.DrawImage(fgTemplates[snippet], new SKPoint((float)topLeft.X, (float)topLeft.Y));
    }

    /// <summary>
    /// Null, and any measure type not listed here, returns the medium colour.
    /// </summary>
    public static SKColor GetColor(MeasureType? measureType)
    {
        switch (measureType)
        {
            case MeasureType.Air:
                return OverlayStyle.SkiaColorAir;
            case MeasureType.Rain:
                return OverlayStyle.SkiaColorRain;
            case MeasureType.Wind:
                return OverlayStyle.SkiaColorWind;
            case MeasureType.Soil:
                return OverlayStyle.SkiaColorSoil;
            default:
                return OverlayStyle.SkiaColorMedium;
        }
    }

    /// <summary>
    /// One measured field-text line, kept so the heights of the whole block can be summed before
    /// any line is drawn.
    /// </summary>
    private struct TextDescriptior
    {
        public float Width { get; set; }

        public float Height { get; set; }

        public string Value { get; set; }
    }
}
