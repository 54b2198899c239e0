/*
 * Fades a visual element in or out when a trigger fires, optionally after a delay. A fade-in
 * zeroes the opacity, shows the element and animates opacity up to 1 over 500 ms. A fade-out
 * animates opacity down to 0 over 300 ms, then hides the element.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.UI.TriggerActions
{
    public class FadeTriggerAction : TriggerAction<VisualElement>
    {
        public bool MakeVisible { get; set; }
        public TimeSpan? Delay { get; set; }

        protected override void Invoke(VisualElement sender)
        {
            var @in = 500;
            var @out = 300;
            uint duration = (uint)(MakeVisible ? @in : @out);
            var bounds = AbsoluteLayout.GetLayoutBounds(sender);

            void Animate()
            {
                const string strikethroughId = "StrikethroughTriggerAction";
                if (MakeVisible)
                {
                    // Opacity is zeroed before the element is shown, so it does not appear at full
                    // opacity before the first animation frame.
                    sender.Opacity = 0;
                    sender.IsVisible = MakeVisible;
                }
                sender.Animate(strikethroughId,
                    d =>
                    {
                        if (MakeVisible)
                            sender.Opacity = d;
                        else
                            sender.Opacity = (1 - d);
                    }, 16, duration, Easing.CubicOut, (v, c) =>
                    {
                        // The second callback argument is true when the animation was cancelled,
                        // for example by another animation started under the same name on this
                        // element. In that case the element is left visible.
                        if (!c && !MakeVisible)
                            sender.IsVisible = MakeVisible;
                    });
            };

            // The delayed path waits on a thread-pool thread and runs the animation on the main thread.
            if (Delay.HasValue)
                Task.Run(async () => {
                    await Task.Delay(Delay.Value);
                    MainThread.BeginInvokeOnMainThread(Animate);
                });
            else
                Animate();
        }
    }
}
