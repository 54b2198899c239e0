/*
 * Draws a filled, outlined polygon from a bindable array of Skia points on a Skia-backed view.
 * Resizing records the new size for Rectangle and re-applies bindings; Draw renders only when
 * points exist.
 */
using SkiaSharp;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

using DalveTra.MeteoStation.Mobile.UI.Map;

namespace DalveTra.MeteoStation.Mobile.UI.Field {
  class PolygonPreview : SkiaView, ISkiaGeographyView {
    public Web.Models.LocationBounds GeographyBounds { get; set; }
    private double width;
    private double height;

    /// <summary>
    /// The empty default array makes Draw see Length 0 until points are set.
    /// </summary>
    public static BindableProperty DrawingPointsProperty = BindableProperty.Create("DrawingPoints", typeof(SKPoint[]), typeof(PolygonPreview), new SKPoint[] { });
    public SKPoint[] DrawingPoints {
      get => (SKPoint[])GetValue(DrawingPointsProperty);
      set => SetValue(DrawingPointsProperty, value);
    }

    public Rect Rectangle =>
      new Rect(0, 0, width, height);

    protected override void OnSizeAllocated(double width, double height) {
      base.OnSizeAllocated(width, height);

      // Repeated allocations with an unchanged size skip re-applying bindings.
      if (this.width != width || this.height != height) {
        this.width = width;
        this.height = height;

        ApplyBindings();
      }
    }

    public override void Draw(SKSurface surface, SKImageInfo info) {
      // Returning before Clear leaves the canvas untouched here.
      if (DrawingPoints.Length == 0) {
        return;
      }

      SKCanvas canvas = surface.Canvas;

      canvas.Clear();

      SKPath path = new SKPath();

      path.AddPoly(DrawingPoints);
      // The fill is drawn first so the stroke lies on top; AddPoly closes the path, while Polygon
      // point mode joins consecutive points without closing.
      canvas.DrawPath(path, OverlayStyle.PolygonFillPaint);
      canvas.DrawPoints(SKPointMode.Polygon, DrawingPoints, OverlayStyle.PolygonStrokePaint);
    }
  }
}
