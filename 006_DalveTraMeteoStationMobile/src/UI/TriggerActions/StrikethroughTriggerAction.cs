/*
 * Draws or removes a line by animating an element's layout bounds inside an AbsoluteLayout. The
 * animated value d runs from 0 to 1 and becomes the width, with X fixed at 0 and the starting top
 * and height kept. Showing takes 500 ms and hiding 300 ms.
 */
using Xamarin.Forms;
using Xamarin.Essentials;

namespace DalveTra.MeteoStation.Mobile.UI.TriggerActions
{
    public class StrikethroughTriggerAction : TriggerAction<VisualElement>
    {
        public bool MakeVisible { get; set; }

        protected override void Invoke(VisualElement sender)
        {
            var @in = 500;
            var @out = 300;
            uint duration = (uint)(MakeVisible ? @in : @out);
            var bounds = AbsoluteLayout.GetLayoutBounds(sender);

            const string strikethroughId = "StrikethroughTriggerAction";
            sender.Animate(strikethroughId,
                 d =>
                 {
                     if (MakeVisible)
                         AbsoluteLayout.SetLayoutBounds(sender, new Rectangle(0, bounds.Top, d, bounds.Height));
                     else
                         AbsoluteLayout.SetLayoutBounds(sender, new Rectangle(0, bounds.Top, 1 - d, bounds.Height));
                 }, 16, duration, Easing.CubicOut);
        }
    }
}
