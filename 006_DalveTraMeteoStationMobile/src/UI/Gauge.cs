/*
 * Draws a dial-style gauge with SkiaSharp. The dial is a bordered arc split into coloured sectors,
 * with a needle pointing at Value and a hub filled with the colour of the active sector. Bindable
 * properties feed the look; their change callbacks re-cache Skia paints where needed and then call
 * Refresh. OnSizeAllocated stores the allocated size, and Draw reads that cached size together
 * with the current property values to rebuild every layer on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalveTra.MeteoStation.Mobile.Events;
using PointerEventArgs = DalveTra.MeteoStation.Mobile.Events.PointerEventArgs;
using DalveTra.MeteoStation.Mobile.Extensions;
using SkiaSharp;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.UI
{
    class Gauge : SkiaView
    {
        /// <summary>
        /// The SKColor and SKPaint fields are filled by the Cache methods below, so Draw can use a
        /// ready paint without converting MAUI colours each frame.
        /// </summary>
        SKColor ArrowColorSK;
        SKPaint ArrowColorPaint;

        SKColor BorderColorSK;
        SKPaint BorderColorPaint;

        SKColor EmptyColorSK;
        SKPaint EmptyColorPaint;

        /// <summary>
        /// Last allocated size; OnSizeAllocated compares against these so it only reacts to real
        /// changes.
        /// </summary>
        double width;
        double height;
        /// <summary>
        /// Smaller of width and height; Draw scales it by Density to get the side of the square the
        /// dial fits into.
        /// </summary>
        float sizeLesser;
        float sizeGreater;

        public override void OnPointer(PointerEventArgs e)
        {
            var isTouched = e.IsUp;
        }

        /// <summary>
        /// Each key is the cumulative upper fraction (0..1) of the dial where a sector ends, and
        /// the value is its colour. Creating a Gauge requires application resources with these
        /// three keys.
        /// </summary>
        public Dictionary<double, Color> Sectors { get; set; } = new Dictionary<double, Color> 
        { 
            { 0.33, (Color)Microsoft.Maui.Controls.Application.Current.Resources["colorAttentionCritical"] }, 
            { 0.67, (Color)Microsoft.Maui.Controls.Application.Current.Resources["colorAttentionWarning"] }, 
            { 1d, (Color)Microsoft.Maui.Controls.Application.Current.Resources["colorAttentionGood"] } 
        };

        #region Bindable Props.

        /// <summary>
        /// When AssumePercentageMetrics is true, the width and diameter properties are read as
        /// fractions of the drawing size rather than device-independent units times Density.
        /// </summary>
        public static BindableProperty AssumePercentageMetricsProperty = BindableProperty.Create(nameof(AssumePercentageMetrics), typeof(bool), typeof(Gauge), false, propertyChanged: OnAssumePercentageMetricsPropertyChanged);
        public static BindableProperty DensityProperty = BindableProperty.Create(nameof(Density), typeof(double), typeof(Gauge), 1d, propertyChanged: OnDensityPropertyChanged);
        public static BindableProperty ArrowColorProperty = BindableProperty.Create(nameof(ArrowColor), typeof(Color), typeof(Gauge), Colors.Gray, propertyChanged: OnArrowColorPropertyChanged);
        public static BindableProperty ArrowWidthProperty = BindableProperty.Create(nameof(ArrowWidth), typeof(float), typeof(Gauge), 2f, propertyChanged: OnArrowWidthPropertyChanged);
        public static BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Gauge), Colors.White, propertyChanged: OnBorderColorPropertyChanged);
        public static BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(float), typeof(Gauge), 1f, propertyChanged: OnBorderWidthPropertyChanged);
        public static BindableProperty EmptyColorProperty = BindableProperty.Create(nameof(EmptyColor), typeof(Color), typeof(Gauge), Colors.Black, propertyChanged: OnEmptyColorPropertyChanged);
        public static BindableProperty InnerBorderWidthProperty = BindableProperty.Create(nameof(InnerBorderWidth), typeof(float), typeof(Gauge), 5f, propertyChanged: OnBorderWidthPropertyChanged);
        public static BindableProperty InnerCircleDiameterProperty = BindableProperty.Create(nameof(InnerCircleDiameter), typeof(float), typeof(Gauge), 14f, propertyChanged: OnInnerCircleDiameterPropertyChanged);
        /// <summary>
        /// Angles are in degrees, counter-clockwise from the positive x axis. The defaults of 210
        /// and -30 give a 240 degree dial that opens at the bottom.
        /// </summary>
        public static BindableProperty StartAngleProperty = BindableProperty.Create(nameof(StartAngle), typeof(double), typeof(Gauge), 210d, propertyChanged: OnStartAnglePropertyChanged);
        public static BindableProperty EndAngleProperty = BindableProperty.Create(nameof(EndAngle), typeof(double), typeof(Gauge), -30d, propertyChanged: OnEndAnglePropertyChanged);
        /// <summary>
        /// Value is treated as a 0..1 fraction of the sweep: 0 points the needle at StartAngle and
        /// 1 at EndAngle.
        /// </summary>
        public static BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(Gauge), 0d, propertyChanged: OnValuePropertyChanged);

        private static void OnAssumePercentageMetricsPropertyChanged(BindableObject bindable, object oldValue, object newValue) => Refresh(bindable);
        private static void OnDensityPropertyChanged(BindableObject bindable, object oldValue, object newValue) => Refresh(bindable);
        /// <summary>
        /// Colour changes must update the cached paint before Refresh, because Draw reads only the
        /// cached fields for these colours.
        /// </summary>
        private static void OnArrowColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as Gauge).CacheArrowColor((Color)newValue);
            Refresh(bindable);
        }
        private static void OnArrowWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue) => Refresh(bindable);
        private static void OnBorderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as Gauge).CacheBorderColor((Color)newValue);
            Refresh(bindable);
        }
        private static void OnBorderWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue) => Refresh(bindable);
        private static void OnInnerCircleDiameterPropertyChanged(BindableObject bindable, object oldValue, object newValue) => Refresh(bindable);
        private static void OnEmptyColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as Gauge).CacheEmptyColor((Color)newValue);
            Refresh(bindable);
        }
        private static void OnStartAnglePropertyChanged(BindableObject bindable, object oldValue, object newValue) => Refresh(bindable);
        private static void OnEndAnglePropertyChanged(BindableObject bindable, object oldValue, object newValue) => Refresh(bindable);
        private static void OnValuePropertyChanged(BindableObject bindable, object oldValue, object newValue) => Refresh(bindable);


        public bool AssumePercentageMetrics
        {
            get { return (bool)GetValue(AssumePercentageMetricsProperty); }
            set { SetValue(AssumePercentageMetricsProperty, value); }
        }

        public double Density
        {
            get { return (double)GetValue(DensityProperty); }
            set { SetValue(DensityProperty, value); }
        }

        public Color ArrowColor
        {
            get { return (Color)GetValue(ArrowColorProperty); }
            set { SetValue(ArrowColorProperty, value); }
        }

        public float ArrowWidth
        {
            get { return (float)GetValue(ArrowWidthProperty); }
            set { SetValue(ArrowWidthProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public Color EmptyColor
        {
            get { return (Color)GetValue(EmptyColorProperty); }
            set { SetValue(EmptyColorProperty, value); }
        }

        public float BorderWidth
        {
            get { return (float)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        public float InnerBorderWidth
        {
            get { return (float)GetValue(InnerBorderWidthProperty); }
            set { SetValue(InnerBorderWidthProperty, value); }
        }

        public float InnerCircleDiameter
        {
            get { return (float)GetValue(InnerCircleDiameterProperty); }
            set { SetValue(InnerCircleDiameterProperty, value); }
        }

        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        public double EndAngle
        {
            get { return (double)GetValue(EndAngleProperty); }
            set { SetValue(EndAngleProperty, value); }
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        #endregion

        /// <summary>
        /// Converts the colour to Skia once and keeps both the SKColor and an antialiased fill
        /// paint for Draw.
        /// </summary>
        void CacheArrowColor(Color color)
        {
            var colorSk = color.ToSkia();
            var colorPaint = new SKPaint
            {
                IsAntialias = true,
                Color = colorSk
            };
            ArrowColorSK = colorSk;
            ArrowColorPaint = colorPaint;
        }

        void CacheBorderColor(Color color)
        {
            var colorSk = color.ToSkia();
            var colorPaint = new SKPaint
            {
                IsAntialias = true,
                Color = colorSk
            };
            BorderColorSK = colorSk;
            BorderColorPaint = colorPaint;
        }

        void CacheEmptyColor(Color color)
        {
            var colorSk = color.ToSkia();
            var colorPaint = new SKPaint
            {
                IsAntialias = true,
                Color = colorSk
            };
            EmptyColorSK = colorSk;
            EmptyColorPaint = colorPaint;
        }

        /// <summary>
        /// Static bridge from the property-changed callbacks to the instance Refresh inherited from
        /// SkiaView. Bindables that are not a Gauge are ignored.
        /// </summary>
        static void Refresh(BindableObject bindable)
        {
            if (bindable is Gauge bar)
            {
                bar.Refresh();
            }
        }

        public Gauge()
        {
            // Density starts as the scaling factor reported by SkiaView, so non-percentage widths
            // are converted to pixels.
            Density = SkiaView.GetScalingFactor();
            AssumePercentageMetrics = (bool)AssumePercentageMetricsProperty.DefaultValue;
            StartAngle = (double)StartAngleProperty.DefaultValue;
            EndAngle = (double)EndAngleProperty.DefaultValue;
            Value = (double)ValueProperty.DefaultValue;

            ArrowColor = (Color)ArrowColorProperty.DefaultValue;
            // The Cache calls are explicit, so the paint fields are set even when assigning a
            // default fires no change callback.
            CacheArrowColor(ArrowColor);

            ArrowWidth = (float)ArrowWidthProperty.DefaultValue;

            BorderColor = (Color)BorderColorProperty.DefaultValue;
            CacheBorderColor(BorderColor);

            BorderWidth = (float)BorderWidthProperty.DefaultValue;
            InnerBorderWidth = (float)InnerBorderWidthProperty.DefaultValue;
            InnerCircleDiameter = (float)InnerCircleDiameterProperty.DefaultValue;

            EmptyColor = (Color)EmptyColorProperty.DefaultValue;
            CacheEmptyColor(EmptyColor);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // The size is only stored, derived sizes recomputed and bindings re-applied when the
            // allocated size actually differs from the last one.
            if (this.width != width || this.height != height)
            {
                this.width = width;
                this.height = height;

                OnSizesChanged();
                ApplyBindings();
            }
        }

        void OnSizesChanged()
        {
            sizeLesser = (float)Math.Min(width, height);
            sizeGreater = (float)Math.Max(width, height);
        }

        public override void Draw(SKSurface surface, SKImageInfo info)
        {
            SKCanvas canvas = surface.Canvas;
            // Every layer is redrawn from scratch on each call, so the canvas is cleared first.
            canvas.Clear();

            // Converts to Skia's clockwise angles: 360-210 gives 150, the lower-left point, and
            // the sweep 210-(-30)=240 runs clockwise over the top to the lower right.
            float drawStart = (float)(360 - StartAngle);
            float drawSweep = (float)(StartAngle - EndAngle);

            // Despite its name, this is the side of the square the dial is drawn in. For example,
            // sizeLesser 100 at Density 2 gives 200, a circle of radius 100.
            float radius = (float)(sizeLesser * Density);
            float thickness = (float)(BorderWidth * Density);
            float innerBorder = (float)(InnerBorderWidth * Density);

            if (AssumePercentageMetrics)
            {
                // In percentage mode, BorderWidth 0.02 with a 200 side gives a 4 pixel border.
                thickness = (float)(BorderWidth * radius);
                innerBorder = (float)(InnerBorderWidth * radius);
            }

            // diameter is the side of the inner square inset by the border on both sides:
            // 200-2*2=196. radiusHalf is the real radius minus twice the border: 100-4=96.
            var diameter = radius - thickness * 2;
            var offsetCenter = radius / 2;
            var radiusHalf = offsetCenter - thickness * 2;
            float innerCircleRadius = (float)(InnerCircleDiameter * Density) / 2;
            if (AssumePercentageMetrics)
            {
                innerCircleRadius = (float)(radius * InnerCircleDiameter) / 2;
            }

            var center = new SKPoint(offsetCenter, offsetCenter);
            var outer = SKRect.Create(new SKPoint(0, 0), new SKSize(radius, radius));

            // The outer pie wedge is drawn in the border colour. The inner wedges are then drawn
            // over it, inset by thickness, so only a rim of the border colour stays visible.
            canvas.DrawArc(outer, drawStart, drawSweep, true, BorderColorPaint);

            var inner = SKRect.Create(new SKPoint(thickness, thickness), new SKSize(diameter, diameter));

            // With no sectors, the inner area is filled with the empty colour instead.
            if (Sectors == null || !Sectors.Any())
            {
                canvas.DrawArc(inner, drawStart, drawSweep, true, EmptyColorPaint);
            }

            // Colour for the hub. It stays EmptyColor unless Value falls inside some sector's
            // range.
            var sectorColor = EmptyColor;

            if (Sectors != null)
            {
                var lastDrawStart = drawStart;
                float lastValue = 0;

                foreach (var sectorOption in Sectors)
                {
                    // A boundary value matches two sectors, and the later one wins because the
                    // loop keeps assigning. With the default keys, Value 0.33 gives the second
                    // sector's colour, and Value 0.5 also picks the second sector. A Value below 0
                    // or above the last key matches none.
                    bool shouldDrawAsActive = lastValue <= Value && Value <= sectorOption.Key;
                    float alpha = 1f;
                    if (shouldDrawAsActive)
                    {
                        sectorColor = sectorOption.Value;
                    }
                    // Each sector's sweep is its share of the dial. With the defaults:
                    // (0.33-0)*240=79.2, (0.67-0.33)*240=81.6, (1-0.67)*240=79.2, totalling 240.
                    float sectorDrawSweep = ((float)sectorOption.Key - lastValue) * drawSweep;
                    // Sector
                    canvas.DrawArc(inner, lastDrawStart, sectorDrawSweep, true, new SKPaint
                    {
                        Color = sectorOption.Value.WithAlpha(alpha).ToSkia(),
                        IsAntialias = true
                    });

                    // The next sector starts where this one ended, so sectors are laid out in the
                    // dictionary's enumeration order.
                    lastDrawStart += sectorDrawSweep;
                    lastValue = (float)sectorOption.Key;
                }
            }

            // Finds the dial's end points on the outer circle. The sine is subtracted because
            // canvas y grows downward while the angles are counter-clockwise.
            var angleLeftRad = StartAngle * (Math.PI / 180);
            var leftX = center.X + offsetCenter * (float)Math.Cos((float)angleLeftRad);
            var leftY = center.Y - offsetCenter * (float)Math.Sin((float)angleLeftRad);
            var left = new SKPoint(leftX, leftY);

            var angleRightRad = EndAngle * (Math.PI / 180);
            var rightX = center.X + offsetCenter * (float)Math.Cos((float)angleRightRad);
            var rightY = center.Y - offsetCenter * (float)Math.Sin((float)angleRightRad);
            var right = new SKPoint(rightX, rightY);

            // One paint is used first as a stroke of border width for the three edges, then
            // switched to fill for the same triangle.
            var triangularBorders = new SKPaint {
                Color = BorderColorSK,
                IsAntialias = true,
                IsStroke = true,
                StrokeCap = SKStrokeCap.Butt,
                StrokeWidth = thickness
            };

            // BorderColorSK
            canvas.DrawLine(center, left, triangularBorders);
            canvas.DrawLine(center, right, triangularBorders);
            canvas.DrawLine(left, right, triangularBorders);

            // The triangle runs from the centre to the two arc end points and is filled in the
            // border colour. Drawing it before the hub and needle keeps those on top.
            SKPath trianglePath = new SKPath();
            trianglePath.MoveTo(center);
            foreach (var point in new SKPoint[] { left, right, center })
            {
                trianglePath.LineTo(point);
            }

            triangularBorders.IsStroke = false;

            canvas.DrawPath(trianglePath, triangularBorders);

            // Inner Circle
            var innerCircleDiameter = SKRect.Create(new SKPoint(center.X - innerCircleRadius, center.Y - innerCircleRadius), new SKSize(innerCircleRadius * 2, innerCircleRadius * 2));
            // The hub is layered: a border-coloured wedge, then a border-coloured disc of radius
            // innerCircleRadius-innerBorder+thickness. Later, a smaller disc in the sector colour
            // is drawn on top. For example, 14*2/2=14, minus 10, plus 2 gives 6.
            canvas.DrawArc(innerCircleDiameter, drawStart, drawSweep, true, BorderColorPaint);
            canvas.DrawCircle(center, innerCircleRadius - innerBorder + thickness / 1, BorderColorPaint);

            // Arrow
            var arrowLength = radiusHalf - thickness - thickness / 3;
            // Maps Value onto the dial in degrees before converting to radians: 0 gives 210, 0.5
            // gives 90 (straight up), and 1 gives -30.
            var valueToAngle = (float)((StartAngle - drawSweep * Value) * (Math.PI / 180));
            var arrowX = center.X + arrowLength * (float)Math.Cos(valueToAngle);
            var arrowY = center.Y - arrowLength * (float)Math.Sin(valueToAngle);
            var arrow = new SKPoint(arrowX, arrowY);

            var arrowWidth = (float)(ArrowWidth * Density);
            if(AssumePercentageMetrics)
            {
                arrowWidth = (float)(ArrowWidth * radius);
            }

            var arrowStroke = new SKPaint {
                Color = ArrowColorSK,
                IsAntialias = true,
                IsStroke = true,
                StrokeCap = SKStrokeCap.Round,
                StrokeWidth = arrowWidth
            };
            canvas.DrawLine(center, arrow, arrowStroke);

            // EmptyColor
            canvas.DrawCircle(center, innerCircleRadius - innerBorder, new SKPaint
            {
                Color = sectorColor.ToSkia(),
                IsAntialias = true
            });
        }
    }
}
