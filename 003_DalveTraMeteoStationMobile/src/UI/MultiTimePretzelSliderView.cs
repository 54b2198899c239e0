/*
 * Draws a clock-like figure with SkiaSharp: four coloured six-hour arcs, and a handle with an
 * hh:mm label for each time marker; Randomize can swap in a random marker set. OnSizeAllocated
 * stores the view size that DrawArcSegment later reads, so a draw before the first size allocation
 * works with zero dimensions. Draw clears the canvas and passes it to DrawArcSegment. That method
 * pairs each marker with the next one, clips each pair's time span to the arcs it touches and
 * strokes it on that arc's oval, then draws the handles. TimeMarker.GetAngle maps times onto a
 * 12-hour dial, and TimeArc.Contains decides which arc a time falls in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Extensions;
using PointerEventArgs = DalveTra.MeteoStation.Mobile.Events.PointerEventArgs;
using SkiaSharp;

namespace DalveTra.MeteoStation.Mobile.UI
{
    /// <summary>
    /// Slider uses arc of the specified width, radius and angle
    /// </summary>
    internal class MultiTimePretzelSliderView : SkiaView
    {
        /// <summary>
        /// View size in device-independent units as last passed to OnSizeAllocated; DrawArcSegment
        /// multiplies it by Density to get pixels.
        /// </summary>
        double width;
        double height;

        public float ScaledHandleWidth => HandleWidth * Density;

        public float ScaledStrokeWidth => StrokeWidth * Density;

        public float Density { get; set; } = 1;

        public SKColor FontColor { get; set; } = SKColors.White;

        public SKColor StrokeColor { get; set; } = SKColors.White;

        public float HandleWidth { get; set; } = 48;

        public float StrokeWidth { get; set; } = 1;

        /// <summary>
        /// Four six-hour spans covering the day, drawn in this order on the ovals q1 to q4; arc 0
        /// wraps midnight, running from 21:00 to 03:00.
        /// </summary>
        TimeArc[] timeArcs = new TimeArc[] {
            new TimeArc(TimeSpan.FromHours(21), TimeSpan.FromHours(3), -180) { Index = 0 },
            new TimeArc(TimeSpan.FromHours(3), TimeSpan.FromHours(9), 0) { Index = 1 },
            new TimeArc(TimeSpan.FromHours(9), TimeSpan.FromHours(15), -180) { Index = 2 },
            new TimeArc(TimeSpan.FromHours(15), TimeSpan.FromHours(21), 0) { Index = 3 },
        };

        /// <summary>
        /// Default markers at 06:00 and 18:00; a Code above 1 selects the red paint, otherwise the
        /// green one.
        /// </summary>
        TimeMarker[] markers = new TimeMarker[] { 
            new TimeMarker(TimeSpan.FromHours(06), code: 1), 
            new TimeMarker(TimeSpan.FromHours(18), code: 3) 
        };

        public MultiTimePretzelSliderView()
        {
            EnableTouchEvents = true;
        }

        /// <summary>
        /// Draws random hour counts from 1 to 14, each clamped to what is left of 24, until they
        /// add up to exactly 24, and uses the counts themselves as marker hours. A count already
        /// taken is rejected unless it equals the remainder, so duplicates can only come from that
        /// step, and Distinct removes them. Example: picks 5 and 9, then 12 is clamped to the
        /// remaining 10, giving 05:00 (code 1), 09:00 (code 3) and 10:00 (code 1).
        /// </summary>
        public void Randomize()
        {
            var hours = new List<int>();

            var hourSum = 0;
            Random rnd = new Random();

            do
            {
                int rest = 24 - hourSum;
                int i = rnd.Next(1, 15);
                i = Math.Min(i, rest);
                if (!hours.Contains(i) || i == rest)
                {
                    hours.Add(i);
                    hourSum += i;
                }
            } while (hourSum < 24);

            markers = hours.Distinct().OrderBy(x => x).Select((x, i) => new TimeMarker(TimeSpan.FromHours(x), (i % 2 == 0) ? 1 : 3)).ToArray();

            Refresh();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Only a real size change updates the stored size and calls ApplyBindings.
            if (this.width != width || this.height != height)
            {
                this.width = width;
                this.height = height;
                ApplyBindings();
            }
        }

        public override void OnPointer(PointerEventArgs e)
        {
        }

        public override void Draw(SKSurface surface, SKImageInfo info)
        {
            var canvas = surface.Canvas;
            canvas.Clear();

            DrawArcSegment(canvas);
        }

        void DrawArcSegment(SKCanvas canvas)
        {

            var scaledWidth = (width * Density);
            var scaledHeight = (height * Density);
            var smallerdim = (float)Math.Min(scaledWidth, scaledHeight);

            // HandleWidth is overwritten on every draw, so from here ScaledHandleWidth is one
            // eighth of the smaller pixel dimension and a value set from outside does not survive.
            this.HandleWidth = (smallerdim / this.Density) / 8;

            var scaledHalfHandleWidth = HandleWidth / 2 * Density;


            // rect for oval

            var edge = smallerdim / 16;
            var halfEdge = edge / 2;
            var quaterEdge = edge / 4;




            // With a 400 by 600 view at density 1: smallerdim 400, edge 25, edgesum 133.3,
            // halfedgesum 66.7, rh2 91.7 and rh3 79.2; these become the radii used below.
            var edgesum = smallerdim / 3;
            var halfedgesum = edgesum / 2;
            var rh2 = (edgesum + edge * 2) / 2;
            var rh3 = (edgesum + edge) / 2;




            var centerX = (float)scaledWidth / 2;
            var centerY = (float)scaledHeight / 2;

            var widthXEdge = centerX - halfedgesum;
            var heightYEdge = centerY - halfedgesum;

            var sumXEdge = centerX + halfedgesum;
            var sumYEdge = centerY + halfedgesum;

            float cxtope = centerX - halfEdge;
            float cxbuttom = centerX + halfEdge;

            // q1 and q3 are circles of radius rh3, centred halfEdge left of the centre (cxtope)
            // and halfEdge right of it (cxbuttom); q2 is the inner circle of radius halfedgesum
            // and q4 the outer circle of radius rh2.
            SKRect q1 = new SKRect(widthXEdge - edge, heightYEdge - halfEdge, sumXEdge, sumYEdge + halfEdge);
            SKRect q2 = new SKRect(widthXEdge, heightYEdge, sumXEdge, sumYEdge);
            SKRect q3 = new SKRect(widthXEdge, heightYEdge - halfEdge, sumXEdge + edge, sumYEdge + halfEdge);
            SKRect q4 = new SKRect(widthXEdge - edge, heightYEdge - edge, sumXEdge + edge, sumYEdge + edge);

            var rects = new SKRect[] { q1, q2, q3, q4 };

            var paint34 = new SKPaint { Color = SKColors.Red, IsStroke = true, StrokeWidth = quaterEdge, IsAntialias = true };

            var paint12 = new SKPaint { Color = SKColors.Green, IsStroke = true, StrokeWidth = quaterEdge, IsAntialias = true };


            // Pairs each marker with the next in array order, the last wrapping to the first;
            // 06:00 and 18:00 give (6,18) and (18,6), each a span starting at its key.
            var pairs = markers.Select((x, i) => new KeyValuePair<TimeMarker, TimeMarker>(x, (i == markers.Length - 1) ? markers[0] : markers[i + 1])).ToArray();

            for (int i = 0; i < timeArcs.Length; i++)
            {
                var arc = timeArcs[i];
                var rect = rects[i];

                // Spans with an end inside the arc are drawn clipped to it. If there are none,
                // each span starting before the arc's start time is drawn over the whole arc, and
                // failing that the first span is. With the default markers, arc 0 has no endpoint,
                // so both spans fall back and cover it fully, and the later red one paints over
                // the green.
                var ms = pairs.Where(x => arc.Contains(x.Key.Time) || arc.Contains(x.Value.Time));
                if (!ms.Any())
                {
                    ms = pairs.Where(z => z.Key.Time < arc.StartTime);
                    if (!ms.Any())
                    {
                        ms = pairs.Take(1);
                    }
                }

                foreach (var x in ms)
                {
                    bool box = false;

                    var start = x.Key.Time;
                    var end = x.Value.Time;
                    // If both ends lie in one arc and the end is not after the start when measured
                    // from the arc's start, the span leaves the arc and comes back, so it is drawn
                    // as two pieces. A single marker paired with itself gives equal ends and so
                    // fills the arc. Otherwise an end outside the arc is clamped to the arc's
                    // bound; for example, span 06:00 to 18:00 in arc 1 becomes 06:00 to 09:00.
                    if (arc.Contains(start) && arc.Contains(end))
                    {
                        //box
                        if (((end - arc.StartTime).TotalHours + 24) % 24 <= ((start - arc.StartTime).TotalHours + 24) % 24)
                        {
                            box = true;
                        }
                    }
                    else
                    {
                        if (!arc.Contains(start))
                        {
                            start = arc.StartTime;
                        }
                        if (!arc.Contains(end))
                        {
                            end = arc.EndTime;
                        }
                    }

                    var exCasesOrDefault = new KeyValuePair<TimeSpan, TimeSpan>[] { new KeyValuePair<TimeSpan, TimeSpan>(start, end) };
                    if (box)
                    {
                        exCasesOrDefault = new KeyValuePair<TimeSpan, TimeSpan>[] {
                                    new KeyValuePair<TimeSpan, TimeSpan>(arc.StartTime, end),
                                    new KeyValuePair<TimeSpan, TimeSpan>(start, arc.EndTime)
                                };
                    }

                    foreach (var exCase in exCasesOrDefault)
                    {
                        start = exCase.Key;
                        end = exCase.Value;

                        float startAngle = TimeMarker.GetAngle(start);
                        float endAngle = TimeMarker.GetAngle(end);

                        // A span crossing 0° gives a large difference that is folded back: 01:00
                        // is 300° and 05:00 is 60°, so |300 - 60| = 240 becomes 120, drawn
                        // clockwise from 300°. Clipped spans inside one six-hour arc never exceed
                        // 180°, so the folded value is their clockwise length.
                        var sweepAngle = Math.Abs(startAngle - endAngle);
                        if (sweepAngle > 180)
                        {
                            sweepAngle = 360 - sweepAngle;
                        }

                        SKPath path = new SKPath();
                        path.ArcTo(rect, startAngle, sweepAngle, forceMoveTo: false);

                        // A span takes the colour of the marker it starts from.
                        var paint = x.Key.Code > 1 ? paint34 : paint12;
                        canvas.DrawPath(path, paint);
                    }

                }

            }

            // Later times are drawn first, so earlier markers' handles are painted over later ones
            // where they overlap.
            var ordered = markers.OrderByDescending(x => x.Time).ToArray();
            foreach (var x in ordered)
            {
                var angle = x.Angle;
                var rads = x.Rad;

                var radsCos = Math.Cos(rads);
                var radsSin = Math.Sin(rads);

                // Markers on the lower half of the dial (angle up to 180°) radiate from the centre
                // shared by q2 and q4. Upper ones radiate from their own oval's centre: q3,
                // shifted right, for 09:00 to 15:00, and q1, shifted left, otherwise.
                float originX = angle <= 180 ? centerX : (9 <= x.Time.TotalHours && x.Time.TotalHours <= 15) ? cxbuttom : cxtope;
                float originY = centerY;

                // startF is the radius of the oval the marker lies on: q2 for lower-half times
                // before noon, q4 for lower-half afternoon times, and rh3 for q1 or q3 above. Half
                // the arc stroke is then subtracted so the line begins at the arc's inner edge.
                var startF = angle <= 180 ? (x.Time.TotalHours < 12) ? halfedgesum : rh2 : rh3;
                startF -= quaterEdge / 2;

                var startX = originX + radsCos * startF;
                var startY = originY + radsSin * startF;
                var startP = new SKPoint((float)startX, (float)startY);


                // Handles end half a handle inside the smaller half-dimension, and times before
                // noon end one more handle width inward. With smallerdim 400 that gives 200 - 25 -
                // 50 = 125 for 06:00 and 175 for 18:00, so these two handles at the same dial
                // position stay apart.
                var stopFx = (smallerdim / 2) - scaledHalfHandleWidth - (x.Time.TotalHours < 12 ? this.ScaledHandleWidth : 0);

                var stopX = originX + radsCos * stopFx;
                var stopY = originY + radsSin * stopFx;
                var stopP = new SKPoint((float)stopX, (float)stopY);

                var paint = x.Code > 1 ? paint34.Color : paint12.Color;
                DrawStrokedCirlceHandle(canvas, startP, stopP, this.ScaledHandleWidth, paint, false, false);
                DrawValueText(canvas, stopP, x.Time);
            }
        }

        /// <summary>
        /// Outline: strokeWidth scaled to the density of device
        /// Circle: fills the center with provided paint
        /// Outter, diagonal line coonecting the circle and the farPoint: scaled to stroke width
        /// </summary>
        void DrawStrokedCirlceHandle(SKCanvas canvas, SKPoint farPoint, SKPoint handlePoint, float width, SKColor fillColor, bool isPressed, bool isOutOfRange)
        {
            // With isPressed false, as DrawArcSegment passes it, the line and outline use
            // StrokeColor and only the fill takes the marker colour.
            var color = isPressed ? fillColor : this.StrokeColor;
            // Out-of-range handles are filled at half opacity, alpha 128.
            fillColor = isOutOfRange ? fillColor.WithAlpha(128) : fillColor;

            // The outline stroke straddles the circle's edge, so subtracting one stroke width
            // keeps the outer edge at width / 2: width 50 and stroke 1 give radius 24.5.
            var radius = (width - this.ScaledStrokeWidth) / 2;

            // The connecting line is drawn first so the filled circle covers its end at
            // handlePoint, and the fill comes before the outline so the outline stays on top.
            canvas.DrawLine(farPoint, handlePoint, new SKPaint
            {
                Color = color,
                IsStroke = true,
                StrokeWidth = this.ScaledStrokeWidth,
                IsAntialias = true
            });

            canvas.DrawCircle(handlePoint.X, handlePoint.Y, radius, new SKPaint
            {
                Color = fillColor,
                IsAntialias = false
            });

            canvas.DrawCircle(handlePoint.X, handlePoint.Y, radius, new SKPaint
            {
                Color = color,
                IsStroke = true,
                StrokeWidth = this.ScaledStrokeWidth,
                IsAntialias = true
            });
        }

        void DrawValueText(SKCanvas canvas, SKPoint point, TimeSpan time)
        {
            // hh:mm shows only the hours and minutes parts of the TimeSpan, so a span of a day or
            // more would be shown without its days.
            string text = time.ToString(@"hh\:mm");

            var textPaint = new SKPaint
            {
                Color = FontColor,
                TextSize = (float)(ScaledHandleWidth * 0.33),
                IsAntialias = true
            };

            SKRect textBounds; textBounds = new SKRect();
            textPaint.MeasureText(text, ref textBounds);
            // Centres the text on the point using its measured bounds, shifted one density unit
            // left and up; the baseline sits half the text height below the point.
            canvas.DrawText(text, point.X - textBounds.Width / 2 - Density, point.Y + textBounds.Height / 2 - Density, textPaint);
        }


        class Arc
        {
            public SKRect Oval { get; set; }
            public int StartAngle { get; set; }
            public int SweepAngle { get; set; }
            public SKPaint Paint { get; set; }
        }

        class TimeArc
        {
            public int Index { get; set; }

            public TimeArc(TimeSpan start, TimeSpan end, int startAngle)
            {
                this.StartTime = start;
                this.EndTime = end;
                this.StartAngle = startAngle;
            }

            /// <summary>
            /// Czas początkowy
            /// </summary>
            public TimeSpan StartTime { get; set; }

            /// <summary>
            /// Czas końcowy
            /// </summary>
            public TimeSpan EndTime { get; set; }

            public int StartAngle { get; set; }

            /// <summary>
            /// Sprawdza, czy podany czas mieści się w przedziale czasowym
            /// </summary>
            public bool Contains(TimeSpan time)
            {
                if (this.StartTime < this.EndTime)
                {
                    return this.StartTime <= time && time < this.EndTime;
                }
                else
                {
                    return this.StartTime <= time || time < this.EndTime;
                }
            }
        }

        class TimeMarker
        {
            public TimeMarker(TimeSpan time, int code)
            {
                Time = time;
                Code = code;
            }

            /// <summary>
            /// Czas rozpoczęcia
            /// </summary>
            public TimeSpan Time { get; set; }

            public int Code { get; set; }

            /// <summary>
            /// Kąt liczony od 15 w prawo
            /// </summary>
            public float Angle => GetAngle(Time);

            /// <summary>
            /// Angle converted to radians for Math.Cos and Math.Sin.
            /// </summary>
            public float Rad => (float)((Angle * Math.PI) / 180f);

            /// <summary>
            /// Folds the time onto 12 hours and turns it into Skia degrees, measured clockwise on
            /// screen from the positive x axis, with 03:00 at 0°. Example: 18:00 folds to 6, minus
            /// 3 gives 3, which is 90° (straight down); 00:00 gives -3, wrapped to 9, which is 270°
            /// (straight up).
            /// </summary>
            public static float GetAngle(TimeSpan time)
            {
                var hours = ((float)time.TotalHours);
                if (hours >= 12)
                {
                    hours -= 12;
                }
                hours -= 3f;
                if (hours < 0)
                {
                    hours += 12;
                }
                var angle = (hours / 12f) * 360;
                return angle;
            }
        }
    }


}
