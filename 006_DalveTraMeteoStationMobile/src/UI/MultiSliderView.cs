/*
 * Draws a horizontal range scale between AbsoluteLow and AbsoluteHigh with up to four optional
 * threshold markers and lets the user drag them. The markers are critical low (1), warning low
 * (2), warning high (3) and critical high (4). Coloured bands fill the spans between markers,
 * warning handles sit above the band and critical handles below it. A pointer press picks one
 * marker from the touched half and the nearest value, and later moves reuse that marker until
 * release. With AutoAdjustMarkers on, each update pushes the other markers so they stay in
 * ascending order, and release raises SliderMoved. Any bound property change, and every pointer
 * update, triggers a redraw through Refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

using SkiaSharp;

using DalveTra.MeteoStation.Mobile.Events;


namespace DalveTra.MeteoStation.Mobile.UI
{
    internal class MultiSliderView : SkiaView
    {
        public static BindableProperty AbsoluteHighProperty = BindableProperty.Create(nameof(AbsoluteHigh), typeof(decimal), typeof(MultiSliderView), propertyChanged: ThresholdPropertyChanged);
        public static BindableProperty AbsoluteLowProperty = BindableProperty.Create(nameof(AbsoluteLow), typeof(decimal), typeof(MultiSliderView), propertyChanged: ThresholdPropertyChanged);
        public decimal AbsoluteHigh { get => (decimal)GetValue(AbsoluteHighProperty); set => SetValue(AbsoluteHighProperty, value); }
        public decimal AbsoluteLow { get => (decimal)GetValue(AbsoluteLowProperty); set => SetValue(AbsoluteLowProperty, value); }

        public static BindableProperty CriticalHighProperty = BindableProperty.Create(nameof(CriticalHigh), typeof(decimal?), typeof(MultiSliderView), propertyChanged: ThresholdPropertyChanged);
        public static BindableProperty CriticalLowProperty = BindableProperty.Create(nameof(CriticalLow), typeof(decimal?), typeof(MultiSliderView), propertyChanged: ThresholdPropertyChanged);
        public decimal? CriticalHigh { get => (decimal?)GetValue(CriticalHighProperty); set => SetValue(CriticalHighProperty, value); }
        public decimal? CriticalLow { get => (decimal?)GetValue(CriticalLowProperty); set => SetValue(CriticalLowProperty, value); }

        public static BindableProperty WarningHighProperty = BindableProperty.Create(nameof(WarningHigh), typeof(decimal?), typeof(MultiSliderView), propertyChanged: ThresholdPropertyChanged);
        public static BindableProperty WarningLowProperty = BindableProperty.Create(nameof(WarningLow), typeof(decimal?), typeof(MultiSliderView), propertyChanged: ThresholdPropertyChanged);
        public decimal? WarningHigh { get => (decimal?)GetValue(WarningHighProperty); set => SetValue(WarningHighProperty, value); }
        public decimal? WarningLow { get => (decimal?)GetValue(WarningLowProperty); set => SetValue(WarningLowProperty, value); }

        public static BindableProperty MeasureUnitProperty = BindableProperty.Create(nameof(MeasureUnit), typeof(string), typeof(MultiSliderView), propertyChanged: ThresholdPropertyChanged);
        public string MeasureUnit { get => (string)GetValue(MeasureUnitProperty); set => SetValue(MeasureUnitProperty, value); }

        /// <summary>
        /// When true, moving one marker drags any marker that would otherwise cross it, keeping
        /// CriticalLow ≤ WarningLow ≤ WarningHigh ≤ CriticalHigh among the markers that are set.
        /// </summary>
        public bool AutoAdjustMarkers { get; set; } = true;
        public int RoundingDigits { get; set; } = 1;

        /// <summary>
        /// Multiplier applied to every layout size below and to pointer coordinates in
        /// GetValue(decimal).
        /// </summary>
        public decimal Density { get; set; } = 1;
        public decimal BandHeight { get; set; } = 50;
        public decimal BandFromHandleDistance { get; set; } = 12;
        public decimal HandleWidth { get; set; } = 48;
        public decimal StrokeWidth { get; set; } = 1;

        public SKColor CriticalColor { get; set; } = SKColors.Red;
        public SKColor WarningColor { get; set; } = SKColors.Yellow;
        public SKColor RegularColor { get; set; } = SKColors.Green;
        public SKColor StrokeColor { get; set; } = SKColors.Black;
        public SKColor FontColor { get; set; } = SKColors.Black;

        public SKTypeface Typeface { get; set; }

        private double width;
        private double height;

        delegate void DrawHandleDelegate(SKSurface surface);
        /// <summary>
        /// Marker id to drawing routine, using the same ids 1–4 as GetUpdateAction and
        /// GetValue(int).
        /// </summary>
        Dictionary<int, DrawHandleDelegate> handleDrawingActions = null;
        const int NONE = -1;
        /// <summary>
        /// Id of the marker being dragged, or NONE when no drag is in progress.
        /// </summary>
        private int markerId = NONE;

        /// <summary>
        /// Unscaled vertical layout: handle row, gap, band, gap, handle row; with the defaults this
        /// is 48*2 + 12*2 + 50 = 170.
        /// </summary>
        public decimal TotalHeight => HandleWidth * 2 +
                                      BandFromHandleDistance * 2 +
                                      BandHeight;

        public decimal ScaledBandHeight => BandHeight * Density;
        public decimal ScaledBandFromHandleDistance => BandFromHandleDistance * Density;
        public decimal ScaledHandleWidth => HandleWidth * Density;
        public decimal ScaledStrokeWidth => StrokeWidth * Density;
        public decimal ScaledTotalHeight => TotalHeight * Density;
        /// <summary>
        /// Two handle widths of horizontal margin, half on each side, so a handle at either end of
        /// the scale still fits inside the view.
        /// </summary>
        public decimal ScaledSideOffset => 2 * HandleWidth * Density;
        public decimal ScaledWidth => (decimal)width * Density;
        public decimal ScaledHeight => (decimal)height * Density;


        public MultiSliderView()
        {
            handleDrawingActions = new Dictionary<int, DrawHandleDelegate>()
            {
                { 1, DrawHandleCriticalLow },
                { 2, DrawHandleWarningLow },
                { 3, DrawHandleWarningHigh },
                { 4, DrawHandleCriticalHigh },
            };
        }

        /// <summary>
        /// Redraws the view whenever any threshold, limit or unit property is reassigned.
        /// </summary>
        static void ThresholdPropertyChanged(BindableObject sender, object oldValue, object newValue)
        {
            if (sender is MultiSliderView view && oldValue != newValue)
            {
                view.Refresh();
            }
        }

        /// <summary>
        /// Bindings are reapplied only when the size really changes, and the stored width and
        /// height feed ScaledWidth and ScaledHeight.
        /// </summary>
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
        /// Only events with the pointer pressed move a marker; hover-style events are ignored.
        /// </summary>
        public override void OnPointer(PointerEventArgs e)
        {
            if (e.IsPressed)
            {
                UpdateFromPointerEvent((decimal)e.X, (decimal)e.Y, e.IsDown, e.IsUp);
            }
        }

        /// <summary>
        /// Maps a marker id to the method that sets that marker; any other id, including NONE,
        /// yields null.
        /// </summary>
        Action<decimal> GetUpdateAction(int markerId)
        {
            switch (markerId)
            {
                case 1: return UpdateCriticalLow;
                case 2: return UpdateWarningLow;
                case 3: return UpdateWarningHigh;
                case 4: return UpdateCriticalHigh;
                default: return null;
            }
        }

        /// <summary>
        /// Returns the current value of marker 1–4, or null for an unset marker or an unknown id.
        /// </summary>
        decimal? GetValue(int markerId)
        {
            switch (markerId)
            {
                case 1: return CriticalLow;
                case 2: return WarningLow;
                case 3: return WarningHigh;
                case 4: return CriticalHigh;
                default: return null;
            }
        }

        /// <summary>
        /// The upper half of the view (y below TotalHeight/2) selects a warning marker and the
        /// lower half a critical one. A value at or beyond a set marker picks that marker;
        /// comparisons with a null marker are false, so unset markers fall through. Otherwise the
        /// nearer side wins, using the absolute limit for an unset marker. Example: WarningLow 10,
        /// WarningHigh 30, value 15 gives |15-10|=5 &lt; |15-30|=15, so marker 2. Ties go to the
        /// high marker.
        /// </summary>
        int GetUpdateId(decimal x, decimal y, out decimal value)
        {
            value = GetValue(x);

            if (y < TotalHeight / 2)
            {
                if (value <= WarningLow)
                { return 2; }
                else if (value >= WarningHigh)
                { return 3; }
                else
                { return Math.Abs(value - (WarningLow ?? AbsoluteLow)) < Math.Abs(value - (WarningHigh ?? AbsoluteHigh)) ? 2 : 3; }
            }
            else
            {
                if (value <= CriticalLow)
                { return 1; }
                else if (value >= CriticalHigh)
                { return 4; }
                else
                { return Math.Abs(value - (CriticalLow ?? AbsoluteLow)) < Math.Abs(value - (CriticalHigh ?? AbsoluteHigh)) ? 1 : 4; }
            }
        }

        void UpdateFromPointerEvent(decimal x, decimal y, bool isStarting, bool isEnding)
        {
            decimal value;
            // A marker is chosen only when a press starts and none is held; every later move keeps
            // updating that same marker even if the pointer crosses others.
            if (isStarting && markerId == NONE)
            {
                markerId = GetUpdateId(x, y, out value);
            }
            else
            {
                value = GetValue(x);
            }

            var updateAction = GetUpdateAction(markerId);
            updateAction(value);

            // Releasing clears the held marker before the event fires, so the redraw below shows
            // no handle as pressed.
            if (isEnding)
            {
                markerId = NONE;
                SliderMoved?.Invoke(this, EventArgs.Empty);
            }

            Refresh();
        }

        public event EventHandler SliderMoved;

        /// <summary>
        /// CriticalLow is the lowest marker, so it only pushes the three markers above it upward.
        /// </summary>
        void UpdateCriticalLow(decimal value)
        {
            CriticalLow = value;

            if (AutoAdjustMarkers == true)
            {
                if (WarningLow < value) { WarningLow = value; }
                if (WarningHigh < value) { WarningHigh = value; }
                if (CriticalHigh < value) { CriticalHigh = value; }
            }
        }
        void UpdateWarningLow(decimal value)
        {
            // Markers below are lowered before this one is set and markers above are raised after,
            // keeping the order intact at each assignment.
            if (AutoAdjustMarkers == true)
            {
                if (CriticalLow > value) { CriticalLow = value; }
            }

            WarningLow = value;

            if (AutoAdjustMarkers == true)
            {
                if (WarningHigh < value) { WarningHigh = value; }
                if (CriticalHigh < value) { CriticalHigh = value; }
            }
        }
        void UpdateWarningHigh(decimal value)
        {
            if (AutoAdjustMarkers == true)
            {
                if (CriticalLow > value) { CriticalLow = value; }
                if (WarningLow > value) { WarningLow = value; }
            }

            WarningHigh = value;

            if (AutoAdjustMarkers == true)
            {
                if (CriticalHigh < value) { CriticalHigh = value; }
            }
        }
        /// <summary>
        /// CriticalHigh is the highest marker, so it only pulls the three markers below it
        /// downward.
        /// </summary>
        void UpdateCriticalHigh(decimal value)
        {
            if (AutoAdjustMarkers == true)
            {
                if (CriticalLow > value) { CriticalLow = value; }
                if (WarningLow > value) { WarningLow = value; }
                if (WarningHigh > value) { WarningHigh = value; }
            }

            CriticalHigh = value;
        }

        /// <summary>
        /// Maps a value to an x pixel across the usable width between the side margins.
        /// AbsoluteHigh must differ from AbsoluteLow, or the decimal division throws. Example:
        /// limits 0–100, Density 1, HandleWidth 48, width 400: margin 48, usable 400-96=304, so 50
        /// maps to 48 + 0.5*304 = 200.
        /// </summary>
        float GetOffset(decimal value)
        {
            var scale = AbsoluteHigh - AbsoluteLow;
            var r = (value - AbsoluteLow) / scale;
            var offset = (float)(ScaledSideOffset / 2);

            return offset + (float)(r * (ScaledWidth - ScaledSideOffset));
        }
        /// <summary>
        /// Inverse of GetOffset for a pointer x, scaled by Density first and clamped to the limits
        /// inside the margins. With the same numbers as above, x=200 gives (200-48)/304 = 0.5, so
        /// 50; x=20 returns AbsoluteLow.
        /// </summary>
        decimal GetValue(decimal offset)
        {
            var xpoint = offset * Density;

            if (xpoint < ScaledSideOffset / 2) { return AbsoluteLow; }
            if (xpoint > ScaledWidth - ScaledSideOffset / 2) { return AbsoluteHigh; }

            var scale = AbsoluteHigh - AbsoluteLow;
            var r = (xpoint - ScaledSideOffset / 2) / (ScaledWidth - ScaledSideOffset);

            return AbsoluteLow + r * scale;
        }

        public override void Draw(SKSurface surface, SKImageInfo info)
        {
            // Bands are drawn left to right. An unset marker contributes no band, and its
            // neighbours extend to the next set marker or absolute limit.
            surface.Canvas.Clear();

            if (CriticalLow != null)
            { DrawBand(surface, AbsoluteLow, (decimal)CriticalLow, CriticalColor); }
            if (WarningLow != null)
            { DrawBand(surface, CriticalLow ?? AbsoluteLow, (decimal)WarningLow, WarningColor); }
            DrawBand(surface, WarningLow ?? CriticalLow ?? AbsoluteLow, WarningHigh ?? CriticalHigh ?? AbsoluteHigh, RegularColor);
            if (WarningHigh != null)
            { DrawBand(surface, (decimal)WarningHigh, CriticalHigh ?? AbsoluteHigh, WarningColor); }
            if (CriticalHigh != null)
            { DrawBand(surface, (decimal)CriticalHigh, AbsoluteHigh, CriticalColor); }

            // Sort key is 1 for the held marker plus 1 for a set value, so unset handles are
            // painted first and the held, set handle last, on top of the others.
            var handleDrawingActionsSorted = handleDrawingActions
                .OrderBy(x => ((x.Key == markerId) ? 1 : 0) + ((GetValue(x.Key) != null) ? 1 : 0));

            foreach (var action in handleDrawingActionsSorted)
            {
                action.Value(surface);
            }

            // Whitespace-only units are skipped like an empty one.
            if (!string.IsNullOrWhiteSpace(MeasureUnit))
            {
                DrawMeasureUnitText(surface);
            }

            DrawScaleBoundariesText(surface);
        }

        void DrawHandleCriticalLow(SKSurface surface) => DrawHandle(surface, CriticalLow, CriticalColor, 1);
        void DrawHandleWarningLow(SKSurface surface) => DrawHandle(surface, WarningLow, WarningColor, 2);
        void DrawHandleWarningHigh(SKSurface surface) => DrawHandle(surface, WarningHigh, WarningColor, 3);
        void DrawHandleCriticalHigh(SKSurface surface) => DrawHandle(surface, CriticalHigh, CriticalColor, 4);

        /// <summary>
        /// Ids 2 and 3 are warning markers drawn above the band; 1 and 2 are low markers. A handle
        /// is treated as out of range when it is unset or sits exactly on a limit, which dims it
        /// and hides its label.
        /// </summary>
        void DrawHandle(SKSurface surface, decimal? value, SKColor color, int markerId)
        {
            var above = markerId == 2 || markerId == 3;
            var pressed = markerId == this.markerId;
            var low = markerId == 1 || markerId == 2;
            var none = value == null || value == AbsoluteLow || value == AbsoluteHigh;

            // An unset marker is parked at the left margin if low, or at the right margin if high.
            var xpoint = value != null
                ? GetOffset((decimal)value)
                : (float)(low ? ScaledSideOffset / 2 : ScaledWidth - ScaledSideOffset / 2);
            // Above handles run their line from the handle row down through the band; below
            // handles run it from the band top down to the lower handle row.
            var y1 = (float)(above ? (ScaledHandleWidth) :
                                     (ScaledHandleWidth + ScaledBandFromHandleDistance));
            var y2 = (float)(above ? (ScaledHandleWidth + ScaledBandFromHandleDistance + ScaledBandHeight) :
                                     (ScaledHandleWidth + ScaledBandFromHandleDistance + ScaledBandHeight + ScaledBandFromHandleDistance));
            var ypoint = (float)(above ? (ScaledHandleWidth / 2) :
                                         (ScaledTotalHeight - ScaledHandleWidth / 2));

            // Handle
            surface.Canvas.DrawLine(xpoint, y1, xpoint, y2, new SKPaint() { Color = pressed ? color : StrokeColor, StrokeWidth = (float)ScaledStrokeWidth });
            // The held handle draws its line and outline in its own colour instead of StrokeColor.
            DrawStrokedCirlceHandle(surface, new SKPoint(xpoint, ypoint), ScaledHandleWidth, color, pressed, none);

            if (!none) // Label
            {
                DrawValueText(surface, new SKPoint(xpoint, ypoint), value.Value);
            }
        }

        /// <summary>
        /// Rounds away from zero to RoundingDigits places, so 12.35 with 1 digit shows 12.4, and
        /// centres the text on the handle, nudged by Density.
        /// </summary>
        void DrawValueText(SKSurface surface, SKPoint point, decimal value)
        {
            var text = Math.Round(value, RoundingDigits, MidpointRounding.AwayFromZero).ToString();

            var textPaint = new SKPaint()
            {
                Color = FontColor,
                TextSize = (float)(ScaledHandleWidth * 0.33m),
                Typeface = Typeface,
                IsAntialias = true,
            };

            var rect = new SKRect();
            textPaint.MeasureText(text, ref rect);

            surface.Canvas.DrawText(text, (float)(point.X - rect.Width / 2.0 - (float)Density), (float)(point.Y + rect.Height / 2.0 - (float)Density), textPaint);
        }

        /// <summary>
        /// Centres the unit text in the whole view at two thirds of the handle width, which places
        /// it over the band.
        /// </summary>
        void DrawMeasureUnitText(SKSurface surface)
        {
            var textPaint = new SKPaint()
            {
                Color = FontColor,
                TextSize = (float)(ScaledHandleWidth * 0.67m),
                Typeface = Typeface,
                IsAntialias = true,
            };

            var rect = new SKRect();
            textPaint.MeasureText(MeasureUnit, ref rect);

            surface.Canvas.DrawText(MeasureUnit, (float)(((float)ScaledWidth - rect.Width) / 2.0 - (float)Density), (float)(((float)ScaledHeight + rect.Height) / 2.0 - (float)Density), textPaint);
        }

        /// <summary>
        /// Both limit labels share one paint at a third of the handle width, matching the value
        /// labels.
        /// </summary>
        void DrawScaleBoundariesText(SKSurface surface)
        {
            var textPaint = new SKPaint()
            {
                Color = FontColor,
                TextSize = (float)(ScaledHandleWidth * 0.33m),
                Typeface = Typeface,
                IsAntialias = true,
            };

            DrawScaleBoundaryText(surface, textPaint, AbsoluteLow);
            DrawScaleBoundaryText(surface, textPaint, AbsoluteHigh);
        }

        /// <summary>
        /// Limit labels sit midway between the view edge and the scale end. With the example
        /// layout, low gives 48/2 = 24 and high gives 352 + (400-352)/2 = 376. Values strictly
        /// between the limits stay at their GetOffset position.
        /// </summary>
        void DrawScaleBoundaryText(SKSurface surface, SKPaint paint, decimal value)
        {
            var text = value.ToString();
            var point = GetOffset(value);

            if (value <= AbsoluteLow)
            {
                point /= 2;
            }
            else if (value >= AbsoluteHigh)
            {
                point += ((float)ScaledWidth - point) / 2;
            }

            var rect = new SKRect();
            paint.MeasureText(text, ref rect);

            surface.Canvas.DrawText(text, (float)(point - rect.Width / 2.0 - (float)Density), (float)(((float)ScaledHeight + rect.Height) / 2.0 - (float)Density), paint);
        }

        /// <summary>
        /// The radius is shrunk by the stroke width so the outline stays within the given width.
        /// The fill is drawn first and the outline over it, and out-of-range handles get a
        /// half-transparent fill.
        /// </summary>
        private void DrawStrokedCirlceHandle(SKSurface surface, SKPoint point, decimal width, SKColor fillColor, bool isPressed, bool isOutOfRange)
        {
            var strokeColor = isPressed ? fillColor : StrokeColor;
            fillColor = isOutOfRange ? fillColor.WithAlpha(128) : fillColor;


            var radius = (float)((width - ScaledStrokeWidth) / 2);

            surface.Canvas.DrawCircle(point.X, point.Y, radius, new SKPaint() { Color = fillColor, IsAntialias = false });

            surface.Canvas.DrawCircle(point.X, point.Y, radius, new SKPaint() { Color = strokeColor, IsStroke = true, StrokeWidth = (float)ScaledStrokeWidth, IsAntialias = true });
        }

        /// <summary>
        /// A zero-length band draws nothing. Width is the band's share of the full range times the
        /// usable width, starting at GetOffset(start). The rectangle's bottom mirrors its top about
        /// TotalHeight, so the band fills the space between the two gaps.
        /// </summary>
        private void DrawBand(SKSurface surface, decimal start, decimal end, SKColor color)
        {
            if (start != end)
            {
                var absDistance = AbsoluteHigh - AbsoluteLow;
                var bandDistance = end - start;
                var difference = bandDistance / absDistance;

                var bandWidth = (float)((ScaledWidth - ScaledSideOffset) * difference);
                var bandXOffset = GetOffset(start);
                var bandTopYOffset = (float)(ScaledHandleWidth + ScaledBandFromHandleDistance);
                var bandLeftXOffset = bandXOffset + bandWidth;
                var bandRightYOffset = (float)ScaledTotalHeight - bandTopYOffset;

                surface.Canvas.DrawRect(new SKRect(bandXOffset, bandTopYOffset, bandLeftXOffset, bandRightYOffset), new SKPaint() { Color = color });
            }
        }
    }
}
