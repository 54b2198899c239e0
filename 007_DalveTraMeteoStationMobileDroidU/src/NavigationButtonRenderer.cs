/*
 * Gives a Forms button a flat, square-cornered native background with a pressed look. Normally it
 * is a solid fill of the button's background color; while pressed it is a radial blend from that
 * color to the border color. Both drawables are rebuilt each time a new element is attached, and
 * the control's padding is set to zero.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Java.Lang;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DalveTra.MeteoStation.Mobile.Droid.UI;
using Android.Graphics;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class NavigationButtonRenderer : CustomButtonRenderer
    {
        public NavigationButtonRenderer(Context context) : base(context)
        {
        }

        GradientDrawable _normal;
        GradientDrawable _pressed;

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            //button with padding -> set padding 0
            if (Control != null && e.NewElement != null)
            {
                var button = e.NewElement;
                Control.SetPadding(0, 0, 0, 0);


                var backgroundColor = button.BackgroundColor.ToAndroid();
                var borderColor = (button).BorderColor.ToAndroid();

                _normal = new GradientDrawable();
                _normal.SetColor(backgroundColor);
                _normal.SetStroke(0, Android.Graphics.Color.Transparent);
                _normal.SetCornerRadius(0f);

                // The border color appears only as the outer gradient stop. No visible outline is
                // drawn, since both strokes have width zero.
                _pressed = new GradientDrawable(
                    GradientDrawable.Orientation.TopBottom,
                        new int[] { backgroundColor, borderColor });
                _pressed.SetGradientType(GradientType.RadialGradient);
                // The radius is three times the requested width with no density scaling, e.g. a
                // WidthRequest of 40 gives 120.
                _pressed.SetGradientRadius((float)(button).WidthRequest * 3);
                _pressed.SetStroke(0, Android.Graphics.Color.Transparent);
                _pressed.SetCornerRadius(0f);

                // A StateListDrawable picks the first entry that matches, and the empty state set
                // matches every state, so it must come last as the fallback.
                var state = new StateListDrawable();
                state.AddState(new[] { Android.Resource.Attribute.StatePressed }, _pressed);
                state.AddState(new int[0], _normal);

                Control.SetBackground(state);
            }
        }
    }
}
