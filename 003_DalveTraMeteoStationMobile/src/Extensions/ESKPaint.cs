using System.Runtime.CompilerServices;
using SkiaSharp;

namespace DalveTra.MeteoStation.Mobile.Extensions;

/// <summary>
/// Text on a paint as the drawing code uses it (TextSize, Typeface, MeasureText, DrawText with a
/// paint): SkiaSharp keeps text settings in an SKFont, so each paint gets its own font here.
/// </summary>
public static class ESKPaint
{
    private static readonly ConditionalWeakTable<SKPaint, SKFont> fonts = new();

    /// <summary>
    /// The font that carries the paint's text size and typeface.
    /// </summary>
    public static SKFont GetFont(this SKPaint paint) => fonts.GetValue(paint, _ => new SKFont());

    extension(SKPaint paint)
    {
        public float TextSize
        {
            get => paint.GetFont().Size;
            set => paint.GetFont().Size = value;
        }

        public SKTypeface Typeface
        {
            get => paint.GetFont().Typeface;
            set => paint.GetFont().Typeface = value;
        }
    }

    /// <summary>
    /// The advance width of <paramref name="text"/>; <paramref name="bounds"/> gets its box.
    /// </summary>
    public static float MeasureText(this SKPaint paint, string text, ref SKRect bounds)
        => paint.GetFont().MeasureText(text, out bounds, paint);

    public static float MeasureText(this SKPaint paint, ReadOnlySpan<char> text, out SKRect bounds)
        => paint.GetFont().MeasureText(text.ToString(), out bounds, paint);

    /// <summary>
    /// Draws <paramref name="text"/> left-aligned at the baseline point, with the paint's font.
    /// </summary>
    public static void DrawText(this SKCanvas canvas, string text, float x, float y, SKPaint paint)
        => canvas.DrawText(text, x, y, SKTextAlign.Left, paint.GetFont(), paint);
}
