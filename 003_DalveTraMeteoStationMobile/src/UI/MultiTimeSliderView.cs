/*
 * Draws a 24-hour circular dial with SkiaSharp, where a ring of time markers splits the day into
 * coloured arcs and each arc takes the code of the marker it starts from. Touches arrive in
 * OnTouch, are divided by Density and passed to OnPointer, which asks HitTest to sort the point by
 * radius into the band or the handle ring and turn its angle into a time. Pressing near a handle
 * selects it and starts a drag, moving calls TryMoveMarker, tapping the band inserts a marker pair
 * through TryInsertInterval, and releasing merges coincident markers through DeleteZeroLengthArcs.
 * The markers list, the TimeArcs built from it, editedMarker and isMovingMarker are shared state,
 * and UpdateTimeArcs must run after any change to the list before arcs are hit-tested or drawn.
 * SelectedTime carries the selected marker's time out to bindings, and an external change to it
 * moves that marker or is written back.
 */
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Extensions;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using System.Text;
using System.Collections.Generic;
using System;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Devices;
using PointerEventArgs = DalveTra.MeteoStation.Mobile.Events.PointerEventArgs;


namespace DalveTra.MeteoStation.Mobile.UI
{
    class MultiTimeSliderView : SkiaView
    {
        /// <summary>
        /// The colon is escaped because literal characters in a TimeSpan custom format must be,
        /// giving labels such as 06:30.
        /// </summary>
        private const string timeFormat = "hh\\:mm";
        private const string hourFormat = "hh";

        /// <summary>
        /// Holds the time of the selected marker, or null when none is selected; every change runs
        /// OnSelectedTimePropertyChanged.
        /// </summary>
        public static BindableProperty SelectedTimeProperty = BindableProperty.Create(
            nameof(SelectedTime),
            typeof(TimeSpan?),
            typeof(MultiSliderView),
            null,
            BindingMode.OneWay,
            propertyChanged: OnSelectedTimePropertyChanged);

        /// <summary>
        /// Mirrors the Color of the selected marker; SelectMarker writes it, and it is null when
        /// nothing is selected.
        /// </summary>
        public static BindableProperty SelectedColorProperty = BindableProperty.Create(
            nameof(SelectedColor),
            typeof(Color),
            typeof(MultiSliderView),
            null,
            BindingMode.OneWay);

        /// <summary>
        /// Gates the haptic feedback that TryMoveMarker gives during user drags.
        /// </summary>
        public static BindableProperty EnableHapticsProperty = BindableProperty.Create(
            nameof(EnableHaptics),
            typeof(bool),
            typeof(MultiTimeSliderView),
            null,
            BindingMode.OneWay);

        /// <summary>
        /// One hour, used four ways: three of it is the shortest arc that accepts an insert, one is
        /// the length of an inserted interval and the clearance kept from arc ends, and one is the
        /// time window within which a press can grab a marker.
        /// </summary>
        private static readonly TimeSpan insertDistance = TimeSpan.FromMinutes(60);

        /// <summary>
        /// Markers in clockwise order; the list order alone defines the arcs, each running from one
        /// entry to the next and from the last back to the first.
        /// </summary>
        private List<TimeMarker> markers;
        private double width;
        private double height;
        /// <summary>
        /// Geometry at density 1, matching pointer coordinates that OnTouch has already divided by
        /// Density; used for hit testing.
        /// </summary>
        private ViewState vsOriginal;
        /// <summary>
        /// The same geometry multiplied by Density, in canvas pixels; used for all drawing.
        /// </summary>
        private ViewState vsScaled;
        /// <summary>
        /// The selected marker or null; isMovingMarker is true from a press that grabbed a handle
        /// until the release that ends the drag.
        /// </summary>
        private TimeMarker editedMarker;
        private bool isMovingMarker;

