/*
 * Renders a Forms button as a pill with 48-unit side padding and corner radius, a fill and border
 * taken from the element, and a darker fill while pressed. OnElementChanged and property changes
 * route through three helpers. OnWidthChanged sets content layout, padding and minimum size;
 * UpdateBackbroundColor rebuilds both drawables; and OnIsVisibleChanged puts any image above the
 * text.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using Button = Xamarin.Forms.Button;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class RoundButtonRenderer : CustomButtonRenderer
    {
        private GradientDrawable _normal;
        private GradientDrawable _pressed;

		/// <summary>
		/// 48 units in pixels, truncated to int, e.g. 144 at density 3.0.
		/// </summary>
		private readonly int padding = (int)(48 * Setup.DisplayDensity);
		private readonly int radius = (int)(48 * Setup.DisplayDensity);

        public RoundButtonRenderer(Context context) : base(context)
        {}

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            if (Control != null && e.NewElement != null)
            {
                var button = e.NewElement;

                OnWidthChanged(button);
                UpdateBackbroundColor(button);
            }
        }

        private void UpdateBackbroundColor(Button button)
        {
            // The Forms CornerRadius is set as well, while the native corners use the
            // density-scaled radius field.
            button.CornerRadius = 48;

            _normal = new GradientDrawable();
            _normal.SetColor(button.BackgroundColor.ToAndroid());
            _normal.SetStroke((int)button.BorderWidth, button.BorderColor.ToAndroid());
            _normal.SetCornerRadius(radius);

            // Uses the same color at 80% luminosity for the pressed look, e.g. a luminosity of 0.5
            // becomes 0.4.
            var gradColor = button.BackgroundColor.WithLuminosity(button.BackgroundColor.Luminosity * 0.8).ToAndroid();
            _pressed = new GradientDrawable();
            _pressed.SetColor(gradColor);
            _pressed.SetStroke((int)button.BorderWidth, button.BorderColor.ToAndroid());
            _pressed.SetCornerRadius(radius);

            var state = new StateListDrawable();
            // Pressed goes first because the state list takes the first matching entry, and the
            // empty set matches every state.
            state.AddState(new int[] { Android.Resource.Attribute.StatePressed }, _pressed);
            state.AddState(new int[] { }, _normal);

            Control.SetBackground(state);
        }

        private void OnWidthChanged(Button button)
        {
            if (button != null)
            {
                OnIsVisibleChanged(button);

                Control.SetPadding(padding, 0, padding, 0);
                // Minimum size requests are in Forms units, so they are converted to pixels by
                // multiplying by the display density.
                Control.SetMinHeight((int)(button.MinimumHeightRequest * Setup.DisplayDensity));
                Control.SetMinWidth((int)(button.MinimumWidthRequest * Setup.DisplayDensity));
            }
        }

        private void OnIsVisibleChanged(Button button)
        {
            // Places the image above the text with zero spacing. This is reapplied on width and
            // visibility changes.
            var state = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Top, 0);
            button.ContentLayout = state;
        }

        /// <summary>
        /// Each property is checked on its own. A width change also reapplies the content layout
        /// through OnWidthChanged.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Button.BackgroundColorProperty.PropertyName)
            {
                UpdateBackbroundColor(Element);
            }

            if (e.PropertyName == VisualElement.WidthProperty.PropertyName)
            {
                OnWidthChanged(Element);
            }

            if (e.PropertyName == VisualElement.IsVisibleProperty.PropertyName)
            {
                OnIsVisibleChanged(Element);
            }
        }
    }
}
