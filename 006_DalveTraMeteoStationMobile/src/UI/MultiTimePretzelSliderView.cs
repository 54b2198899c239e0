/*
 * Draws a 24-hour day as four six-hour arc segments, each on its own circle, that join into one
 * looped shape, and marks times on it with labelled handles. Markers are paired with the next
 * marker in a cycle. Each pair's span is clipped to the arcs it touches and stroked red or green
 * by the first marker's code. Randomize replaces the markers and calls Refresh. OnSizeAllocated
 * stores the logical size, which DrawArcSegment scales by Density and uses to rebuild all geometry
 * on every draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.UI.Extensions;
using SkiaSharp;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.UI
{
    internal class MultiTimePretzelSliderView : SkiaView
    {
        /// <summary>
        /// Four six-hour arcs cover the whole day. Arc i is stroked on arr[i] in DrawArcSegment, so
        /// this order must match that array. The 21–3 arc wraps past midnight, which Contains
        /// handles.
        /// </summary>
        private TimeArc[] timeArcs = new TimeArc[]
        {
            new TimeArc(TimeSpan.FromHours(21), TimeSpan.FromHours(3), -180) {Index = 0},
            new TimeArc(TimeSpan.FromHours(3), TimeSpan.FromHours(9), 0) {Index = 1},
            new TimeArc(TimeSpan.FromHours(9), TimeSpan.FromHours(15), -180) {Index = 2},
            new TimeArc(TimeSpan.FromHours(15), TimeSpan.FromHours(21), 0) {Index = 3},
        };

        /// <summary>
        /// Default markers at 06:00 and 18:00. A Code above 1 selects red, otherwise green, for
        /// both the handle and the span from this marker to the next.
        /// </summary>
        private TimeMarker[] markers = new TimeMarker[]
        {
            new TimeMarker(TimeSpan.FromHours(6), 1),
            new TimeMarker(TimeSpan.FromHours(18), 3),
        };

        /// <summary>
        /// Logical size from the last layout pass; DrawArcSegment multiplies it by Density to get
        /// pixel sizes.
        /// </summary>
        private double width;
        private double height;

        /// <summary>
        /// Scaled radius of the handle.
        /// </summary>
        public float ScaledHandleWidth
            => HandleWidth * (Density);

        /// <summary>
        /// Stroke width based on pixel density.
        /// </summary>
        public float ScaledStrokeWidth
            => (StrokeWidth) * Density;

        public float Density { get; set; } = 1;
        public SKColor FontColor { get; set; } = SKColors.White;
        /// <summary>
        /// Color used to draw inactive line and border around the handle.
        /// </summary>
        public SKColor StrokeColor { get; set; } = SKColors.White;
        /// <summary>
        /// Radius of the handle, not taking the Density into account because it's already set in Real Pixel Size.
        /// </summary>
        public float HandleWidth { get; set; } = 48;
        /// <summary>
        /// Simple width of the inactive line and border around the handle without Density scaling.
        /// </summary>
        public float StrokeWidth { get; set; } = 1;

        /// <summary>
        /// Picks step lengths of 1 to 14 hours until they sum to 24. A repeated length is rejected
        /// unless it exactly fills the remainder. It then makes one marker per distinct length,
        /// using the length itself as the hour. Example: steps 5 and 9, then a draw of 12 capped to
        /// the remaining 10, give markers at 05:00, 09:00 and 10:00 with codes 1, 3, 1.
        /// </summary>
        public void Randomize()
        {
            var times = new System.Collections.Generic.List<int>();
            var hours = 0;
            Random random = new Random();
            do
            {
                var remaining = 24 - hours;
                var step = random.Next(1, 15);
                step = Math.Min(step, remaining);
                if (!times.Contains(step) || step == remaining)
                {
                    times.Add(step);
                    hours += step;
                }
            } while (hours < 24);


            // Distinct drops a final step that repeats an earlier length. Codes alternate 1, 3 in
            // time order, so neighbouring spans differ in color.
            markers = times
                .Distinct()
                .OrderBy(x => x)
                .Select((x, i) => new TimeMarker(TimeSpan.FromHours(x), i % 2 == 0 ? 1 : 3))

                .ToArray();

            Refresh();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // ApplyBindings runs only when the size actually changes, not on every layout pass
            // that repeats the same size.
            if (this.width != width || this.height != height)
            {
                this.width = width;
                this.height = height;
                this.ApplyBindings();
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
        /// <summary>
        /// Draws arc segment on canvas
        /// </summary>
        /// <param name="canvas"></param>
        private void DrawArcSegment(SKCanvas canvas)
        {
            double baseWidth = width * Density;
            double baseHeight = height * Density;

            // radius is the shorter pixel side, and every other size is a fraction of it. Example:
            // 300×400 at Density 2 gives radius 600, handleWidth 75, stem 37.5, stemLineWidth
            // 9.375, arcRadius 100, arcMid 137.5, arcMidMidPoint 118.75.
            float radius = (float)Math.Min(baseWidth, baseHeight);
            // Overwrites the public HandleWidth on each draw, so the handle diameter is an eighth
            // of radius. ScaledHandleWidth, and through it the label size in DrawValueText, reads
            // this value, so labels must be drawn after this line.
            this.HandleWidth = radius / Density / 8;

            float handleWidth = HandleWidth * Density;
            float handleStrokeWidth = HandleWidth / 2 * Density;
            float strokeWidth = HandleWidth / 4;
            float scale = Density;

            float stem = radius / 16;
            float stemLine = stem / 2;
            float stemLineWidth = stem / 4;
            float arcCenter = radius / 3;
            float arcRadius = arcCenter / 2;
            // arcMid equals arcRadius + stem, and arcMidMidPoint equals arcRadius + stemLine.
            // These are the radii of the circles in arr, used later to put each handle's line end
            // on its arc.
            float arcMid = (arcCenter + stem * 2) / 2;
            float arcMidMidPoint = (arcCenter + stem) / 2;
            float centerX = (float)baseWidth / 2;
            float centerY = (float)baseHeight / 2;
            float startX = centerX - arcRadius;
            float startY = centerY - arcRadius;
            float endX = centerX + arcRadius;
            float endY = centerY + arcRadius;
            float stemStartX = centerX - stemLine;
            float stemEndX = centerX + stemLine;

            // One oval per timeArcs entry. Arc 0 (21–3) is a circle of radius arcRadius + stemLine
            // centered stemLine left of center. Arc 1 is the base circle. Arc 2 matches arc 0 but
            // is shifted right. Arc 3 is the base circle grown by stem on every side.
            var arr = new SKRect[]
            {
                new SKRect(startX-stem, startY-stemLine,endX, endY+ stemLine),
                new SKRect(startX,startY,  endX,  endY),
                new SKRect (startX , startY - stemLine,endX+stem, endY+ stemLine),
                new SKRect(startX - stem, startY - stem,endX+stem, endY+stem),
            };

            SKPaint paintC = new SKPaint
            {
                Color = SKColors.Red,
                IsStroke = true,
                StrokeWidth = stemLineWidth,
                IsAntialias = true,
            };
            SKPaint paintBC = new SKPaint
            {
                Color = SKColors.Green,
                IsStroke = true,
                StrokeWidth = stemLineWidth,
                IsAntialias = true,
            };


            // Pairs each marker with the next, and the last with the first, so the spans run
            // around the whole day. One marker pairs with itself; with no markers nothing is
            // stroked.
            var pairs = markers.Select((x, i) => new KeyValuePair<TimeMarker, TimeMarker>(x, i == markers.Length - 1 ? markers[0] : markers[i + 1])).ToArray();

            for (int i = 0; i < timeArcs.Length; i++)
            {
                var arc = timeArcs[i];


                var rect = arr[i];

                // Spans with an endpoint in this arc are drawn in part. If there are none, the arc
                // lies inside some span and is filled by each pair starting before the arc, or
                // else by the first pair. Example with 06:00 and 18:00: arc 9–15 has no endpoint,
                // so (6,18) fills it green. For arc 21–3 both pairs qualify, and the red (18,6),
                // drawn last, stays on top.
                var linePairs = pairs.Where(x => arc.Contains(x.Key.Time) || arc.Contains(x.Value.Time));
                if (!linePairs.Any())
                {
                    linePairs = pairs.Where(z => z.Key.Time < arc.StartTime);
                    if (!linePairs.Any())
                    {
                        linePairs = pairs.Take(1);
                    }
                }

                foreach (var line in linePairs)
                {
                    bool wrap = false;
                    TimeSpan start = line.Key.Time;
                    TimeSpan end = line.Value.Time;

                    // When both ends lie inside the arc and the end is not ahead of the start,
                    // measured from the arc start, the span goes around the day. It is then drawn
                    // as two pieces. Example: arc 3–9 with span 8→4 gives offsets 1 ≤ 5, so pieces
                    // 3–4 and 8–9.
                    if (arc.Contains(start) && arc.Contains(end))
                    {
                        if (((end - arc.StartTime).TotalHours + 24) % 24 <= ((start - arc.StartTime).TotalHours + 24) % 24)
                        {
                            wrap = true;
                        }
                    }
                    else
                    {
                        // Ends outside the arc are clamped to its bounds. In the fallback case
                        // above, neither end is inside, so the whole arc is drawn.
                        if (!arc.Contains(start))
                        {
                            start = arc.StartTime;
                        }
                        if (!arc.Contains(end))
                        {
                            end = arc.EndTime;
                        }
                    }

                    KeyValuePair<TimeSpan, TimeSpan>[] pairings = new KeyValuePair<TimeSpan, TimeSpan>[] { new KeyValuePair<TimeSpan, TimeSpan>(start, end) };
                    if (wrap)
                    {
                        pairings = new KeyValuePair<TimeSpan, TimeSpan>[] { new KeyValuePair<TimeSpan, TimeSpan>(arc.StartTime, end), new KeyValuePair<TimeSpan, TimeSpan>(start, arc.EndTime) };
                    }

                    foreach (var pair in pairings)
                    {
                        start = pair.Key;
                        end = pair.Value;

                        var startAngle = TimeMarker.GetAngle(start);
                        var endAngle = TimeMarker.GetAngle(end);

                        // SWEEP ARC
                        var sweep = Math.Abs(startAngle - endAngle);
                        // Folding keeps the shorter sweep. A piece inside one six-hour arc spans
                        // at most 180°, so it is drawn clockwise from its start. Example: 21→3
                        // gives 180° and 0°, sweep 180, running from the left over the top to the
                        // right.
                        if (sweep > 180)
                        {
                            sweep = 360 - sweep;
                        }

                        var path = new SKPath();
                        path.ArcTo(rect, startAngle, sweep, false);

                        SKPaint paint = line.Key.Code > 1 ? paintC : paintBC;

                        canvas.DrawPath(path, paint);
                    }
                }
            }

            // Drawing the latest times first lets handles of earlier times paint over later ones.
            foreach (var marker in markers.OrderByDescending(x => x.Time))
            {
                float angle = marker.Angle;
                float deg = marker.Rad;
                double x = Math.Cos(deg);
                double y = Math.Sin(deg);

                float xStart;
                // Angles up to 180 are the lower half (3–9 and 15–21), whose circles are centered
                // at centerX. Upper-half times use the shifted circle's center: right for 9–15,
                // left for 21–3.
                if (angle <= 180)
                {
                    xStart = centerX;
                }
                else
                {
                    if (9 <= marker.Time.TotalHours && marker.Time.TotalHours <= 15)
                    {
                        xStart = stemEndX;
                    }
                    else
                    {
                        xStart = stemStartX;
                    }
                }

                float yStart = centerY - 0;

                float radArc;
                if (angle <= 180)
                {
                    // radArc is the radius of the circle the marker's time lies on, less half the
                    // arc stroke, so the connecting line starts at the arc's inner edge. Example:
                    // a 16:00 marker uses 137.5 − 4.6875 = 132.8125.
                    radArc = marker.Time.TotalHours < 12 ? arcRadius : arcMid;
                }
                else
                {
                    radArc = arcMidMidPoint;
                }
                radArc -= stemLineWidth / 2;

                var adjustPoint = new SKPoint(
                    (float)(xStart + (x * radArc)),
                    (float)(yStart + (y * radArc))
                    );


                // Handles sit at half the radius less the handle stroke width. Times before noon
                // are pulled in by a further handle width, onto an inner ring. Example: 187.5
                // before noon, 262.5 after.
                float radMarker = (radius / 2) - handleStrokeWidth - ((marker.Time.TotalHours < 12) ? handleWidth : 0);

                SKPoint markPoint = new SKPoint(
                    (float)(xStart + (x * radMarker)),
                    (float)(yStart + (y * radMarker))
                    );

                var color = marker.Code > 1 ? paintC.Color : paintBC.Color;

                // The marker's code color fills the handle. The border and line use StrokeColor
                // because isPressed is false.
                DrawStrokedCirlceHandle(canvas, adjustPoint, markPoint, handleWidth, color, false, false);

                // Value
                DrawValueText(canvas, markPoint, marker.Time);
            }
        }

        /// <summary>
        /// Draws a handle with a stroke color around it and an inner fill. Also draws a connecting line.
        /// </summary>
        /// <param name="canvas">The <see cref="SKCanvas"/> to draw on.</param>
        /// <param name="farPoint">Usually the center of the view. Draws a line from far point to handle point.</param>
        /// <param name="handlePoint">Usually the XY coordinates of the dragging handle.</param>
        /// <param name="width">Width of the handle in Real Pixels (including Density). </param>
        /// <param name="fillColor">Fill Color of the handle.</param>
        /// <param name="isPressed">Determines if the handle is pressed or not. Pressed Handles use the fill color for the stroke and line.</param>
        /// <param name="isOutOfRange">Determines if the handle is outside the slider range. 
        /// Handles Out of Range will be displayed with a lower alpha / more transparent.</param>
        private void DrawStrokedCirlceHandle(SKCanvas canvas, SKPoint farPoint, SKPoint handlePoint, float width, SKColor fillColor, bool isPressed, bool isOutOfRange)
        {
            // width is treated as the diameter. With width 75 and ScaledStrokeWidth 2 the circle
            // radius is 36.5, so the centered stroke's outer edge lands at 37.5, half of width.
            // The line is drawn before the circles, so the handle covers its end.
            var color = isPressed ? fillColor : StrokeColor;
            fillColor = isOutOfRange ? fillColor.WithAlpha(128) : fillColor;

            // Update from border-border to center-center of stroke
            float adjWidth = (width - ScaledStrokeWidth) / 2;

            // draw line
            canvas.DrawLine(farPoint, handlePoint, new SKPaint() { Color = color, IsStroke = true, StrokeWidth = (float)this.ScaledStrokeWidth, IsAntialias = true });
            // draw fill
            canvas.DrawCircle(handlePoint.X, handlePoint.Y, adjWidth, new SKPaint() { Color = fillColor, IsAntialias = false });
            // draw stroke
            canvas.DrawCircle(handlePoint.X, handlePoint.Y, adjWidth, new SKPaint() { Color = color, IsStroke = true, StrokeWidth = (float)ScaledStrokeWidth, IsAntialias = true });
        }

        /// <summary>
        /// Measures and draws label on canvas.
        /// </summary>
        /// <param name="canvas">The <see cref="SKCanvas"/> to draw on.</param>
        /// <param name="point">The XY point of the <see cref="SKPoint"/> on the canvas.</param>
        /// <param name="time">The <see cref="TimeSpan"/> value to convert to a readable time.</param>
        private void DrawValueText(SKCanvas canvas, SKPoint point, TimeSpan time)
        {
            // The hh specifier gives the hours component, 00 to 23, and days are not shown.
            // TextSize is a third of the handle diameter: 24.75 px in the earlier example.
            var text = time.ToString(@"hh\:mm");
            var paint = new SKPaint()
            {
                Color = FontColor,
                TextSize = (float)(ScaledHandleWidth * 0.33),
                IsAntialias = true
            };
            var textBounds = new SKRect();
            paint.MeasureText(text as string, ref textBounds);
            // Centers the text on the point by moving half the measured width left and half the
            // height down to the baseline, then nudges it one Density up and left.
            canvas.DrawText(text as string, (float)(point.X - textBounds.Width / 2) - (float)Density, (float)(point.Y + textBounds.Height / 2) - (float)Density, paint);
        }

        private class Arc
        {
            public SKRect Oval { get; set; }
            public int StartAngle { get; set; }
            public int SweepAngle { get; set; }
            public SKPaint Paint { get; set; }
        }

        private class TimeArc
        {
            public int Index { get; set; }
            public TimeSpan StartTime { get; set; }
            public TimeSpan EndTime { get; set; }
            public int StartAngle { get; set; }

            public TimeArc(TimeSpan start, TimeSpan end, int startAngle)
            {
                this.StartTime = start;
                this.EndTime = end;
                this.StartAngle = startAngle;
            }

            /// <summary>
            /// The range is half-open: it includes StartTime but not EndTime. When start is after
            /// end it wraps midnight: arc 21–3 contains 21:00 and 02:00, but not 03:00, which
            /// belongs to arc 3–9. Equal bounds would count every time as contained.
            /// </summary>
            public bool Contains(TimeSpan time)
            {
                // Don't overlap arcs, use <= >
                return StartTime < EndTime ? time >= StartTime && time < EndTime : time >= StartTime || time < EndTime;
            }
        }

        private class TimeMarker
        {
            /// <summary>
            /// Position in arc in Degrees.
            /// </summary>
            public float Angle => GetAngle(Time);

            /// <summary>
            /// Position in arc in Radians.
            /// </summary>
            public float Rad => Angle * (float)(Math.PI / 180);

            /// <summary>
            /// Maps the hour onto a 12-hour dial with 3 o'clock at 0°, angles growing clockwise as
            /// Skia draws with y down. The hour is taken mod 12, reduced by 3, wrapped into 0–12,
            /// then multiplied by 30°. Example: 6h→90° (bottom), 9h→180°, 0h and 12h→270° (top),
            /// 15h→0°. Morning and afternoon therefore share angles.
            /// </summary>
            public static float GetAngle(TimeSpan time)
            {
                float a = (float)time.TotalHours;
                if (a >= 12)
                {
                    a -= 12;
                }
                a -= 3;
                if (a < 0)
                {
                    a += 12;
                }
                return a / 12 * 360;
            }

            public TimeSpan Time { get; set; }

            public int Code { get; set; }

            public TimeMarker(TimeSpan time, int code)
            {
                this.Time = time;
                this.Code = code;
            }
        }
    }
}
