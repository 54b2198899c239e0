/*
 * Extension methods that animate a VisualElement's opacity, background alpha, top margin and
 * horizontal translation. A flag set once from the platform decides whether FadeIn and FadeOut
 * animate or jump straight to their end state. With slide on a measured View, those two combine
 * the fade with a margin slide. FadeToggle builds on both, while PulseOpacity and Slide always
 * animate.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace DalveTra.MeteoStation.Mobile.Extensions;

public static class EVisualElement
{
    /// <summary>
    /// True only on Android or iOS; FadeIn and FadeOut read it to choose between animating and
    /// setting final values.
    /// </summary>
    static bool enableAnimation;
    static EVisualElement()
    {
        if (DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS)
        {
            enableAnimation = true;
        }
        else
        {
            enableAnimation = false;
        }
    }
    /// <summary>
    /// Slide forces CubicOut and ignores any easing passed in; targetVisibility is the final
    /// opacity or background alpha.
    /// </summary>
    public static void FadeIn(this VisualElement element, bool onlyBackground = false, uint rate = 16, uint length = 250, bool slide = false, Easing easing = null, double targetVisibility = 1.0)
    {
        if (slide)
        {
            easing = Easing.CubicOut;
        }
        else
        {
            easing = easing ?? Easing.Linear;
        }

        element.IsVisible = true;

        var currentVisibility = onlyBackground ? element.BackgroundColor.Alpha : element.Opacity;
        var byProperty = onlyBackground ? new Action<double>(value => element.BackgroundColor = EColor.WithAlpha(element.BackgroundColor, value)) : new Action<double>(value => element.Opacity = value);

        var animation = new Animation(byProperty, currentVisibility, targetVisibility);

        // Sliding needs a measured height; zero height or a non-View falls through to the plain
        // fade.
        if (slide && element.Height > 0)
        {
            if (element is View view)
            {
                var height = element.Height;
                var marginTop = view.Margin.Top;
                var slideFinished = new Action(() =>
                {
                    view.Margin = new Thickness(view.Margin.Left, marginTop, view.Margin.Right, view.Margin.Bottom);
                });
                // The value runs from 1 to 0, so the top margin moves from original plus height
                // back to original: a 40-unit-high element starts 40 units lower.
                var slideAnimation = new Animation(value =>
                {
                    view.Margin = new Thickness(view.Margin.Left, marginTop + height * value, view.Margin.Right, view.Margin.Bottom);
                }, 1, 0, easing, slideFinished);

                if (enableAnimation)
                {
                    var animationGroup = new Animation();
                    animationGroup.Add(0, 1, slideAnimation);
                    animationGroup.Add(0, 1, animation);
                    animationGroup.Commit(element, "slideIn", rate, length, easing);
                }
                else
                {
                    // Without animation the margin is simply put back to its starting value.
                    slideFinished.Invoke();
                }

                return;
            }
        }

        // Play FadeIn animation
        if (enableAnimation)
        {
            element.Animate("fadeIn", animation, rate, length, easing);
        }
        else
        {
            byProperty(targetVisibility);
        }
    }
    /// <summary>
    /// Mirrors FadeIn toward zero: slide forces CubicIn, and finished is passed on only in the
    /// plain fade paths.
    /// </summary>
    public static void FadeOut(this VisualElement element, bool onlyBackground = false, uint rate = 16, uint length = 250, bool slide = false, Easing easing = null, Action<double, bool> finished = null)
    {
        if (slide)
        {
            easing = Easing.CubicIn;
        }
        else
        {
            easing = easing ?? Easing.Linear;
        }

        double currentVisibility = onlyBackground ? element.BackgroundColor.Alpha : element.Opacity;
        var byProperty = onlyBackground ? new Action<double>(value => element.BackgroundColor = EColor.WithAlpha(element.BackgroundColor, value)) : new Action<double>(value => element.Opacity = value);
        var animation = new Animation(byProperty, currentVisibility, 0);
        if (slide && element.Height > 0)
        {
            if (element is View view)
            {
                var height = element.Height;
                var marginTop = view.Margin.Top;
                // Runs after the slide, hiding the element and restoring its margin for the next
                // use. Meanwhile the margin grows from the original to the original plus the
                // height.
                var slideFinished = new Action(() =>
                {
                    element.IsVisible = false;
                    view.Margin = new Thickness(view.Margin.Left, marginTop, view.Margin.Right, view.Margin.Bottom);
                });
                var slideAnimation = new Animation(value =>
                {
                    view.Margin = new Thickness(view.Margin.Left, marginTop + height * value, view.Margin.Right, view.Margin.Bottom);
                }, 0, 1, easing, slideFinished);

                if (enableAnimation)
                {
                    var animationGroup = new Animation();
                    animationGroup.Add(0, 1, slideAnimation);
                    animationGroup.Add(0, 1, animation);
                    animationGroup.Commit(element, "slideOut", rate, length, easing);
                }
                else
                {
                    slideFinished.Invoke();
                }

                return;
            }
        }

        // Play FadeOut animation
        if (enableAnimation)
        {
            // A plain fade leaves IsVisible true; callers such as FadeToggle hide the element
            // themselves.
            element.Animate("fadeOut", animation, rate, length, easing, finished);
        }
        else
        {
            // Reports completion with value 0 and the cancelled flag false.
            byProperty(0);
            finished?.Invoke(0, false);
        }
    }
    public static void FadeToggle(this VisualElement element)
    {
        if (element.IsVisible)
        {
            element.FadeOut();
            // The 250 ms wait matches FadeOut's default length, so the hide follows the fade. The
            // change is marshalled back to the main thread.
            Task.Run(async () =>
            {
                await Task.Delay(250);
                MainThread.BeginInvokeOnMainThread(() => element.IsVisible = false);
            });
        }
        else
        {
            // Starting at opacity 0 makes FadeIn rise from transparent instead of from the
            // previous opacity.
            element.Opacity = 0;
            element.IsVisible = true;
            element.FadeIn();
        }
    }
    public static async Task PulseOpacity(this VisualElement element, double start = 0.0, double end = 0.7, uint rate = 16, uint length = 500, Easing easing = null, bool wait = true, Func<bool> repeat = null)
    {
        Animation pulseAnimation = new Animation();

        Animation fadeInAnimation = new Animation(x => element.Opacity = x, start, end);
        Animation fadeOutAnimation = new Animation(x => element.Opacity = x, end, start);

        // The rise takes the first tenth and the fall the rest: at the default 500 ms, 50 ms up
        // and 450 ms down. The cycle replays while repeat returns true, but wait covers one cycle
        // only.
        pulseAnimation.Add(0.0, 0.1, fadeInAnimation);
        pulseAnimation.Add(0.1, 1.0, fadeOutAnimation);

        element.Animate("PulseOpacity", pulseAnimation, rate, length, easing, null, repeat);

        if (wait)
        {
            await Task.Delay((int)length);
        }
    }
    public static async Task Slide(this VisualElement element, double translationX, bool returnToZeroX = false, uint length = 750, int millisecondsDelay = 0)
    {
        if (millisecondsDelay > 0)
        {
            await Task.Delay(millisecondsDelay);
        }

        Animation animation = new Animation();
        if (returnToZeroX)
        {
            // Moves from the current TranslationX to 0, ignoring the translationX argument.
            translationX = element.TranslationX;
            animation.Add(0.0, 1.0, new Animation(x => element.TranslationX = x, translationX, 0, Easing.CubicInOut));
        }
        else
        {
            // Out in the first 40%, still until 50%, back in the last half: 300, 75 and 375 ms at
            // the default 750 ms.
            animation.Add(0.0, 0.4, new Animation(x => element.TranslationX = x, 0, translationX, Easing.CubicOut));
            animation.Add(0.5, 1.0, new Animation(x => element.TranslationX = x, translationX, 0, Easing.CubicIn));
        }
        // Not awaited, so the returned task completes once the delay has passed and the animation
        // has started.
        element.Animate("Slide", animation, rate: 16, length: length);
    }
}
