/*
 * Gives a Forms button a rounded native background with a border and a darker pressed state. On
 * each new element it sets density-scaled padding and minimum sizes. It builds normal and pressed
 * GradientDrawables from the button's background color, border color and border width, and
 * installs them through a StateListDrawable.
 */
using Android.Content;
using Android.Graphics.Drawables;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.UI;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class RoundButtonRenderer : CustomButtonRenderer
    {
        public RoundButtonRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Both values are 48 scaled by density, e.g. 144 pixels at density 3, and are computed
        /// once per renderer.
        /// </summary>
        readonly int padding = (int)(48f * Setup.DisplayDensity);
        readonly int radius = (int)(48f * Setup.DisplayDensity);

        GradientDrawable _normal;
        GradientDrawable _pressed;

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            if (Control != null && e.NewElement != null)
            {
                var button = e.NewElement;

                Control.SetPadding(padding, 0, padding, 0);
                // The minimum size requests are multiplied by density and truncated, e.g. 40 × 2.5
                // gives 100 pixels.
                Control.SetMinHeight((int)(button.MinimumHeightRequest * Setup.DisplayDensity));
                Control.SetMinWidth((int)(button.MinimumWidthRequest * Setup.DisplayDensity));

                _normal = new GradientDrawable();
                _normal.SetColor(button.BackgroundColor.ToAndroid());
                // BorderWidth is a double cast to int with no density scaling, so 1.5 becomes 1.
                _normal.SetStroke((int)button.BorderWidth, button.BorderColor.ToAndroid());
                _normal.SetCornerRadius(radius);

                // The pressed color keeps hue and saturation and lowers luminosity by a fifth,
                // e.g. 0.5 becomes 0.4; black stays black.
                var pressedColor = button.BackgroundColor.WithLuminosity(button.BackgroundColor.Luminosity * 0.8);

                _pressed = new GradientDrawable();
                _pressed.SetColor(pressedColor.ToAndroid());
                _pressed.SetStroke((int)button.BorderWidth, button.BorderColor.ToAndroid());
                _pressed.SetCornerRadius(radius);
                
                // Pressed is listed before the empty state set because the first matching entry
                // wins and the empty set matches everything.
                var state = new StateListDrawable();
                state.AddState(new[] { Android.Resource.Attribute.StatePressed }, _pressed);
                state.AddState(new int[0], _normal);

                Control.SetBackground(state);
            }
        }
    }
}