        public TimeSpan? SelectedTime
        {
            get => (TimeSpan?)GetValue(SelectedTimeProperty);
            set => SetValue(SelectedTimeProperty, value);
        }
        public Color SelectedColor
        {
            get => (Color)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }
        /// <summary>
        /// Acts only when the new value is a TimeSpan and a marker is selected, so the null written
        /// on deselection is ignored. The move passes false, so no haptics fire. Writing the old
        /// value back re-enters this handler with that value.
        /// </summary>
        private static void OnSelectedTimePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is TimeSpan newTimeSpan && bindable is MultiTimeSliderView mtsv)
            {
                if (mtsv.editedMarker != null)
                {
                    if (mtsv.TryMoveMarker(mtsv.editedMarker, newTimeSpan, false))
                    {
                        // Merging is held back during a drag so the dragged marker survives while
                        // it passes a neighbour's time; when the time comes from elsewhere,
                        // coincident markers are merged at once.
                        if (!mtsv.isMovingMarker)
                        {
                            mtsv.DeleteZeroLengthArcs();
                        }
                        mtsv.Refresh();
                    }
                    else
                    {
                        mtsv.SelectedTime = (TimeSpan?)oldValue; // revert setting SelectedTime via ViewModel
                    }
                }
            }
        }

        public bool EnableHaptics
        {
            get => (bool)GetValue(EnableHapticsProperty);
            set => SetValue(EnableHapticsProperty, value);
        }

        /// <summary>
        /// Builds a throwaway density-1 ViewState, so a caller can size inner content from any
        /// proposed size. Example with defaults, 300 by 400: Lesser 276, outer diameter 156, inner
        /// diameter 156 - 48 = 108.
        /// </summary>
        public double GetInnerDiameter(double width, double height)
        {
            return ViewState.Create(1, (float)width, (float)height, HandleWidth, HandleOffset, StrokeWidth, BandWidth).InnerDiameter;
        }


        public event EventHandler<string>? EventLogged;


        /// <summary>
        /// One arc per marker, rebuilt by UpdateTimeArcs; the arcs hold references to the same
        /// TimeMarker objects, so moving a marker only needs RefreshDuration on the arcs that touch
        /// it.
        /// </summary>
        private IEnumerable<TimeArc> TimeArcs { get; set; }

        /// <summary>
        /// Ratio between pointer units and canvas pixels; it is read only in OnSizeAllocated,
        /// OnTouch and text placement, so a later change reaches the scaled geometry only on the
        /// next size change.
        /// </summary>
        public float Density { get; set; } = 1;

        public SKColor FontColor { get; set; } = SKColors.White;
        public SKColor StrokeColor { get; set; } = SKColors.White;
        public SKColor CriticalColor { get; set; } = SKColors.Red;
        public SKColor WarningColor { get; set; } = SKColors.Yellow;
        public SKColor RegularColor { get; set; } = SKColors.Green;
        public SKTypeface Typeface { get; set; } = GetDefaultTypeface(false);
        public SKTypeface TypefaceBold { get; set; } = GetBoldTypeface();

        /// <summary>
        /// Base sizes in device-independent units; they are copied into the ViewState when the size
        /// changes, so changes after that apply at the next size change.
        /// </summary>
        public float BandWidth { get; set; } = 24;
        public float HandleOffset { get; set; } = 12;
        public float HandleWidth { get; set; } = 48;
        public float StrokeWidth { get; set; } = 1;

        /// <summary>
        /// Starts with 06:00 code 3 and 22:00 code 1, giving a red 06:00 to 22:00 arc and a green
        /// 22:00 to 06:00 arc.
        /// </summary>
        public MultiTimeSliderView()
        {
            EnableTouchEvents = true;
            markers = new List<TimeMarker>()
            {
                new TimeMarker(TimeSpan.FromHours(6), 3),
                new TimeMarker(TimeSpan.FromHours(22), 1),
            };
            UpdateTimeArcs();

        }
        /// <summary>
        /// Deferred projection over the current list, so the pairs reflect marker times at the
        /// moment of enumeration, in list order.
        /// </summary>
        public IEnumerable<KeyValuePair<TimeSpan, int>> GetMarkers()
        {
            return markers.Select(x => new KeyValuePair<TimeSpan, int>(x.Time, x.Code));
        }
        /// <summary>
        /// Entries are kept in the given order without sorting, so callers must pass them
        /// clockwise; the selection is cleared, and no redraw is requested here.
        /// </summary>
        public void SetMarkers(IEnumerable<KeyValuePair<TimeSpan, int>> markers)
        {
            this.markers = markers.Select(x => new TimeMarker(x.Key, x.Value)).ToList();
            UpdateTimeArcs();
            ForgetLastMarker();
        }





        static float ToRadians(float degrees)
        {
            return (degrees * (float)Math.PI) / 180f;
        }
        static float ToDegrees(float radians)
        {
            return (radians * 180f) / (float)Math.PI;
        }
        /// <summary>
        /// Picks one to three intervals (Next's upper bound is exclusive) and draws twice that many
        /// distinct whole hours from 0 to 22, sorts them and alternates codes 1 and 3. Example:
        /// hours 4, 9, 15, 20 give 04:00 code 1, 09:00 code 3, 15:00 code 1, 20:00 code 3.
        /// </summary>
        public void Randomize()
        {
            var intervals = new List<int>();
            var rnd = new Random();

            var intervalCount = rnd.Next(1, 4);

            for (var i = 0; i < intervalCount * 2; i++)
            {
                int hour;
                // Redraws until an unused hour comes up; at most six of the 23 hours are ever
                // needed, so a free one always remains.
                do
                {
                    hour = rnd.Next(0, 23);
                }
                while (intervals.Contains(hour));

                intervals.Add(hour);
            }

            markers = intervals.OrderBy(x => x).Select((x, i) => new TimeMarker(TimeSpan.FromHours(x), i % 2 == 0 ? 1 : 3)).ToList();
            UpdateTimeArcs();
            ForgetLastMarker();
            Refresh();
        }

        /// <summary>
        /// ToArray matters: a lazy sequence would build new arcs on each enumeration, and durations
        /// set by RefreshDuration would be lost. A single marker gives one arc from itself to
        /// itself, and an empty list gives no arcs.
        /// </summary>
        private void UpdateTimeArcs()
        {
            TimeArcs = markers.Select((x, i) => new TimeArc(x, i == markers.Count - 1 ? markers[0] : markers[i + 1])).ToArray();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Geometry is rebuilt only on a real size change, since Scale compounds if applied
            // twice.
            if (this.width != width || this.height != height)
            {
                this.width = width;
                this.height = height;
                vsOriginal = ViewState.Create(1, (float)Width, (float)Height, HandleWidth, HandleOffset, StrokeWidth, BandWidth);
                // ViewState is a struct, so this assignment copies it and the Scale call below
                // changes only vsScaled.
                vsScaled = vsOriginal;
                vsScaled.Scale(Density);
                ApplyBindings();
            }

        }



        /// <summary>
        /// Splits an arc of at least three hours by inserting two markers after its start: one at
        /// atTime with the end marker's code, one an hour later with the start marker's code.
        /// Example: arc 06:00 to 22:00 code 3 ending at a code 1 marker, tapped at 12:00, becomes
        /// 06:00-12:00 code 3, 12:00-13:00 code 1, 13:00-22:00 code 3.
        /// </summary>
        private bool TryInsertInterval(TimeArc arc, TimeSpan atTime, out IEnumerable<TimeMarker> newMarkers)
        {
            if (arc.Duration.TotalMinutes >= insertDistance.TotalMinutes * 3)
            {
                var i = markers.IndexOf(arc.Start);
                if (i >= 0)
                {
                    // Keeps an hour of clearance at both ends. On arc 06:00 to 22:00, a tap at
                    // 06:30 inserts 07:00 and 08:00, and a tap at 21:00 (one hour before the end,
                    // under two) inserts 20:00 and 21:00.
                    if (arc.Start.Time.GetCircularDurationUntil(atTime) < insertDistance)
                    {
                        atTime = arc.Start.Time.AddCircular(insertDistance);
                    }
                    else if (atTime.GetCircularDurationUntil(arc.End.Time) < insertDistance + insertDistance)
                    {
                        atTime = arc.End.Time.AddCircular(-insertDistance).AddCircular(-insertDistance);
                    }

                    newMarkers = new[]
                    {
                        new TimeMarker(atTime, arc.End.Code),
                        new TimeMarker(atTime.AddCircular(insertDistance), arc.Start.Code)
                    };
                    // Inserting directly after the start marker keeps the list clockwise without
                    // sorting.
                    markers.InsertRange(i + 1, newMarkers);

                    UpdateTimeArcs();
                    return true;
                }
            }

            newMarkers = Enumerable.Empty<TimeMarker>();
            return false;
        }
        /// <summary>
        /// Keeps the marker between its previous and next neighbours, both bounds inclusive, so
        /// list order stays valid; landing on a neighbour's time is allowed and leaves a
        /// zero-length arc for DeleteZeroLengthArcs to merge.
        /// </summary>
        private bool TryMoveMarker(TimeMarker marker, TimeSpan toTime, bool isManualEvent)
        {
            var iMarker = markers.IndexOf(marker);
            var iNext = (iMarker + 1) % markers.Count;
            var iPrev = (iMarker == 0 ? markers.Count : iMarker) - 1;

            var nextMarker = markers[iNext];
            var prevMarker = markers[iPrev];

            // With two markers the previous and next markers are the same, and the wrap-around
            // Contains below accepts every time, so this is the only check that stops the marker
            // landing on its partner.
            if (nextMarker == prevMarker && toTime == nextMarker.Time)
            {
                return false;
            }

            var arcContainsToTime = TimeArc.Contains(prevMarker.Time, nextMarker.Time, toTime, true);
            if (!arcContainsToTime)
            {
                return false;
            }

            // Fires only for user drags that change the time: a long-press pulse when the target
            // equals another marker's time, meaning a merge will follow on release, and a click
            // otherwise. Times arrive rounded to ten minutes, so a click marks each step.
            if (EnableHaptics && isManualEvent && marker.Time != toTime)
            {
                if (markers.Where(m => m != marker).Any(x => x.Time == toTime))
                {
                    HapticFeedback.Default.Perform(HapticFeedbackType.LongPress);
                }
                else
                {
                    HapticFeedback.Default.Perform(HapticFeedbackType.Click);
                }
            }

            marker.Time = toTime;

            foreach (var arc in TimeArcs.Where(x => x.Start == marker || x.End == marker))
            {
                arc.RefreshDuration();
            }

            return true;
        }

        protected override void OnTouch(SKTouchEventArgs e)
        {
            // Hover events without contact are dropped, and coordinates are divided by Density to
            // match vsOriginal.
            if (e.InContact || e.ActionType == SKTouchAction.Released)
            {
                OnPointer(new PointerEventArgs(
                    e.Location.X / Density,
                    e.Location.Y / Density,
                    e.ActionType == SKTouchAction.Pressed,
                    true,
                    e.ActionType == SKTouchAction.Released)
                    { IsMoved = e.ActionType == SKTouchAction.Moved });
            }

            // Marking every event handled keeps SkiaSharp delivering the rest of the gesture to
            // this view.
            e.Handled = true;
        }
        public override void OnPointer(PointerEventArgs e)
        {
            // Four outcomes: a marker hit ends or continues a drag, an arc hit inserts an
            // interval, other moves and releases may merge markers, and anything else clears the
            // selection.
            var hr = HitTest(e);
            if (hr?.Marker != null)
            {
                if (e.IsUp)
                {
                    // HitTest has already cleared isMovingMarker on release, so this check passes
                    // and coincident markers are merged.
                    if (!isMovingMarker)
                    {
                        DeleteZeroLengthArcs();
                    }
                    Refresh();
                }
                else if (e.IsMoved)
                {
                    if (TryMoveMarker(hr.Marker, hr.Time, true))
                    {
                        // The new SelectedTime re-enters OnSelectedTimePropertyChanged, which
                        // moves the marker to the time it already has and refreshes; that is what
                        // redraws during a drag.
                        SelectedTime = hr.Time;
                    }
                }
            }
            else if (hr?.Arc != null)
            {
                var hasForgottenLastMarker = ForgetLastMarker();
                var hasInsertedInterval = TryInsertInterval(hr.Arc, hr.Time, out var newMarkers);
                if (hasForgottenLastMarker || hasInsertedInterval)
                {
                    if (hasInsertedInterval && newMarkers.Any())
                    {
                        // SelectMarker sets SelectedTime, whose change handler moves the new
                        // marker to its own time and refreshes, so no explicit Refresh is needed
                        // here.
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
                // A release outside the handle ring during a drag arrives here, because HitTest
                // returns null for it.
                if (e.IsUp)
                {
                    if (isMovingMarker)
                    {
                        if (DeleteZeroLengthArcs())
                        {
                            Refresh();
                        }
                    }
                }
            }
            else
            {
                var hasForgottenLastMarker = ForgetLastMarker();
                if (hasForgottenLastMarker)
                {
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Finds the first time shared by more than one marker and removes every marker at that
        /// time, so both ends of a zero-length arc go. Example: 06:00 code 3, 12:00 code 1, 13:00
        /// code 3, 22:00 code 1 with 13:00 dragged onto 12:00 leaves 06:00 and 22:00. Only one
        /// group is handled per call, and true is returned only when markers were removed while one
        /// was selected.
        /// </summary>
        private bool DeleteZeroLengthArcs()
        {
            var match = markers.GroupBy(x => x.Time).FirstOrDefault(g => g.Count() > 1);
            if (match != null)
            {
                var toRemove = markers.Where(x => x.Time == match.Key).ToArray();
                markers.RemoveAll(x => x.Time == match.Key);
                UpdateTimeArcs();

                // The selection is captured before ForgetLastMarker clears it, so a same-code
                // successor can be picked and SelectMarker sees a change.
                var lastMarker = this.editedMarker;
                ForgetLastMarker();
                if (lastMarker != null)
                {
                    // When the selected marker was the later of the removed ones in list order,
                    // the search runs backwards and takes the nearest earlier same-code marker. In
                    // the example above 13:00 was last, so 06:00 code 3 is selected.
                    var specialCaseForCircularSearch = lastMarker == toRemove.Last();
                    var candidates = markers
                        .Where(x => x.Code == lastMarker.Code)
                        .Where(
                            x => specialCaseForCircularSearch
                            ? x.Time < lastMarker.Time
                            : lastMarker.Time < x.Time
                        );
                    
                    MultiTimeSliderView.TimeMarker successor;
                    if (candidates.Any())
                    {
                        successor = specialCaseForCircularSearch ? candidates.LastOrDefault() : candidates.FirstOrDefault();
                    }
                    else
                    {
                        // if no candidates found with similar code, take first opposite wall
                        successor = specialCaseForCircularSearch ? markers.Where(x => x.Code == lastMarker.Code).LastOrDefault() : markers.Where(x => x.Code == lastMarker.Code).FirstOrDefault();
                    }

                    if (successor != null)
                    {
                        SelectMarker(successor);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Works in polar coordinates around the density-1 centre. With defaults at 300 by 400, the
        /// band zone spans radius 42 to 78 and the handle ring 78 to 150.
        /// </summary>
        private HitResult HitTest(PointerEventArgs e)
        {
            var cx = e.X - vsOriginal.CenterX;
            var cy = e.Y - vsOriginal.CenterY;
            double h;
            if (cx == 0 || cy == 0)
            {
                h = Math.Max(Math.Abs(cx), Math.Abs(cy));
            }
            else
            {
                h = Math.Sqrt(Math.Pow(cx, 2) + Math.Pow(cy, 2));
            }

            // The angle is undefined at the centre, and the division below would be by zero.
            if (h == 0)
            {
                return null;
            }

            var isMiddle = vsOriginal.OuterRadius < h && h < vsOriginal.OuterHandleAreaRadius;
            if (isMovingMarker && !isMiddle)
            {
                return null;
            }

            var isInner = vsOriginal.InnerBandAreaRadius <= h && h <= vsOriginal.OuterRadius;
            if (!isInner && !isMiddle)
            {
                return null;
            }

            // Acos gives 0 to 180 degrees from the positive x axis, and points above the centre
            // (negative y on screen) mirror to 180 to 360, giving clockwise angles as Skia uses.
            // Below the centre maps to 00:00, above to 12:00, right to 18:00, left to 06:00.
            var v = ToDegrees((float)Math.Acos(cx / h));
            if (cy < 0)
            {
                v = 360 - v;
            }

            var time = TimeMarker.GetTime(v);

            // During a drag, moves and releases anywhere in the ring target the edited marker;
            // clearing isMovingMarker on release is what OnPointer relies on afterwards.
            if (isMovingMarker)
            {
                if (e.IsUp || e.IsMoved)
                {
                    var hitResult = new HitResult
                    {
                        Time = time,
                        Marker = editedMarker
                    };

                    if (e.IsUp)
                    {
                        isMovingMarker = false;
                    }
                    return hitResult;
                }
            }

            if (isInner)
            {
                // The band reacts only on release; the arc search uses start-inclusive,
                // end-exclusive bounds and may find none, which sends OnPointer to its third
                // branch.
                if (e.IsUp)
                {
                    var arc = TimeArcs.FirstOrDefault(x => x.Contains(time));
                    return new HitResult { Time = time, Arc = arc };
                }
            }
            else
            {
                if (isMiddle && e.IsDown)
                {
                    // This move targets the current selection, which may be null; OnPointer then
                    // treats it as hitting nothing.
                    if (e.IsMoved)
                    {
                        return new HitResult { Time = time, Marker = editedMarker };
                    }
                    else
                    {
                        // A marker is grabbable when its time is within an hour of the touch time
                        // in either direction and its last drawn handle centre is within
                        // HandleHotAreaDistance of the pointer; the nearest one wins. Positions
                        // come from the last draw, so before the first draw every handle sits at
                        // (0,0).
                        var toMove = markers
                            .Where(x => x.Time.GetCircularDurationUntil(time) < insertDistance || time.GetCircularDurationUntil(x.Time) < insertDistance)
                            .Where(x => x.GetDistance(e.X, e.Y) <= vsOriginal.HandleHotAreaDistance)
                            .OrderBy(x => x.GetDistance(e.X, e.Y))
                            .FirstOrDefault();
                        if (toMove != null)
                        {
                            isMovingMarker = true;
                            SelectMarker(toMove);
                            return new HitResult { Time = time, Marker = toMove };
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The return value tells callers whether anything changed and a redraw is needed.
        /// SelectMarker(null) writes null to SelectedTime, which the change handler ignores.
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
        /// Wraps from the last marker to the first; with no markers, First throws
        /// InvalidOperationException.
        /// </summary>
        public void SelectNextMarker()
        {
            TimeMarker marker;
            if (editedMarker == null)
            {
                marker = markers.First();
            }
            else
            {
                var i = markers.IndexOf(editedMarker);
                var iNext = (i + 1) % markers.Count;
                marker = markers[iNext];
            }
            SelectMarker(marker);
        }
        /// <summary>
        /// Wraps from the first marker to the last; with no markers, Last throws
        /// InvalidOperationException.
        /// </summary>
        public void SelectPreviousMarker()
        {
            TimeMarker marker;
            if (editedMarker == null)
            {
                marker = markers.Last();
            }
            else
            {
                var i = markers.IndexOf(editedMarker);
                var iPrev = (i == 0 ? markers.Count : i) - 1;
                marker = markers[iPrev];
            }
            SelectMarker(marker);
        }

        /// <summary>
        /// Does nothing when the marker is already selected, so no property changes fire. The
        /// SelectedTime change goes through OnSelectedTimePropertyChanged, which for a marker moves
        /// it to its own time and refreshes.
        /// </summary>
        private void SelectMarker(TimeMarker marker)
        {
            if (editedMarker != marker)
            {
                editedMarker = marker;
                SelectedColor = editedMarker?.Color;
                SelectedTime = editedMarker?.Time;
            }
        }

        /// <summary>
        /// Builds a line listing the set flags and the position, then raises EventLogged through
        /// the string overload.
        /// </summary>
        private void Log(PointerEventArgs e)
        {
            var sb = new StringBuilder("TOUCH: ");

            if (e.IsDown)
            {
                sb.Append("IsDown ");
            }
            if (e.IsPressed)
            {
                sb.Append("IsPressed ");
            }
            if (e.IsMoved)
            {
                sb.Append("IsMoved ");
            }
            if (e.IsUp)
            {
                sb.Append("IsUp ");
            }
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
        private void Log(string message)
        {
            EventLogged?.Invoke(this, message);
        }

        /// <summary>
        /// Everything is drawn in canvas pixels from vsScaled, starting from a cleared canvas.
        /// </summary>
        public override void Draw(SKSurface surface, SKImageInfo info)
        {
            var canvas = surface.Canvas;
            canvas.Clear();

            DrawSegments(canvas);
        }



        /// <summary>
        /// Layer order: the face, the coloured arcs, the hour labels and dots, then handles and
        /// time labels on top, so handles cover the band.
        /// </summary>
        private void DrawSegments(SKCanvas canvas)
        {
            var redStroke = new SKPaint()
            {
                Color = new SKColor(238, 49, 47),
                IsStroke = true,
                StrokeWidth = vsScaled.BandWidth,
                IsAntialias = true,

            };
            var greenStroke = new SKPaint()
            {
                Color = new SKColor(69, 172, 72),
                IsStroke = true,
                StrokeWidth = vsScaled.BandWidth,
                IsAntialias = true,
            };

            var brightBlue = new SKPaint
            {
                Color = new SKColor(0xaa, 0xee, 0xff),
            };

            var darkBlue = new SKPaint
            {
                Color = new SKColor(0x00, 0x44, 0x55),
            };
            // The gradient runs top to bottom across the oval and turns from bright to dark
            // between 45% and 55% of its height, so the face splits near its middle.
            var clockFace = new SKPaint
            {
                Shader = SKShader.CreateLinearGradient(
                        new SKPoint(vsScaled.Oval.MidX, vsScaled.Oval.Top),
                        new SKPoint(vsScaled.Oval.MidX, vsScaled.Oval.Bottom),
                        new[]
                        {
                            brightBlue.Color,
                            darkBlue.Color
                        },
                        new[]
                        {
                            0.45f,
                            0.55f,
                        },
                        SKShaderTileMode.Clamp
                    ),
            };
            // The face fills up to MidRadius, and the band stroke drawn next covers its outer
            // half.
            canvas.DrawCircle(vsScaled.CenterX, vsScaled.CenterY, vsScaled.MidRadius, clockFace);

            foreach (var arc in TimeArcs)
            {
                var startTime = arc.Start.Time;
                var endTime = arc.End.Time;

                var startAngle = TimeMarker.GetAngle(startTime);
                var endAngle = TimeMarker.GetAngle(endTime);

                // Gives the clockwise sweep from start to end. Example: 22:00 is at 60 degrees and
                // 06:00 at 180, so 22:00 to 06:00 sweeps 120 (eight hours), and 06:00 to 22:00
                // sweeps 360 - 120 = 240.
                var sweepAngle = Math.Abs(startAngle - endAngle);
                if (startAngle > endAngle)
                {
                    sweepAngle = 360 - sweepAngle;
                }

                var path = new SKPath();
                // Oval has MidRadius and the stroke is BandWidth wide, so the arc fills exactly
                // InnerRadius to OuterRadius; with defaults, 66 ± 12 spans 54 to 78.
                path.ArcTo(vsScaled.Oval, startAngle, sweepAngle, false);
                // Codes above 1 are red and the rest green; for codes 1 and 3 this matches
                // TimeMarker.Color.
                var s = arc.Code > 1 ? redStroke : greenStroke;
                canvas
                    .DrawPath(path, s);
            }

            // Dial labels 1 to 24 at each hour's angle; only the key is shown, so the code 0 plays
            // no part.
            DrawZifferBlatt(canvas, Enumerable.Range(1, 24).ToDictionary(x => x.ToString(), x => new TimeMarker(TimeSpan.FromHours(x), 0)));

            foreach (var m in markers)
            {
                var r = m.Rad;

                var cos = Math.Cos(r);
                var sin = Math.Sin(r);

                var cx = vsScaled.CenterX;
                var cy = vsScaled.CenterY;

                var min = vsScaled.InnerRadius;
                var p1x = cx + (cos * min);
                var p1y = cy + (sin * min);

                var p1 = new SKPoint((float)p1x, (float)p1y);

                // Handle centres sit HandleOffset beyond the band plus one handle radius, at 114
                // with defaults.
                var idxr = vsScaled.OuterRadius + vsScaled.HandleOffset + vsScaled.HandleRadius;
                var p2x = cx + (cos * idxr);
                var p2y = cy + (sin * idxr);

                var p2 = new SKPoint((float)p2x, (float)p2y);

                var fillColor = m.Code > 1 ? redStroke.Color : greenStroke.Color;
                // Stored in density-1 units so HitTest can compare it with pointer coordinates;
                // hit testing always uses the positions of the last frame.
                m.Coordinates = new SKPoint(p2.X / vsScaled.Density, p2.Y / vsScaled.Density);
                DrawStrokedCirlceHandle(canvas, p1, p2, vsScaled.HandleDiameter, fillColor, m == editedMarker, false);
                DrawValueText(canvas, p2, m.Time.ToString(timeFormat), isBold: m == editedMarker);
            }
        }


        /// <summary>
        /// Draws each entry's key at the handle radius and a dot of radius 3 × StrokeWidth on the
        /// band's outer edge.
        /// </summary>
        private void DrawZifferBlatt(SKCanvas canvas, Dictionary<string, TimeMarker> markers)
        {
            foreach (var kvp in markers)
            {
                var m = kvp.Value;
                var r = m.Rad;

                var cos = Math.Cos(r);
                var sin = Math.Sin(r);

                var cx = vsScaled.CenterX;
                var cy = vsScaled.CenterY;

                // ziffer

                const int inc = 1;
                var idxr = vsScaled.OuterRadius + vsScaled.HandleOffset + vsScaled.HandleRadius * inc;
                var p2x = cx + (cos * idxr);
                var p2y = cy + (sin * idxr);

                var p2 = new SKPoint((float)p2x, (float)p2y);

                DrawValueText(canvas, p2, kvp.Key, vsScaled.TextSize * inc);

                var ridxr = vsScaled.OuterRadius;
                var rp2x = cx + (cos * ridxr);
                var rp2y = cy + (sin * ridxr);

                var rp2 = new SKPoint((float)rp2x, (float)rp2y);

                canvas.DrawCircle(rp2, StrokeWidth * 3, new SKPaint
                {
                    Color = StrokeColor,
                    IsAntialias = true
                });

            }
        }

        /// <summary>
        /// Draws a connector line and a teardrop: a 270 degree arc from 135 degrees, then two
        /// relative lines of r/√2 each that meet at a point r√2 below the centre. The path is then
        /// rotated about the handle centre by rotation via SKMatrix.CreateRotation. The fill is not
        /// antialiased, and the antialiased stroke drawn over it covers its edge.
        /// </summary>
        private void DrawPointedHandle(SKCanvas canvas, SKPoint farPoint, SKPoint handlePoint, float width, SKColor fillColor, bool isPressed, float rotation)
        {
            var borderColor = isPressed ? fillColor : StrokeColor;
            var centerOffset = (width - vsScaled.StrokeWidth) / 2;

            canvas.DrawLine(farPoint, handlePoint, new SKPaint
            {
                Color = borderColor,
                IsStroke = true,
                StrokeWidth = vsScaled.StrokeWidth,
                IsAntialias = true
            });

            var fill = new SKPaint
            {
                Color = fillColor,
                IsAntialias = false
            };

            var stroke = new SKPaint
            {
                Color = borderColor,
                IsStroke = true,
                StrokeWidth = vsScaled.StrokeWidth,
                IsAntialias = true
            };

            var path = new SKPath();

            path.AddArc(SKRect.Create(
                new SKPoint(handlePoint.X - vsScaled.HandleRadius, handlePoint.Y - vsScaled.HandleRadius),
                new SKSize(vsScaled.HandleDiameter, vsScaled.HandleDiameter)
            ), 135, 270);

            var ex = (float)Math.Sqrt(2 * vsScaled.HandleRadius * vsScaled.HandleRadius) / 2;

            path.RLineTo(-ex, ex);
            path.RLineTo(-ex, -ex);

            if (rotation != 0)
            {
                path.Transform(SKMatrix.CreateRotation(rotation, handlePoint.X, handlePoint.Y));
            }

            canvas.DrawPath(path, fill);
            canvas.DrawPath(path, stroke);
        }

        /// <summary>
        /// The fill radius is (width - stroke) / 2, grown by HandleOffset / 2 when selected so the
        /// colour spreads past the ring; with defaults that is 23.5, or 29.5 when selected. A
        /// selected handle's connector takes the fill colour, and isOutOfRange halves the fill's
        /// alpha to 128.
        /// </summary>
        private void DrawStrokedCirlceHandle(SKCanvas canvas, SKPoint farPoint, SKPoint handlePoint, float width, SKColor fillColor, bool isPressed, bool isOutOfRange)
        {
            var borderColor = isPressed ? fillColor : StrokeColor;
            fillColor = isOutOfRange ? fillColor.WithAlpha(128) : fillColor;
            var centerOffset = (width - vsScaled.StrokeWidth) / 2;

            canvas.DrawLine(farPoint, handlePoint, new SKPaint
            {
                Color = borderColor,
                IsStroke = true,
                StrokeWidth = vsScaled.StrokeWidth,
                IsAntialias = true,
            });

            canvas.DrawCircle(handlePoint.X, handlePoint.Y, centerOffset + (isPressed ? vsScaled.HandleOffset / 2 : 0), new SKPaint
            {
                Color = fillColor,
                IsAntialias = true,
            });
            canvas.DrawCircle(handlePoint.X, handlePoint.Y, centerOffset, new SKPaint
            {
                Color = StrokeColor,
                IsStroke = true,
                StrokeWidth = vsScaled.StrokeWidth,
                IsAntialias = true,
            });
        }
        /// <summary>
        /// Centres text on the point by offsetting half the measured bounds, with a further Density
        /// nudge; the default size is a third of the handle diameter, 15.84 at density 1.
        /// </summary>
        private void DrawValueText(
            SKCanvas canvas,
            SKPoint point,
            string text,
            float? textSize = null,
            bool isBold = false)
        {
            var textPaint = new SKPaint()
            {
                Color = FontColor,
                TextSize = textSize ?? vsScaled.TextSize,
                Typeface = isBold ? TypefaceBold : Typeface,
                IsAntialias = true,
            };

            textPaint.MeasureText(text, out var bounds);
            canvas.DrawText(text, point.X - bounds.Width / 2 - Density, point.Y + bounds.Height / 2 - Density, textPaint);
        }

        /// <summary>
        /// Code comes from the start marker; Duration is cached and must be refreshed whenever
        /// either end marker moves.
        /// </summary>
        private class TimeArc
        {
            public TimeSpan Duration { get; set; }
            public TimeMarker Start { get; set; }
            public TimeMarker End { get; set; }
            public int Code => Start.Code;

            public TimeArc(TimeMarker start, TimeMarker end, TimeSpan? duration = null)
            {
                Start = start;
                End = end;
                RefreshDuration(duration);
            }

            public bool Contains(TimeSpan time)
            {
                return Contains(Start.Time, End.Time, time, false);
            }

            /// <summary>
            /// Half-open unless includeEndBorder is set. When start is not before end the arc wraps
            /// past midnight and the test becomes a union: 22:00 to 06:00 contains 23:00 and 05:00
            /// but not 12:00. Equal start and end cover the whole day.
            /// </summary>
            public static bool Contains(TimeSpan start, TimeSpan end, TimeSpan time, bool includeEndBorder = false)
            {
                var afterStart = start <= time;
                var beforeEnd = includeEndBorder ? time <= end : time < end;
                if (start < end)
                {
                    return afterStart && beforeEnd;
                }
                return afterStart || beforeEnd;
            }

            public override string ToString()
            {
                return $"{Start.Time}~{End.Time} [{Duration}] <{Code}>";
            }

            public void RefreshDuration(TimeSpan? duration = null)
            {
                Duration = duration ?? ETimeSpan.GetCircularDurationUntil(Start.Time, End.Time);
            }
        }

        /// <summary>
        /// Time is mutable, so every arc sharing this object sees a move.
        /// </summary>
        private class TimeMarker
        {
            public float Angle => GetAngle(Time);
            public float Rad => ToRadians(Angle);

            /// <summary>
            /// Adds six hours so 00:00 lands at 90 degrees, the bottom on a y-down canvas, 12:00 at
            /// 270 (top) and 18:00 at 0. Example: 22:00 gives 28 - 24 = 4 hours, or 60 degrees.
            /// </summary>
            public static float GetAngle(TimeSpan time)
            {
                var hours = (float)time.TotalHours;
                hours += 6;
                if (hours >= 24)
                {
                    hours -= 24;
                }
                return hours / 24f * 360f;
            }

            /// <summary>
            /// Inverse of GetAngle, rounded to the nearest ten minutes by default with midpoints
            /// away from zero. Example: 100 degrees gives 6.667 - 6 = 0.667 hours, 4 steps, 00:40.
            /// A fraction near 1 rounds to 60 minutes, which TimeSpan carries into the next hour
            /// before ETimeSpan.Correct.
            /// </summary>
            public static TimeSpan GetTime(float angle, int? minuteRounding = 10)
            {
                var hours = angle / 360f * 24f;
                hours -= 6;
                if (hours < 0)
                {
                    hours += 24;
                }

                TimeSpan time;
                if (minuteRounding.HasValue)
                {
                    var wholeHours = Math.Floor(hours);
                    var fraction = hours - wholeHours;
                    var step = minuteRounding.Value / 60f;
                    var minutes = Math.Round(fraction / step, 0, MidpointRounding.AwayFromZero) * minuteRounding.Value;
                    time = new TimeSpan((int)wholeHours, (int)minutes, 0);
                }
                else
                {
                    time = TimeSpan.FromHours(hours);
                }
                time = ETimeSpan.Correct(time);
                return time;
            }

            /// <summary>
            /// Takes the forward span from a to b, wrapping when a is later, and adds half of it to
            /// a. Example: 22:00 to 02:00 spans 4 hours, giving 22:00 plus 2 hours before Correct.
            /// </summary>
            public static TimeSpan GetMiddle(TimeSpan a, TimeSpan b)
            {
                TimeSpan duration;
                if (a > b)
                {
                    duration = TimeSpan.FromHours(24 - (a - b).TotalHours);
                }
                else
                {
                    duration = b - a;
                }
                return ETimeSpan.Correct(a + TimeSpan.FromMilliseconds(duration.TotalMilliseconds / 2));
            }

            public TimeSpan Time { get; set; }
            public int Code { get; set; }

            /// <summary>
            /// Red only for code 3 and green for every other code, using the same RGB values as the
            /// band strokes.
            /// </summary>
            public Color Color
            {
                get
                {
                    if (Code != 3)
                    {
                        return Color.FromRgb(69, 172, 72);
                    }
                    return Color.FromRgb(238, 49, 47);
                }
            }

            /// <summary>
            /// Handle centre in density-1 units, written on each draw and read by GetDistance for
            /// hit testing.
            /// </summary>
            public SKPoint Coordinates { get; set; }

            public double GetDistance(float x, float y)
            {
                var dx = x - Coordinates.X;
                var dy = y - Coordinates.Y;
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
        /// A struct of derived geometry. Scale multiplies the base sizes in place and recomputes
        /// everything else, so each instance must be scaled only once from density-1 values.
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
                var vs = new ViewState();
                vs.Width = width;
                vs.Height = height;
                vs.HandleDiameter = handleWidth;
                vs.HandleOffset = handleOffset;
                vs.StrokeWidth = strokeWidth;
                vs.BandWidth = bandWidth;
                vs.Scale(density);
                return vs;
            }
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


                // Example at density 1, 300 by 400: Lesser 276, outer radius 78, mid radius 66,
                // inner radius 54, hot extension min(12, 24) = 12, hot distance 36, handle area
                // radius 78 + 12 + 48 + 12 = 150, band area radius 54 - 12 = 42.
                Lesser = Math.Min(Width, Height) - (2 * HandleOffset);
                CenterX = Width / 2;
                CenterY = Height / 2;
                OuterDiameter = Lesser - 2 * HandleDiameter - 2 * HandleOffset;
                OuterRadius = OuterDiameter / 2;
                MidDiameter = OuterDiameter - BandWidth;
                MidRadius = MidDiameter / 2;
                InnerDiameter = OuterDiameter - (BandWidth * 2);
                InnerRadius = InnerDiameter / 2;
                HandleHotAreaExtension = Math.Min(HandleOffset, HandleDiameter * 0.5f);
                HandleHotAreaDistance = HandleRadius + HandleHotAreaExtension;
                OuterHandleAreaRadius = OuterRadius + HandleOffset + HandleDiameter + HandleHotAreaExtension;
                InnerBandAreaRadius = InnerRadius - (BandWidth / 2);
                Left = CenterX - MidRadius;
                Top = CenterY - MidRadius;
                Right = CenterX + MidRadius;
                Bottom = CenterY + MidRadius;
                Oval = new SKRect(Left, Top, Right, Bottom);
            }
        }

        /// <summary>
        /// Carries the rounded touch time and either a marker, an arc or neither; OnPointer checks
        /// Marker before Arc.
        /// </summary>
        private class HitResult
        {
            public TimeSpan Time { get; set; }
            public TimeMarker Marker { get; set; }
            public TimeArc Arc { get; set; }
        }
    }
}
