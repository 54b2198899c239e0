/*
 * Gives a navigation button a flat, square-cornered background that switches to a radial gradient
 * while pressed. Both drawables are rebuilt from the Forms button's background and border colors
 * whenever a new element is attached.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;

using DalveTra.MeteoStation.Mobile.UI;
using Xamarin.Forms.Platform.Android;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class NavigationButtonRenderer : CustomButtonRenderer
    {
        private GradientDrawable _normal;
        private GradientDrawable _pressed;

		public NavigationButtonRenderer(Context context) : base(context)
		{}

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);

            if (Control != null && e.NewElement != null)
            {
                var button = e.NewElement;
                // Removes the native button's default padding.
                Control.SetPadding(0, 0, 0, 0);

                var backgroundColor = button.BackgroundColor.ToAndroid();
                var borderColor = button.BorderColor.ToAndroid();

                // normal state
                _normal = new GradientDrawable();
                _normal.SetColor(backgroundColor);
				_normal.SetStroke(0, Android.Graphics.Color.Transparent);
                _normal.SetCornerRadius(0);

                // pressed state
                _pressed = new GradientDrawable(
                    GradientDrawable.Orientation.TopBottom,
                    new int[] {
                        backgroundColor,
                        borderColor
                    });
				_pressed.SetGradientType(GradientType.RadialGradient);
				// The pressed gradient runs from the background color to the border color. Its
				// radius is three times WidthRequest, so a WidthRequest of 40 gives a radius of
				// 120.
				_pressed.SetGradientRadius((float)button.WidthRequest * 3);
                _pressed.SetStroke(0, Android.Graphics.Color.Transparent);
                _pressed.SetCornerRadius(0);

                var state = new StateListDrawable();

                // The pressed entry must be added first, because StateListDrawable uses the first
                // matching entry. The empty state set matches every state, so if it came first the
                // pressed look would never show.
                state.AddState(new int[] { Android.Resource.Attribute.StatePressed }, _pressed);
                state.AddState(new int[] { }, _normal);

                Control.SetBackground(state);
            }
        }
    }
}
