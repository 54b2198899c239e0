/*
 * Draws an arc as a path: with useCenter it starts at the oval's center and gives a wedge,
 * otherwise the arc begins its own contour.
 */
using SkiaSharp;

namespace DalveTra.MeteoStation.Mobile.Extensions;

public static class ESKCanvas
{
    public static void DrawArc(this SKCanvas canvas, SKRect oval, float startAngle, float sweepAngle, bool useCenter, SKPaint paint)
    {
        var path = new SKPath();
        if (useCenter)
        {
            path.MoveTo(new SKPoint(oval.MidX, oval.MidY));
        }
        path.ArcTo(oval, startAngle, sweepAngle, !useCenter);
        canvas.DrawPath(path, paint);
    }
}
