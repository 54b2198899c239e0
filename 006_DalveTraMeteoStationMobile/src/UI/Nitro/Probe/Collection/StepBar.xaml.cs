/*
 * Draws step progress as three proportional grid columns: finished steps, a one-step cursor for
 * the step in progress, and the remaining steps. A change to Current or Total goes through
 * SetColumnWidths, which works out target star widths. It either sets them at once or, when
 * AllowAnimation is on, animates the finished column's width and derives the other two columns
 * from it on each frame, so the stars always add up to Total. A change of Current also flashes the
 * cursor's background colour, picked by the direction and size of the jump.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Probe.Collection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StepBar : Grid
    {
        public StepBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Number of finished steps. Values above Total are clamped when widths are computed, so
        /// the bar never overfills.
        /// </summary>
        public int Current
        {
            get => (int)GetValue(CurrentProperty);
            set => SetValue(CurrentProperty, value);
        }

        public int Total
        {
            get => (int)GetValue(TotalProperty);
            set => SetValue(TotalProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty); 
            set => SetValue(TextProperty, value); 
        }

        /// <summary>
        /// Read only when widths change. Toggling it does not trigger an update by itself.
        /// </summary>
        public bool AllowAnimation
        {
            get => (bool)GetValue(AllowAnimationProperty); 
            set => SetValue(AllowAnimationProperty, value); 
        }

        /// <summary>
        /// These colours are read once from application resources when the class is first
        /// initialised, so the keys must exist before any StepBar is created.
        /// </summary>
        private static readonly Color colorAttentionGood = (Color)Application.Current.Resources["colorAttentionGood"];
        private static readonly Color colorAttentionWarning = (Color)Application.Current.Resources["colorAttentionWarning"];
        private static readonly Color colorMessageErrorBackground = (Color)Application.Current.Resources["colorMessageErrorBackground"];
        private static readonly Color colorMedium = (Color)Application.Current.Resources["colorMedium"];

        public static readonly BindableProperty CurrentProperty =
            BindableProperty.Create(
                nameof(Current),
                typeof(int),
                typeof(StepBar),
                propertyChanged: CurrentPropertyChanged);

        public static readonly BindableProperty TotalProperty =
            BindableProperty.Create(
                nameof(Total),
                typeof(int),
                typeof(StepBar),
                propertyChanged: TotalPropertyChanged);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(
                nameof(Text),
                typeof(string),
                typeof(StepBar));

        public static readonly BindableProperty AllowAnimationProperty =
            BindableProperty.Create(
                nameof(AllowAnimation),
                typeof(bool),
                typeof(StepBar));

        /// <summary>
        /// Only the step count changes here, so the current Total is passed as both the old and new
        /// total. TotalPropertyChanged mirrors this, passing Current for both.
        /// </summary>
        private static void CurrentPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is StepBar view)
                SetColumnWidths(view, (int)oldValue, (int)newValue, view.Total, view.Total);
        }

        private static void TotalPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is StepBar view)
                SetColumnWidths(view, view.Current, view.Current, (int)oldValue, (int)newValue);
        }

        /// <summary>
        /// Column 0 holds finished steps, column 1 the cursor and column 2 the rest, so the grid
        /// needs at least three column definitions. Example: Current 3 of Total 5 gives 3*, 1*, 1*.
        /// Current 5 of 5 gives 5*, no cursor and a zero remainder.
        /// </summary>
        private static void SetColumnWidths(StepBar view, int oldComplete, int newComplete, int oldTotal, int newTotal)
        {
            newComplete = Math.Min(newComplete, view.Total);
            var oldWidthComplete = view.ColumnDefinitions[0].Width;
            var newWidthComplete = GetGridLength(newComplete);
            // The cursor takes one star only while steps remain. At the end it collapses to zero.
            var showCursor = newComplete < newTotal ? 1 : 0;
            var oldWidthEmpty = view.ColumnDefinitions[2].Width;
            var newWidthEmpty = GetGridLength(newTotal - newComplete - showCursor);
            // Only the finished and remaining widths are compared. If neither changes, nothing is
            // updated or animated.
            if (oldWidthComplete.Value != newWidthComplete.Value || oldWidthEmpty.Value != newWidthEmpty.Value)
            {
                var oldWidthCursor = view.ColumnDefinitions[1].Width;
                var newWidthCursor = GetGridLength(showCursor);
                if (view.AllowAnimation)
                {
                    // Runs from the old to the new finished-column value, and each frame's value
                    // sets all three columns through SetColumnWidthForStep.
                    var animationWidth = new Animation(v => SetColumnWidthForStep(view,
                                                                                  newTotal,
                                                                                  v,
                                                                                  ref oldWidthComplete,
                                                                                  ref newWidthComplete,
                                                                                  oldWidthCursor,
                                                                                  newWidthCursor),
                                                       oldWidthComplete.Value,
                                                       newWidthComplete.Value,
                                                       Easing.SinInOut);
                    // Forward moves take 1600 ms and flash the good colour. Backward moves take
                    // 500 ms and flash the medium colour for one step back, or the error colour
                    // for larger jumps.
                    var animationTime = 1600u;
                    var animation = new Animation();
                    if (oldComplete != newComplete)
                    {
                        var colorToScreenSlide = colorAttentionGood;
                        if (oldComplete > newComplete)
                        {
                            if (oldComplete - newComplete > 1)
                                colorToScreenSlide = colorMessageErrorBackground;
                            else
                                colorToScreenSlide = colorMedium;
                            animationTime = 500;
                        }

                        // The cursor fades to the flash colour over the first tenth of the
                        // timeline and back to the warning colour from 0.3 to the end, holding in
                        // between. The width change shares that late window.
                        animation.Add(0, 0.1, GetColorAnimation(x => view.cursor.BackgroundColor = x, colorAttentionWarning, colorToScreenSlide));
                        animation.Add(0.3, 1, GetColorAnimation(x => view.cursor.BackgroundColor = x, colorToScreenSlide, colorAttentionWarning));
                    }
                    animation.Add(0.3, 1, animationWidth);
                    animation.Commit(view, "SetColumnWidths", 16, animationTime);
                }
                else
                    SetColumnWidthForStep(view, newTotal, newWidthComplete.Value, ref oldWidthComplete, ref newWidthComplete, oldWidthCursor, newWidthCursor);
            }
        }

        /// <summary>
        /// Sets the three columns for one finished width so that they add up to newTotal stars.
        /// When the cursor appears or disappears, its width follows how far the finished column has
        /// travelled, so it shrinks as that column grows. Example: 4 to 5 of 5, frame at 4.5:
        /// progress 0.5, cursor 0.5, remaining 5 − 4.5 − 0.5 = 0.
        /// </summary>
        private static void SetColumnWidthForStep(StepBar view, int newTotal, double transitionalWidth, ref GridLength oldWidthComplete, ref GridLength newWidthComplete, GridLength oldWidthCursor, GridLength newWidthCursor)
        {
            if (oldWidthCursor.Value != newWidthCursor.Value)
            {
                // NOTE: Progress refers to how much of the animation has been completed, from 0 to 1 inclusive.
                var completeDistance = Math.Abs(newWidthComplete.Value - oldWidthComplete.Value);
                // With no travel, progress is 1 and the cursor snaps to its target. The
                // non-animated path also lands on progress 1 because it passes the target width.
                var progress = completeDistance == 0 ? 1 : Math.Abs(transitionalWidth - oldWidthComplete.Value) / completeDistance;
                var diff = newWidthCursor.Value - oldWidthCursor.Value;
                var cursorWidth = GetGridLength(oldWidthCursor.Value + progress * diff);
                view.ColumnDefinitions[1].Width = cursorWidth;
            }
            var completeWidth = GetGridLength(transitionalWidth);
            // Uses the cursor width as it now stands, so the remainder takes whatever the other
            // two columns leave.
            var emptyWidth = GetGridLength(newTotal - transitionalWidth - view.ColumnDefinitions[1].Width.Value);
            view.ColumnDefinitions[0].Width = completeWidth;
            view.ColumnDefinitions[2].Width = emptyWidth;
        }

        /// <summary>
        /// The child animation receives values from 0 to 1 after CubicOut easing, so normalizedX
        /// equals that value. Each channel is interpolated linearly, and the new colour is built
        /// only from red, green and blue, so the start and end alpha are not carried over.
        /// </summary>
        private static Animation GetColorAnimation(Action<Color> callback, Color start, Color end)
        {
            var startValue = 0d;
            var endValue = 1d;

            return new Animation((x) =>
                {
                    var normalizedX = Math.Abs(x - startValue) / Math.Abs(endValue - startValue);
                    var c = new Color((float)GetValueForFrame(start.Red, end.Red, normalizedX),
                                      (float)GetValueForFrame(start.Green, end.Green, normalizedX),
                                      (float)GetValueForFrame(start.Blue, end.Blue, normalizedX));
                    callback(c);
                }, startValue, endValue, Easing.CubicOut);
        }

        private static double GetValueForFrame(double start, double end, double fraction)
        {
            var dif = end - start;
            return start + fraction * dif;
        }

        private static GridLength GetGridLength(double value)
        {
            // Zero or negative widths become an absolute zero rather than a star value, so an
            // empty column takes no space. Any positive value becomes a proportional star share.
            return value <= 0 ? new GridLength(0, GridUnitType.Absolute) : new GridLength(value, GridUnitType.Star);
        }
    }
}
