/*
 * Gives a CommandButton on Android a rounded, bordered background that changes when pressed. On
 * element attach it builds a left-to-right gradient for the normal state and a solid shade for the
 * pressed state, using the element's border settings, and installs both through a
 * StateListDrawable.
 */
using Android.Content;
using Android.Graphics.Drawables;
using System;
using DalveTra.MeteoStation.Mobile.UI;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;

using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.Droid.UI;

[assembly: ExportRenderer(typeof(CommandButton), typeof(CommandButtonRenderer))]

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class CommandButtonRenderer : CustomButtonRenderer
    {
        private GradientDrawable _normal;
        private GradientDrawable _pressed;

        /// <summary>
        /// Both values scale DefaultBorderRadius by display density and truncate to whole pixels;
        /// for example a radius of 8 at density 2.5 gives 20 px.
        /// </summary>
        readonly int padding = (int)(CommandButton.DefaultBorderRadius * Setup.DisplayDensity);
        readonly int radius = (int)(CommandButton.DefaultBorderRadius * Setup.DisplayDensity);

        public CommandButtonRenderer(Context context) : base(context)
        {
        }



        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            // Nothing is rebuilt when the element is detached, so the previous drawables stay in
            // the fields.
            if (Control != null && e.NewElement != null)
            {
                Button button = e.NewElement;

                Control.SetPadding(padding, 0, padding, 0);
                Android.Graphics.Color backgroundColor = button.BackgroundColor.ToAndroid();
                Android.Graphics.Color backgroundColorShade = CommandButton.CommandButtonBackgroundColorShade.ToAndroid();
                // The gradient runs from the shade color on the left to the element's own
                // background color on the right.
                _normal = new GradientDrawable(GradientDrawable.Orientation.LeftRight, new int[] { backgroundColorShade, backgroundColor });

                // BorderWidth is cast to int as raw pixels and is not scaled by density, so a
                // width of 1.5 becomes 1 px.
                _normal.SetStroke((int)button.BorderWidth, button.BorderColor.ToAndroid());
                _normal.SetCornerRadius(radius);

                _pressed = new GradientDrawable();
                _pressed.SetColor(backgroundColorShade);
                _pressed.SetStroke((int)button.BorderWidth, button.BorderColor.ToAndroid());
                _pressed.SetCornerRadius(radius);

                var states = new StateListDrawable();
                // StateListDrawable picks the first matching entry, so the pressed state must come
                // before the empty catch-all set or the normal drawable would always win.
                states.AddState(new int[] { Android.Resource.Attribute.StatePressed }, _pressed);
                states.AddState(new int[] { }, _normal);
                Control.SetBackground(states);
            }
        }
    }
}
