/*
 * Static drawing settings for the map overlay: ARGB colours, a device scaling factor, typefaces
 * and ready-made SkiaSharp paints for text, text outlines, text boxes, pins and polygons. Static
 * fields initialise in the order they are written, so each derived value (Border, the text sizes,
 * the paints) reads fields declared above it. Moving one below its user would leave it at zero or
 * null when it is read.
 */
using SkiaSharp;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
    public static class OverlayStyle
    {
        /// <summary>
        /// Colours are ARGB. The stroke is fully opaque (alpha 0xFF), while the fill is white with
        /// alpha 0x2E, about 18% opaque, so the map shows through filled polygons.
        /// </summary>
        public static readonly uint PolygonStrokeColor = 0xFF15C71D;
        public static readonly uint PolygonFillColor = 0x2EFFFFFF;

        public static readonly SKColor SkiaPolygonStrokeColor = new SKColor (PolygonStrokeColor);
        public static readonly SKColor SkiaPolygonFillColor = new SKColor (PolygonFillColor);

        public static readonly float ScalingFactor = SkiaView.GetScalingFactor ();

        internal static readonly SKTypeface DefaultTypeface = DefaultTypeface ?? SkiaView.GetDefaultTypeface ();
        internal static readonly SKTypeface DefaultTypefaceBold = DefaultTypefaceBold ?? SkiaView.GetBoldTypeface ();

        internal static readonly bool WithStroke = true;
        internal static readonly bool WithBackground = true;
        internal static readonly int TopOffset = 120;

        public static readonly int BorderUniversal = 2;
        /// <summary>
        /// Pixel border width is the universal width times the scaling factor, truncated to int: 2
        /// × 1.5 gives 3, while 2 × 2.75 = 5.5 gives 5.
        /// </summary>
        public static readonly int Border = (int)(BorderUniversal * ScalingFactor);

        internal static readonly float TextSize = 18 * ScalingFactor;
        internal static readonly float LargeTextSize = 20 * ScalingFactor;

        internal static readonly SKPaint TextPaint = new SKPaint ()
        {
            Color = SKColors.White,
            IsAntialias = true,
            TextSize = TextSize,
            StrokeWidth = 0,
            Style = SKPaintStyle.Fill,
            Typeface = DefaultTypeface
        };

        internal static readonly SKPaint LargeTextPaint = new SKPaint ()
        {
            Color = SKColors.White,
            IsAntialias = true,
            TextSize = LargeTextSize,
            StrokeWidth = 0,
            Style = SKPaintStyle.Fill,
            Typeface = DefaultTypeface
        };

        /// <summary>
        /// Same size and typeface as TextPaint, but stroked black at the border width, so it
        /// outlines glyphs when drawn beneath TextPaint's white fill.
        /// </summary>
        internal static readonly SKPaint TextStrokePaint = new SKPaint ()
        {
            Color = SKColors.Black,
            IsAntialias = true,
            TextSize = TextSize,
            StrokeWidth = Border,
            Style = SKPaintStyle.Stroke,
            Typeface = DefaultTypeface
        };

        internal static readonly SKPaint TextBoxPaint = new SKPaint ()
        {
            Color = SKColors.Gray,
            Style = SKPaintStyle.Fill
        };

        internal static readonly SKPaint PinPaint = new SKPaint ()
        {
            Color = SKColors.Black,
            StrokeWidth = Border,
            Style = SKPaintStyle.Stroke
        };

        internal static readonly SKPaint PolygonStrokePaint = new SKPaint ()
        {
            Color = SkiaPolygonStrokeColor,
            IsAntialias = true,
            StrokeWidth = Border,
            Style = SKPaintStyle.Stroke
        };

        internal static readonly SKPaint PolygonFillPaint = new SKPaint ()
        {
            Color = SkiaPolygonFillColor,
            IsAntialias = false,
            Style = SKPaintStyle.Fill
        };
    }
}
