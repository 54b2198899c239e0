/*
 * Provides fade, slide and pulse animations for visual elements, driving either opacity or
 * background alpha. Animation is enabled only on iOS and Android; elsewhere FadeIn and FadeOut
 * jump straight to their end state. A slide temporarily offsets the top margin by the element's
 * height and restores it when done. FadeToggle chooses fade-in or fade-out by current visibility.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

using Point = Xamarin.Forms.Point;

namespace DalveTra.MeteoStation.Mobile.Extensions
{
    public static class EVisualElement
    {
        /// <summary>
        /// This is fixed per platform when the type is initialized, and only FadeIn and FadeOut
        /// read it.
        /// </summary>
        private static bool enableAnimation;

        static EVisualElement()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    enableAnimation = true;
                    break;
                case Device.Android:
                    enableAnimation = true;
                    break;
                case Device.UWP:
                    enableAnimation = false;
                    break;
                default:
                    enableAnimation = false;
                    break;
            }
        }

        public static void FadeIn(this VisualElement element, bool onlyBackground = false, uint rate = 16, uint length = 250, bool slide = false, Easing easing = null, double targetVisibility = 1)
        {
            // Sliding forces a cubic ease-out and ignores any easing passed; otherwise the given
            // easing, or linear, is used.
            if (slide)
            {
                easing = Easing.CubicOut;
            }
            else
            {
                easing = easing ?? Easing.Linear;
            }

            element.IsVisible = true;
            // With onlyBackground, only the background color's alpha is faded and the element's
            // opacity is left untouched.
            double currentVisibility = onlyBackground ? element.BackgroundColor.A : element.Opacity;
            System.Action<double> setVisibility = value => { if (onlyBackground) element.BackgroundColor = element.BackgroundColor.WithAlpha(value); else element.Opacity = value; };
            Xamarin.Forms.Animation opacityAnimation = new Xamarin.Forms.Animation(
                    setVisibility,
                    start: currentVisibility,
                    end: targetVisibility);

            // Slide animation is supported only for XFormsViews
            if (slide && element.Height > 0 && element is View view)
            {
                // Height and top margin are captured before animating, so every frame is offset
                // from the original margin rather than the previous frame's.
                var height = element.Height;
                var marginTop = view.Margin.Top;
                System.Action resetMargin = () => view.Margin = new Thickness(view.Margin.Left, marginTop, view.Margin.Right, view.Margin.Bottom);
                // x runs from 1 to 0, so the top margin starts a full element height lower and
                // eases back to its original value.
                Xamarin.Forms.Animation marginAnimation = new Xamarin.Forms.Animation(
                    x => view.Margin = new Thickness(view.Margin.Left, marginTop + height * x, view.Margin.Right, view.Margin.Bottom),
                    start: 1,
                    end: 0,
                    easing: easing,
                    finished: resetMargin);
                if (enableAnimation)
                {
                    // Both children span the parent's whole 0–1 range, so fade and slide run
                    // together under one name and duration.
                    Xamarin.Forms.Animation animation = new Xamarin.Forms.Animation();
                    animation.Add(0, 1, marginAnimation);
                    animation.Add(0, 1, opacityAnimation);
                    animation.Commit(element, "slideIn", rate, length, easing);
                }
                else
                {
                    resetMargin();
                }
            }
            else
            {
                if (enableAnimation)
                {
                    element.Animate("fadeIn", opacityAnimation, rate, length, easing);
                }
                else
                {
                    setVisibility(targetVisibility);
                }
            }
        }

        public static void FadeOut(this VisualElement element, bool onlyBackground = false, uint rate = 16, uint length = 250, bool slide = false, Easing easing = null)
        {
            if (slide)
            {
                // Slide-out uses a cubic ease-in, the mirror of the slide-in ease-out.
                easing = Easing.CubicIn;
            }
            else
            {
                easing = easing ?? Easing.Linear;
            }

            double currentVisibility = onlyBackground ? element.BackgroundColor.A : element.Opacity;
            System.Action<double> setVisibility = value => { if (onlyBackground) element.BackgroundColor = element.BackgroundColor.WithAlpha(value); else element.Opacity = value; };
            Xamarin.Forms.Animation opacityAnimation = new Xamarin.Forms.Animation(
                    setVisibility,
                    start: currentVisibility,
                    end: 0);

            // Slide animation is supported only for XFormsViews
            if (slide && element.Height > 0 && element is View view)
            {
                var height = element.Height;
                var marginTop = view.Margin.Top;
                // On completion the element is hidden and its original top margin restored, so a
                // later FadeIn starts from the normal layout.
                System.Action hide = () => { element.IsVisible = false; view.Margin = new Thickness(view.Margin.Left, marginTop, view.Margin.Right, view.Margin.Bottom); };
                Xamarin.Forms.Animation marginAnimation = new Xamarin.Forms.Animation(
                    x => view.Margin = new Thickness(view.Margin.Left, marginTop + height * x, view.Margin.Right, view.Margin.Bottom),
                    start: 0,
                    end: 1,
                    easing: easing,
                    finished: hide);
                if (enableAnimation)
                {
                    Xamarin.Forms.Animation animation = new Xamarin.Forms.Animation();
                    animation.Add(0, 1, marginAnimation);
                    animation.Add(0, 1, opacityAnimation);
                    animation.Commit(element, "slideOut", rate, length, easing);
                }
                else
                {
                    hide();
                }
            }
            else
            {
                if (enableAnimation)
                {
                    element.Animate("fadeOut", opacityAnimation, rate, length, easing);
                }
                else
                {
                    // A plain fade only drops opacity or background alpha to zero; unlike the
                    // slide path, it does not hide the element.
                    setVisibility(0);
                }
            }
        }

        public static void FadeToggle(this VisualElement element)
        {
            if (element.IsVisible)
            {
                element.FadeOut();
                System.Action setVisible = () => element.IsVisible = false;
                // Because the plain fade-out does not hide the element, visibility is cleared on
                // the main thread after the default 250 ms fade length.
                Task.Run(async () =>
                {
                    await Task.Delay(250);
                    Device.BeginInvokeOnMainThread(setVisible);
                });
            }
            else
            {
                element.IsVisible = true;
                element.FadeIn();
            }
        }

        public async static Task PulseOpacity(this VisualElement element, double start = 0, double end = 0.7, uint rate = 16, uint length = 500, Easing easing = null, bool wait = true, System.Func<bool> repeat = null)
        {
            var animation = new Animation();
            // The pulse rises from start to end in the first 10% of the duration and falls back
            // over the remaining 90%; with the defaults, 0 to 0.7 takes 50 ms and the way back 450
            // ms.
            animation.Add(0, 0.1, new Animation(x => element.Opacity = x, start, end));
            animation.Add(0.1, 1, new Animation(x => element.Opacity = x, end, start));

            // The animation calls repeat at the end of each cycle to decide whether to run again.
            element.Animate("PulseOpacity", animation, rate, length, easing, repeat: repeat);
            // With wait set, the returned task completes after one cycle's length, not when the
            // repetitions stop.
            if (wait)
            {
                await Task.Delay((int)length);
            }
        }
    }
}
