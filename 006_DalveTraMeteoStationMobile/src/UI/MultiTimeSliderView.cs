/*
 * Draws a 24-hour dial on which an ordered list of time markers splits the day into arcs, each
 * coloured by the code of the marker that opens it, and lets the user edit those markers by touch.
 * Pointer events go through HitTest, which turns a position into a time rounded to 10 minutes and
 * a zone, either the ring band or the handle ring outside it. OnPointer then inserts a new pair of
 * markers into a tapped arc, drags a grabbed handle between its neighbours, or removes markers
 * that end up sharing a time. The selected marker is mirrored into the two-way SelectedTime and
 * SelectedColor properties, and setting SelectedTime from outside moves that marker, so both paths
 * meet in TryMoveMarker and Refresh. Geometry comes from two ViewState copies rebuilt on each size
 * change: one in pointer units for hit testing and one multiplied by Density for drawing.
 */
using Newtonsoft.Json.Linq;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Extensions;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.UI
{
    internal class MultiTimeSliderView : SkiaView
    {
        /// <summary>
        /// TimeSpan custom format; the backslash escapes the colon, so 7.5 hours renders as
        /// "07:30".
        /// </summary>
        private const string timeFormat = @"hh\:mm";
        private const string hourFormat = @"hh";
        /// <summary>
        /// Kept in clockwise order: arcs link each entry to the next by list position, not by time,
        /// and insertion, neighbour lookup and cycling all rely on that order.
        /// </summary>
        private List<TimeMarker> markers;
        /// <summary>
        /// Last allocated size, used only to skip rebuilding geometry when the same size is
        /// reported again.
        /// </summary>
        private double width;
        private double height;
        /// <summary>
        /// Geometry at density 1, in the same units as pointer events; HitTest reads only this
        /// copy.
        /// </summary>
        private ViewState vsOriginal;
        /// <summary>
        /// Copy of vsOriginal multiplied by Density; the drawing geometry comes from it.
        /// </summary>
        private ViewState vsScaled;
        /// <summary>
        /// The selected marker, or null; SelectMarker pushes its time and colour into SelectedTime
        /// and SelectedColor.
        /// </summary>
        private TimeMarker editedMarker;

        /// <summary>
        /// Set when HitTest grabs a handle and cleared on release or by ForgetLastMarker; while
        /// set, positions outside the handle ring are ignored.
        /// </summary>
        private bool isMovingMarker = false;

        #region Sizing and Coloring

        /// <summary>
        /// Factor from layout units to drawing pixels; read when the size changes and when placing
        /// text, so a new value takes full effect only at the next size allocation.
        /// </summary>
        public float Density { get; set; } = 1;

        public SKColor FontColor { get; set; } = SKColors.White;
        public SKColor StrokeColor { get; set; } = SKColors.White;
        public SKColor CriticalColor { get; set; } = SKColors.Red;
        public SKColor WarningColor { get; set; } = SKColors.Yellow;
        public SKColor RegularColor { get; set; } = SKColors.Green;
        public SKTypeface Typeface { get; set; } = GetDefaultTypeface();
        public SKTypeface TypefaceBold { get; set; } = GetBoldTypeface();
        /// <summary>
        /// BandWidth, HandleOffset and HandleWidth are read only in OnSizeAllocated, so changing
        /// them after layout has no effect until the size changes.
        /// </summary>
        public float BandWidth { get; set; } = 24;
        public float HandleOffset { get; set; } = 12;
        public float HandleWidth { get; set; } = 48;
        public float StrokeWidth { get; set; } = 1;

        #endregion

        /// <summary>
        /// Two-way and null by default; the change handler ignores null, so clearing the selection
        /// leaves every marker where it is.
        /// </summary>
        public static BindableProperty SelectedTimeProperty =
            BindableProperty.Create(nameof(SelectedTime),
                                    typeof(TimeSpan?),
                                    typeof(MultiSliderView),
                                    null,
                                    BindingMode.TwoWay, null, OnSelectedTimePropertyChanged);

        //Invoked whenever the SelectedTime property is set
        //or when the Timeline itself changes SelectedTime
        private static void OnSelectedTimePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var t = (TimeSpan?)newValue;
            if (t == null)
                return;

            var control = bindable as MultiTimeSliderView;

            // With nothing selected, an outside value is stored but moves nothing. SelectMarker
            // assigns editedMarker before setting this property, so selecting a marker "moves" it
            // to its own time and repaints.
            if (control.editedMarker != null)
            {
                // Also runs during a drag, because OnPointer sets SelectedTime after each
                // successful move; this second move to the same time succeeds, and its Refresh is
                // what repaints the drag.
                if (control.TryMoveMarker(control.editedMarker, t.Value))
                {
                    control.Refresh();
                }
                else
                {
                    //Revert change to original time if conditions are violated
                    control.SelectedTime = (TimeSpan?)oldValue;
                }
            }
        }

        /// <summary>
        /// Receives the selected marker's colour (red for code 3, green otherwise) or Color.Default
        /// when nothing is selected; the view itself only writes it.
        /// </summary>
        public static BindableProperty SelectedColorProperty =
            BindableProperty.Create(nameof(SelectedColor),
                                    typeof(Color),
                                    typeof(MultiSliderView),
                                    null,
                                    BindingMode.TwoWay);

        public TimeSpan? SelectedTime
        {
            get { return (TimeSpan?)GetValue(SelectedTimeProperty); }
            set { SetValue(SelectedTimeProperty, value); }
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        /// <summary>
        /// Raised by the Log overloads with one text line per call.
        /// </summary>
        public event EventHandler<string> EventLogged;

        /// <summary>
        /// One arc per marker, rebuilt whenever markers are added, removed or replaced; moving a
        /// marker only refreshes durations, because arcs hold the marker objects themselves.
        /// </summary>
        private IEnumerable<TimeArc> TimeArcs { get; set; }

        /// <summary>
        /// Starts with two markers, giving arcs 06:00→22:00 with code 3 and 22:00→06:00 with code
        /// 1.
        /// </summary>
        public MultiTimeSliderView()
        {
            markers = new List<TimeMarker> {
                new TimeMarker(TimeSpan.FromHours(6),3),
                new TimeMarker(TimeSpan.FromHours(22),1),
            };
            UpdateTimeArcs();
        }

        /// <summary>
        /// Returns a lazy projection of the live list as time/code pairs in list order.
        /// </summary>
        public IEnumerable<KeyValuePair<TimeSpan, int>> GetMarkers()
        {
            return markers.Select(x => new KeyValuePair<TimeSpan, int>(x.Time, x.Code));
        }

        /// <summary>
        /// The sequence is not sorted here; its order becomes the arc order, so 06:00, 22:00, 12:00
        /// gives arcs 06:00→22:00, 22:00→12:00 and 12:00→06:00, which cover parts of the day twice.
        /// </summary>
        public void SetMarkers(IEnumerable<KeyValuePair<TimeSpan, int>> markers)
        {
            //Replace markers
            this.markers = markers.Select(x => new TimeMarker(x.Key, x.Value)).ToList();

            UpdateTimeArcs();
            // The old selection is no longer in the list, so it is cleared.
            ForgetLastMarker();
        }

        private static float ToRadians(float degrees)
        {
            return degrees * (float)Math.PI / 180;
        }

        private static float ToDegrees(float radians)
        {
            return radians * 180 / (float)Math.PI;
        }

        /// <summary>
        /// Picks one to three pairs of distinct whole hours (Next excludes its upper bound, so 0 to
        /// 22), sorts them and alternates codes 1 and 3; hours 3, 9, 15, 20 give arcs 03:00→09:00
        /// code 1, 09:00→15:00 code 3, and so on.
        /// </summary>
        public void Randomize()
        {
            var randList = new List<Int32>();
            Random rand = new Random();
            int numMarkers = rand.Next(1, 4);
            int added = 0;

            // A repeated hour is drawn again, so the loop ends with 2, 4 or 6 distinct hours.
            while (added < numMarkers * 2)
            {
                var rHour = rand.Next(0, 23);
                if (randList.Contains(rHour))
                    continue;

                randList.Add(rHour);
                added += 1;
            }


            //Replace markers
            markers = randList.OrderBy(x => x).Select((x, i) => new TimeMarker(TimeSpan.FromHours(x), i % 2 == 0 ? 1 : 3)).ToList();

            UpdateTimeArcs();
            ForgetLastMarker();
            Refresh();
        }

        /// <summary>
        /// Links marker i to marker i+1 and the last back to the first; a single marker yields one
        /// arc from itself to itself, and an empty list yields no arcs.
        /// </summary>
        private void UpdateTimeArcs()
        {
            //Build time links with zip
            var y = markers
                .Select((x, i) => new TimeArc(x,
                    i == (markers.Count - 1) ? markers[0] : markers[i + 1]
                )).ToArray();

            TimeArcs = y;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Rebuilds geometry only for a new size, so repeated layout passes keep the current
            // state.
            if (this.width != width || this.height != height)
            {
                this.width = width;
                this.height = height;
                vsOriginal = ViewState.Create(1, (float)Width, (float)Height,
                    HandleWidth, HandleOffset, StrokeWidth, BandWidth);
                // ViewState is a struct, so this assignment copies and scaling vsScaled leaves
                // vsOriginal at density 1. Scale multiplies the stored sizes on every call, so
                // each copy is scaled exactly once.
                vsScaled = vsOriginal;
                vsScaled.Scale(Density);
                ApplyBindings();
            }
        }

        /// <summary>
        /// Serves as the length of an inserted interval, the minimum gap kept to the ends of the
        /// tapped arc, and the time window within which a handle can be grabbed.
        /// </summary>
        private static readonly TimeSpan insertDistance = TimeSpan.FromMinutes(60);

        /// <summary>
        /// Carves a 60-minute interval with the arc's end code into the tapped arc while keeping at
        /// least 60 minutes of the original code before it and after it; that is why the arc has to
        /// last 180 minutes or more.
        /// </summary>
        private bool TryInsertInterval(TimeArc arc, TimeSpan atTime, out IEnumerable<TimeMarker> newMarkers)
        {
            //Intervals smaller than insertDistance*3 won't allow insertion
            if (arc.Duration.TotalMinutes >= insertDistance.TotalMinutes * 3)
            {
                var key = markers.IndexOf(arc.Start);

                if (key >= 0)
                {
                    //Correct time if too close to ends
                    if (arc.Start.Time.GetCircularDurationUntil(atTime) < insertDistance)
                    {
                        atTime = arc.Start.Time.AddCircular(insertDistance);
                    }
                    else if (atTime.GetCircularDurationUntil(arc.End.Time) < (insertDistance + insertDistance))
                    {
                        atTime = arc.End.Time.AddCircular(-insertDistance).AddCircular(-insertDistance);
                    }


                    // The first new marker takes the end's code and the second restores the
                    // start's: arc 06:00→22:00 (code 3) with insertion at 07:00 becomes
                    // 06:00→07:00 code 3, 07:00→08:00 code 1 and 08:00→22:00 code 3.
                    newMarkers = new[] {
                    new TimeMarker(atTime,arc.End.Code),
                    new TimeMarker(atTime.AddCircular(insertDistance * 1),arc.Start.Code)
                };

                    // Inserting directly after the arc's start keeps the list in clockwise order.
                    markers.InsertRange(key + 1, newMarkers);

                    UpdateTimeArcs();
                    return true;
                }
            }

            newMarkers = Enumerable.Empty<TimeMarker>();
            return false;
        }

        /// <summary>
        /// Accepts any time between the marker's list neighbours, borders included, then refreshes
        /// the durations of the arcs touching it; a time outside that range returns false and
        /// changes nothing.
        /// </summary>
        private bool TryMoveMarker(TimeMarker marker, TimeSpan toTime)
        {
            //Find current index of edited marker
            int x = markers.IndexOf(marker);

            //Find next marker's index
            int nextMarkerIndex = (x + 1) % markers.Count;

            //Find previous marker's index
            int prevMarkerIndex = (x == 0 ? markers.Count : x) - 1;

            // The previous index wraps index 0 to Count−1. With one marker both neighbours are the
            // marker itself; with two, both are the other marker.
            var nextMarker = markers[nextMarkerIndex];
            var prevMarker = markers[prevMarkerIndex];

            // When both neighbours are the same marker, the range test below accepts every time,
            // so the only refused position is exactly on that neighbour.
            if (nextMarker == prevMarker)
            {
                if (toTime == nextMarker.Time)
                    return false;
            }

            //Avoid illegal positions
            if (!TimeArc.Contains(prevMarker.Time, nextMarker.Time, toTime, true))
                return false;


            // Borders are inclusive, so with three or more markers a handle can land on a
            // neighbour's time; the zero-length arc this leaves is removed by DeleteZeroLengthArcs
            // on release.
            marker.Time = toTime;

            //Refresh arcs
            foreach (var a in TimeArcs.Where(arc => arc.Start == marker || arc.End == marker))
            {
                // Arcs already point at the moved marker, so only their cached Duration needs
                // recomputing.
                a.RefreshDuration();
            }
            return true;
        }

        public override void OnPointer(PointerEventArgs e)
        {
            var hit = HitTest(e);

            // A press on a handle was already handled inside HitTest, which selected the marker
            // and started the drag, so the down case does nothing here.
            if (hit?.Marker != null)
            {
                // HitTest clears isMovingMarker when it reports the release of a dragged handle,
                // so here it is normally false and the release merges any markers left on one
                // time.
                if (e.IsUp)
                {
                    if (!isMovingMarker)
                    {
                        DeleteZeroLengthArcs();
                    }

                    Refresh();
                }
                else if (e.IsMoved)
                {
                    // No Refresh here: setting SelectedTime runs the change handler, which repeats
                    // the move and repaints.
                    if (TryMoveMarker(hit.Marker, hit.Time))
                    {
                        SelectedTime = hit.Time;
                    }
                }
                else if (e.IsDown)
                {

                }
            }
            else if (hit?.Arc != null)
            {
                //Forget last selected marker
                var refresh = ForgetLastMarker();

                // Arc hits only come from releases on the band; the old selection is dropped
                // before attempting the insertion.
                var inserted = TryInsertInterval(hit.Arc, hit.Time, out var newMarkers);

                if (refresh | inserted)
                {
                    // Selecting the second new marker sets SelectedTime, whose handler repaints,
                    // so Refresh is only needed when the selection was merely cleared.
                    if (inserted && newMarkers.Any())
                    {
                        SelectMarker(newMarkers.Last());
                    }
                    else
                    {
                        Refresh();
                    }
                }
            }
            else if (e.IsUp || e.IsMoved)
            {
                // A drag released outside the handle ring arrives here with isMovingMarker still
                // set, because HitTest returned null without ending the drag.
                if (e.IsUp && isMovingMarker)
                {
                    if (DeleteZeroLengthArcs())
                    {
                        Refresh();
                    }
                }
            }
            else
            {
                //Forget last selected marker
                if (ForgetLastMarker())
                    Refresh();
            }
        }

        /// <summary>
        /// Handles only the first group of markers sharing a time, removing every marker at that
        /// time, and then selects a marker of the edited marker's code near where it was. Returns
        /// true only when a marker had been selected, although the removal happens either way.
        /// </summary>
        private bool DeleteZeroLengthArcs()
        {
            var zeroArcs = markers.GroupBy(x => x.Time).FirstOrDefault(g => g.Count() > 1);

            if (zeroArcs != null)
            {
                // Captured before removal, because the sibling search compares the edited marker
                // with the last removed one in list order.
                var toRemove = markers.Where(x => x.Time == zeroArcs.Key).ToArray();

                markers.RemoveAll(x => x.Time == zeroArcs.Key);

                UpdateTimeArcs();

                // Saved because ForgetLastMarker clears editedMarker.
                var lastMarker = editedMarker;

                ForgetLastMarker();

                if (lastMarker != null)
                {
                    // Example: markers 06:00(3), 07:00(1), 08:00(3), 22:00(1); dragging 08:00 onto
                    // 07:00 removes both, leaving 06:00(3) and 22:00(1). The dragged marker was
                    // the last removed, so siblings are code-3 markers before 07:00, and 06:00
                    // gets selected.
                    var sibblings = markers
                        .Where(x => x.Code == lastMarker.Code)
                        .Where(x => lastMarker == toRemove.Last() ? x.Time < lastMarker.Time : lastMarker.Time < x.Time);

                    TimeMarker sel;

                    if (sibblings.Any())
                    {
                        sel = lastMarker == toRemove.Last() ? sibblings.LastOrDefault() : sibblings.FirstOrDefault();
                    }
                    else
                    {
                        // With no sibling on the preferred side, falls back to the last or first
                        // marker of that code anywhere in the list, or selects nothing if none
                        // remains.
                        sel = lastMarker == toRemove.Last() ? markers.LastOrDefault(x => x.Code == lastMarker.Code) : markers.FirstOrDefault(x => x.Code == lastMarker.Code);
                    }
                    
                    if (sel != null)
                    {
                        SelectMarker(sel);
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Works in vsOriginal units and returns null for every position that should be ignored;
        /// otherwise the result carries the rounded time plus a marker or an arc.
        /// </summary>
        private HitResult HitTest(PointerEventArgs e)
        {
            float dx = e.X - vsOriginal.CenterX;
            float dy = e.Y - vsOriginal.CenterY;

            double r;

            // On an axis the distance is just the absolute offset, which skips the square root.
            if (dx == 0 || dy == 0)
            {
                r = Math.Max(Math.Abs(dx), Math.Abs(dy));
            }
            else
            {
                r = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
            }

            // The centre has no angle, and the Acos division below needs a non-zero r.
            if (r == 0)
                return null;

            bool isInOuterHandleArea = vsOriginal.OuterRadius < r && r < vsOriginal.OuterHandleAreaRadius;

            // While dragging, leaving the handle ring returns null without ending the drag.
            if (isMovingMarker && !isInOuterHandleArea)
                return null;

            //Rule out hit test
            bool isInBand = vsOriginal.InnerBandAreaRadius <= r && r <= vsOriginal.OuterRadius;

            // With default sizes at density 1 on a 400×600 view, the band zone spans radius 92 to
            // 128 and the handle ring 128 to 200.
            if (!(isInBand | isInOuterHandleArea))
                return null;


            // Acos gives 0–180° measured from +x toward +y; screen y grows downward, so points
            // above the centre (dy < 0) are mirrored into 180–360°, matching the drawing angles.
            // Directly above the centre: acos(0) = 90°, mirrored to 270°, which GetTime maps to
            // 12:00.
            var alpha = (float)Math.Acos((dx / r));

            alpha = ToDegrees(alpha);

            //acos assumes positive angles (1st and 2nd quadrant) so correct for 3rd and 4th quadrant if required
            if (dy < 0)
            {
                alpha = 360 - alpha;
            }

            var time = TimeMarker.GetTime(alpha, 10);

            //Is the user moving a handle (a candidate that got selected before)?
            if (isMovingMarker)
            {
                // During a drag, both moves and the release report the edited marker at the new
                // time; the release also ends the drag.
                if (e.IsUp || e.IsMoved)
                {
                    var result = new HitResult
                    {
                        Time = time,
                        Marker = editedMarker
                    };

                    if (e.IsUp)
                    {
                        isMovingMarker = false;
                    }

                    return result;
                }
            }

            if (isInBand)
            {
                // Band taps count only on release and return the arc whose half-open range holds
                // the time, or a result whose Arc is null.
                if (e.IsUp)
                {
                    //Find arc
                    var arc = TimeArcs.FirstOrDefault(x => x.Contains(time));

                    return new HitResult
                    {
                        Time = time,
                        Arc = arc
                    };
                }
            }
            else if (isInOuterHandleArea)
            {
                if (e.IsDown)
                {
                    if (e.IsMoved)
                    {
                        return new HitResult
                        {
                            Time = time,
                            Marker = editedMarker
                        };
                    }
                    else
                    {
                        // A handle is grabbed only if the pointer is within HandleHotAreaDistance
                        // of its last drawn centre and its time is within 60 minutes of the
                        // pointer's time in either direction; the nearest such marker wins.
                        var candidate = markers
                            .Where(x => x.GetDistance(e.X, e.Y) <= vsOriginal.HandleHotAreaDistance)
                            .Where(x => time.GetCircularDurationUntil(x.Time) < insertDistance || x.Time.GetCircularDurationUntil(time) < insertDistance)
                            .OrderBy(x => x.GetDistance(e.X, e.Y))
                            .FirstOrDefault();

                        if (candidate != null)
                        {
                            // Starting the drag before selecting makes later moves and the release
                            // go through the dragging branch above.
                            isMovingMarker = true;

                            SelectMarker(candidate);

                            return new HitResult
                            {
                                Time = time,
                                Marker = candidate
                            };
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Clears the drag flag and the selection and reports whether anything was cleared, so
        /// callers repaint only when needed.
        /// </summary>
        private bool ForgetLastMarker()
        {
            if (isMovingMarker || editedMarker != null)
            {
                isMovingMarker = false;
                SelectMarker(null);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cycles in list order, starting at the first marker when nothing is selected and wrapping
        /// from the last back to the first; First throws on an empty list. The repaint comes from
        /// the SelectedTime handler.
        /// </summary>
        public void SelectNextMarker()
        {
            TimeMarker x;

            if (editedMarker == null)
            {
                x = markers.First();
            }
            else
            {
                int t = (markers.IndexOf(editedMarker) + 1) % markers.Count;

                x = markers[t];
            }

            SelectMarker(x);
        }

        /// <summary>
        /// Mirror of SelectNextMarker: starts at the last marker and wraps index 0 to Count−1.
        /// </summary>
        public void SelectPreviousMarker()
        {
            TimeMarker x;

            if (editedMarker == null)
            {
                x = markers.Last();
            }
            else
            {
                int o = markers.IndexOf(editedMarker);

                int t = (o == 0 ? markers.Count : o) - 1;

                x = markers[t];
            }

            SelectMarker(x);
        }

        /// <summary>
        /// Re-selecting the current marker does nothing. Assigning editedMarker before SelectedTime
        /// lets the SelectedTime handler act on the new marker.
        /// </summary>
        private void SelectMarker(TimeMarker marker)
        {
            if (editedMarker != marker)
            {
                editedMarker = marker;
                SelectedColor = editedMarker?.Color ?? Color.Default;
                SelectedTime = editedMarker?.Time;
            }
        }

        #region Logging

        /// <summary>
        /// Produces a line such as "TOUCH: IsDown IsPressed @ x=10 y=20", listing each flag that is
        /// set.
        /// </summary>
        private void Log(PointerEventArgs e)
        {
            var sb = new StringBuilder("TOUCH: ");

            if (e.IsDown)
                sb.Append("IsDown ");

            if (e.IsPressed)
                sb.Append("IsPressed ");

            if (e.IsMoved)
                sb.Append("IsMoved ");

            if (e.IsUp)
                sb.Append("IsUp ");

            sb.Append($"@ x={e.X} y={e.Y}");

            Log(sb.ToString());
        }

        private void Log(TimeMarker e)
        {
            Log($"{e.Time} {e.Code} {e.Angle}");
        }

        private void Log(TimeArc e)
        {
            Log($"{e.Start.Time}({e.Start.Code})~{e.End.Time}");
        }

        /// <summary>
        /// The null-conditional call makes logging a no-op when nobody subscribes.
        /// </summary>
        private void Log(string message)
        {
            EventLogged?.Invoke(this, message);
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Clears the whole canvas each frame and redraws everything from the marker list.
        /// </summary>
        public override void Draw(SKSurface surface, SKImageInfo info)
        {
            var canvas = surface.Canvas;

            canvas.Clear();

            DrawSegments(canvas);
        }

        /// <summary>
        /// Draw order matters: background disc, coloured arcs, hour dial, then marker handles and
        /// their labels on top. All paints are created anew on each call.
        /// </summary>
        private void DrawSegments(SKCanvas canvas)
        {
            var redPaint = new SKPaint()
            {
                Color = new SKColor(238, 49, 47),
                IsStroke = true,
                StrokeWidth = vsScaled.BandWidth,
                IsAntialias = true
            };

            var greenPaint = new SKPaint()
            {
                Color = new SKColor(69, 172, 72),
                IsStroke = true,
                StrokeWidth = vsScaled.BandWidth,
                IsAntialias = true
            };

            var paint = new SKPaint()
            {
                Color = new SKColor(170, 238, 255)
            };

            var darkBluePaint = new SKPaint()
            {
                Color = new SKColor(0, 68, 85)
            };

            // Vertical gradient across the oval with stops at 45% and 55%: the upper half is
            // light, the lower half dark, with a narrow blend across the middle.
            var bgPaint = new SKPaint()
            {
                Shader = SKShader.CreateLinearGradient(new SKPoint(vsScaled.Oval.MidX, vsScaled.Oval.Top),
                        new SKPoint(vsScaled.Oval.MidX, vsScaled.Oval.Bottom),
                        new SKColor[] { paint.Color, darkBluePaint.Color },
                        new float[] { 0.45f, 0.55f }, SKShaderTileMode.Clamp)
            };

            // Disc of radius MidRadius; the arc strokes below share that radius and are BandWidth
            // wide, so they span InnerRadius to OuterRadius.
            canvas.DrawCircle(vsScaled.CenterX, vsScaled.CenterY, vsScaled.MidRadius, bgPaint);

            foreach (var s in TimeArcs)
            {
                TimeSpan a = s.Start.Time;
                var b = s.End.Time;

                float arcStart = TimeMarker.GetAngle(a);
                float arcStop = TimeMarker.GetAngle(b);
                // Sweep runs clockwise from start to stop: 22:00→06:00 is 60°→180°, sweep 120°;
                // 06:00→22:00 is 180°→60°, so 360−120 = 240°. Equal angles, as with a single
                // marker, give a sweep of 0.
                float sweep = Math.Abs(arcStart - arcStop);
                if (arcStart > arcStop)
                {
                    //clockwise goes ccw then cw
                    sweep = 360 - sweep;
                }

                var path = new SKPath();
                path.ArcTo(vsScaled.Oval, arcStart, sweep, false);

                // Codes above 1 paint red and others green, while TimeMarker.Color tests for code
                // 3 only.
                var p = s.Code > 1 ? redPaint : greenPaint;

                canvas.DrawPath(path, p);
            }

            // Labels 1 to 24; 24 hours maps to the same 90° as 00:00, so "24" sits at the bottom.
            DrawZifferBlatt(canvas, Enumerable.Range(1, 24).ToDictionary(x => x.ToString(), x => new TimeMarker(TimeSpan.FromHours(x), 0)));

            foreach (var m in markers)
            {
                float a = m.Angle;
                float rad = m.Rad;

                double cos = Math.Cos(rad);
                double sin = Math.Sin(rad);
                float innerCenterX = vsScaled.CenterX;
                float innerCenterY = vsScaled.CenterY;
                float innerRadius = vsScaled.InnerRadius;
                double xInner = innerCenterX + cos * (innerRadius);
                double yInner = innerCenterY + sin * (innerRadius);
                var farPoint = new SKPoint((float)xInner, (float)yInner);

                // Handle centres sit HandleOffset plus one handle radius beyond the band, the same
                // radius as the dial numbers, which are drawn earlier and end up under the
                // handles.
                float outerRadius = vsScaled.OuterRadius + vsScaled.HandleOffset + vsScaled.HandleRadius;
                double xOuter = innerCenterX + cos * outerRadius;
                double yOuter = innerCenterY + sin * outerRadius;
                var handlePoint = new SKPoint((float)xOuter, (float)yOuter);

                var color = m.Code > 1 ? redPaint.Color : greenPaint.Color;

                // Stored divided by Density so HitTest can compare it with raw pointer positions;
                // markers not yet drawn keep (0,0).
                m.Coordinates = new SKPoint(handlePoint.X / vsScaled.Density, handlePoint.Y / vsScaled.Density);

                DrawStrokedCirlceHandle(canvas,
                    farPoint,
                    handlePoint,
                    vsScaled.HandleDiameter,
                    color,
                    m == editedMarker,
                    false);

                DrawValueText(canvas, handlePoint, m.Time.ToString(timeFormat), null, m == editedMarker);
            }
        }

        /// <summary>
        /// For each hour, places the label at handle radius and a dot on the band's outer edge; the
        /// dot radius uses the unscaled StrokeWidth times 3.
        /// </summary>
        private void DrawZifferBlatt(SKCanvas canvas, Dictionary<string, TimeMarker> markers)
        {
            foreach (var m in markers)
            {
                var mark = m.Value;

                float a = mark.Angle;
                float rad = mark.Rad;

                double cos = Math.Cos(rad);
                double sin = Math.Sin(rad);
                float centerX = vsScaled.CenterX;
                float centerY = vsScaled.CenterY;
                int d = 1;
                float handleDistance = vsScaled.OuterRadius + vsScaled.HandleOffset + (vsScaled.HandleRadius * d);
                double xOuter = centerX + cos * handleDistance;
                double yOuter = centerY + sin * handleDistance;
                var handlePoint = new SKPoint((float)xOuter, (float)yOuter);

                DrawValueText(canvas, handlePoint, m.Key, vsScaled.TextSize * d);

                float outerRadius = vsScaled.OuterRadius;
                double xDot = centerX + cos * outerRadius;
                double yDot = centerY + sin * outerRadius;
                var dotPoint = new SKPoint((float)xDot, (float)yDot);

                canvas.DrawCircle(dotPoint, (StrokeWidth * 3), new SKPaint { Color = StrokeColor, IsAntialias = true });
            }
        }

        /// <summary>
        /// Builds a teardrop: a 270° arc from 135° to 45° around the handle centre, then two lines
        /// of r/√2 that meet √2·r below the centre and return to the arc start. With r = 24 the
        /// offset is about 17 and the tip about 34 below the centre. Rotation turns the shape about
        /// the handle centre.
        /// </summary>
        private void DrawPointedHandle(
            SKCanvas canvas,
            SKPoint farPoint,
            SKPoint handlePoint,
            float width,
            SKColor fillColor,
            bool isPressed,
            float rotation)
        {
            var strokeColor = isPressed ? fillColor : StrokeColor;
            var rad = (width - vsScaled.StrokeWidth) / 2;

            canvas.DrawLine(farPoint, handlePoint, new SKPaint { Color = strokeColor, IsStroke = true, StrokeWidth = vsScaled.StrokeWidth, IsAntialias = true });

            var fillPaint = new SKPaint { Color = fillColor, IsAntialias = false };
            var strokePaint = new SKPaint { Color = strokeColor, IsStroke = true, StrokeWidth = vsScaled.StrokeWidth, IsAntialias = true };

            var p = new SKPath();
            p.AddArc(SKRect.Create(new SKPoint(handlePoint.X - vsScaled.HandleRadius, handlePoint.Y - vsScaled.HandleRadius),
                new SKSize(vsScaled.HandleDiameter, vsScaled.HandleDiameter)),
                135, 270);

            var offset = (float)Math.Sqrt(2 * (vsScaled.HandleRadius * vsScaled.HandleRadius)) / 2;
            p.RLineTo(-offset, offset);
            p.RLineTo(-offset, -offset);

            if (rotation != 0)
            {
                p.Transform(SKMatrix.MakeRotation(rotation, handlePoint.X, handlePoint.Y));
            }

            canvas.DrawPath(p, fillPaint);
            canvas.DrawPath(p, strokePaint);
        }

        /// <summary>
        /// The line from the inner point is drawn first so the circle covers its end. When pressed,
        /// the line takes the fill colour and the fill grows by half of HandleOffset beyond the
        /// outline, which keeps StrokeColor; out-of-range fills drop to alpha 128.
        /// </summary>
        private void DrawStrokedCirlceHandle(
            SKCanvas canvas,
            SKPoint farPoint,
            SKPoint handlePoint,
            float width,
            SKColor fillColor,
            bool isPressed,
            bool isOutOfRange)
        {
            var strokeColor = isPressed ? fillColor : StrokeColor;

            fillColor = isOutOfRange ? fillColor.WithAlpha(128) : fillColor;

            // Width minus one stroke, halved, puts the outline's outer edge exactly on the given
            // diameter.
            var rad = (width - vsScaled.StrokeWidth) / 2;

            canvas.DrawLine(farPoint, handlePoint, new SKPaint { Color = strokeColor, IsStroke = true, StrokeWidth = vsScaled.StrokeWidth, IsAntialias = true });

            canvas.DrawCircle(handlePoint.X, handlePoint.Y, rad + (isPressed ? vsScaled.HandleOffset / 2 : 0), new SKPaint { Color = fillColor, IsAntialias = false });
            canvas.DrawCircle(handlePoint.X, handlePoint.Y, rad, new SKPaint { Color = StrokeColor, IsStroke = true, StrokeWidth = vsScaled.StrokeWidth, IsAntialias = true });
        }

        /// <summary>
        /// Centres the text on the point from its measured bounds, lowering the baseline by half
        /// the text height, then shifts it by Density on both axes.
        /// </summary>
        private void DrawValueText(SKCanvas canvas, SKPoint point, string text, float? textSize = null, bool bold = false)
        {
            var paint = new SKPaint
            {
                Color = FontColor,
                TextSize = textSize ?? vsScaled.TextSize,
                Typeface = bold ? TypefaceBold : Typeface,
                IsAntialias = true
            };

            var size = new SKRect();
            paint.MeasureText(text, ref size);

            canvas.DrawText(text, (float)(point.X - (size.Width / 2) - (float)Density), (float)(point.Y + (size.Height / 2) - (float)Density), paint);
        }
        #endregion

        /// <summary>
        /// Create stores the base sizes and calls Scale, which multiplies them by the density and
        /// derives every radius, zone and the drawing oval from them.
        /// </summary>
        private struct ViewState
        {
            public float Density { get; private set; }
            public float Width { get; private set; }
            public float Height { get; private set; }

            public float Lesser { get; private set; }

            public float HandleDiameter { get; private set; }
            public float HandleRadius { get; private set; }
            public float HandleQuarter { get; private set; }
            public float HandleOffset { get; private set; }

            public float StrokeWidth { get; private set; }
            public float BandWidth { get; private set; }

            public float TextSize { get; private set; }

            public float CenterX { get; private set; }
            public float CenterY { get; private set; }

            public float OuterDiameter { get; private set; }
            public float OuterRadius { get; private set; }

            public float MidDiameter { get; private set; }
            public float MidRadius { get; private set; }

            public float InnerDiameter { get; private set; }
            public float InnerRadius { get; private set; }

            public float OuterHandleAreaRadius { get; private set; }
            public float HandleHotAreaExtension { get; private set; }
            public float HandleHotAreaDistance { get; private set; }
            public float InnerBandAreaRadius { get; private set; }

            public float Left { get; private set; }
            public float Top { get; private set; }
            public float Right { get; private set; }
            public float Bottom { get; private set; }

            public SKRect Oval { get; private set; }

            public static ViewState Create(float density, float width, float height, float handleWidth, float handleOffset, float strokeWidth, float bandWidth)
            {
                var s = new ViewState
                {
                    Width = width,
                    Height = height,
                    HandleDiameter = handleWidth,
                    HandleOffset = handleOffset,
                    StrokeWidth = strokeWidth,
                    BandWidth = bandWidth
                };

                s.Scale(density);

                return s;
            }

            /// <summary>
            /// Not idempotent: base sizes are multiplied in place, so scaling twice by 2 multiplies
            /// them by 4.
            /// </summary>
            public void Scale(float density)
            {
                Density = density;

                Width *= Density;
                Height *= Density;
                HandleDiameter *= Density;
                HandleRadius = HandleDiameter / 2;
                HandleQuarter = HandleDiameter / 4;
                HandleOffset *= Density;
                StrokeWidth *= Density;
                BandWidth *= Density;
                TextSize = HandleDiameter * 0.33f;

                // Example at density 1 with defaults on a 400×600 view: Lesser 376, OuterDiameter
                // 376−96−24 = 256, radii outer 128, mid 116, inner 104, text size 15.84.
                Lesser = Math.Min(Width, Height) - 2 * HandleOffset;

                CenterX = Width / 2;
                CenterY = Height / 2;

                OuterDiameter = Lesser - 2 * HandleDiameter - 2 * HandleOffset;
                OuterRadius = OuterDiameter / 2;

                MidDiameter = OuterDiameter - BandWidth;
                MidRadius = MidDiameter / 2;

                InnerDiameter = OuterDiameter - BandWidth * 2;
                InnerRadius = InnerDiameter / 2;

                // The grab radius extends a handle by HandleOffset, capped at half a handle
                // diameter; with defaults that is 24+12 = 36 and a handle ring reaching
                // 128+12+48+12 = 200.
                HandleHotAreaExtension = Math.Min(HandleOffset, HandleDiameter * 0.5f);
                HandleHotAreaDistance = HandleRadius + HandleHotAreaExtension;
                OuterHandleAreaRadius = OuterRadius + HandleOffset + HandleDiameter + HandleHotAreaExtension;
                // Gives the band's hit zone half a band width of extra reach inward, 104−12 = 92
                // with defaults.
                InnerBandAreaRadius = InnerRadius - (BandWidth / 2);

                Left = CenterX - MidRadius;
                Top = CenterY - MidRadius;
                Right = CenterX + MidRadius;
                Bottom = CenterY + MidRadius;

                // Square of side 2·MidRadius around the centre, used for the arc paths and the
                // gradient's extent.
                Oval = new SKRect(Left, Top, Right, Bottom);
            }
        }

        /// <summary>
        /// Carries the rounded time plus either the grabbed or dragged marker, or the tapped arc.
        /// </summary>
        private class HitResult
        {
            public TimeSpan Time { get; set; }
            public TimeMarker Marker { get; set; }
            public TimeArc Arc { get; set; }
        }

        private class TimeMarker
        {
            /// <summary>
            /// Puts 00:00 at 90° and adds 15° per hour; with y pointing down, midnight is at the
            /// bottom, 06:00 at 180° left, noon at 270° top and 18:00 at 0° right.
            /// </summary>
            public static float GetAngle(TimeSpan time)
            {
                float degreesHours = (float)time.TotalHours;
                degreesHours += 6;
                if (degreesHours >= 24)
                    degreesHours -= 24;
                float degreesAngle = (degreesHours / 24) * 360;
                return degreesAngle;
            }

            /// <summary>
            /// Inverse of GetAngle with rounding to the given minutes: 270° gives 12.0 and 12:00; x
            /// = 12.59 leaves 0.59/(10/60) = 3.54, rounded to 4, so 12:40; a remainder of 0.99
            /// rounds to 60 minutes, which the TimeSpan constructor carries into 13:00. The result
            /// then goes through Correct.
            /// </summary>
            public static TimeSpan GetTime(float angle, int? minuteRounding = 10)
            {
                float x = (angle / 360) * 24;
                x -= 6;
                if (x < 0) x += 24;

                TimeSpan result;

                if (minuteRounding != null)
                {
                    var hours = Math.Floor(x);
                    var remainder = x - hours;

                    float min = (float)(minuteRounding / 60.0);

                    //round minutes
                    var minutes = Math.Round(remainder / min, 0, MidpointRounding.AwayFromZero) * minuteRounding.Value;

                    result = new TimeSpan((int)hours, (int)minutes, 0);
                }
                else
                {
                    result = TimeSpan.FromHours(x);
                }

                result = result.Correct();

                return result;
            }

            /// <summary>
            /// Midpoint going forward from a to b, across midnight if needed: a = 22:00 and b =
            /// 02:00 give a 4-hour distance and 22:00 + 2 h, passed through Correct.
            /// </summary>
            public static TimeSpan GetMiddle(TimeSpan a, TimeSpan b)
            {
                TimeSpan dist;

                if (a > b)
                {
                    dist = TimeSpan.FromHours(24 - (a - b).TotalHours);
                }
                else
                {
                    dist = b - a;
                }

                return (a + TimeSpan.FromMilliseconds(dist.TotalMilliseconds / 2)).Correct();
            }

            /// <summary>
            /// Mutable, and arcs refer to markers by reference, so changing it moves the ends of
            /// both adjoining arcs at once; their durations still need RefreshDuration.
            /// </summary>
            public TimeSpan Time { get; set; }
            public int Code { get; set; }
            /// <summary>
            /// Code 3 maps to red and every other code to green; this value feeds SelectedColor.
            /// </summary>
            public Color Color
            {
                get
                {
                    if (Code == 3)
                    {
                        return Color.FromRgb(238, 49, 47);
                    }
                    else
                    {
                        return Color.FromRgb(69, 172, 72);
                    }
                }
            }
            public float Angle
            {
                get
                {
                    return GetAngle(Time);
                }
            }
            public float Rad
            {
                get
                {
                    return ToRadians(Angle);
                }
            }

            /// <summary>
            /// Handle centre from the last draw, in pointer units.
            /// </summary>
            public SKPoint Coordinates { get; set; }

            public double GetDistance(float x, float y)
            {
                float dx = x - Coordinates.X;
                float dy = y - Coordinates.Y;

                return Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
            }

            public TimeMarker(TimeSpan time, int code)
            {
                Time = time;
                Code = code;
            }

            public override string ToString()
            {
                return $"{Time} <{Code}>";
            }
        }

        /// <summary>
        /// Connects two markers going clockwise; Duration is cached and recomputed by TryMoveMarker
        /// after a move.
        /// </summary>
        private class TimeArc
        {
            public TimeSpan Duration { get; set; }

            public TimeMarker Start { get; set; }
            public TimeMarker End { get; set; }

            /// <summary>
            /// The start's code colours the whole span up to the next marker.
            /// </summary>
            public int Code { get { return Start.Code; } }

            public TimeArc(TimeMarker start, TimeMarker end, TimeSpan? duration = null)
            {
                Start = start;
                End = end;
                RefreshDuration(duration);
            }

            public bool Contains(TimeSpan time)
            {
                return Contains(Start.Time, End.Time, time);
            }

            /// <summary>
            /// For start &lt; end the range is [start, end), or [start, end] with the border flag.
            /// Otherwise it wraps midnight: 22:00→06:00 contains 23:00 and 03:00 but not 12:00.
            /// When start equals end, every time matches.
            /// </summary>
            public static bool Contains(TimeSpan start, TimeSpan end, TimeSpan time, bool includeEndBorder = false)
            {
                bool s = start <= time;
                bool e = includeEndBorder ? time <= end : time < end;

                if (start < end)
                {
                    return (s & e);
                }

                return s || e;
            }

            public override string ToString()
            {
                return $"{Start.Time}~{End.Time} [{Duration}] <{Code}>";
            }

            /// <summary>
            /// An explicit duration wins; otherwise it is measured from start to end with
            /// GetCircularDurationUntil.
            /// </summary>
            public void RefreshDuration(TimeSpan? duration = null)
            {
                Duration = duration ?? Start.Time.GetCircularDurationUntil(End.Time);
            }
        }
    }
}
