/*
 * Renders a TabButton with three backgrounds chosen by native view state. It shows a flat fill
 * normally, a background-to-border gradient while pressed, and, when selected, a gradient that
 * stays background-colored until its last stop. The element's IsSelected is copied to the native
 * Selected flag when the element is attached. Later IsSelected changes arrive through a
 * PropertyChanged subscription, which Dispose removes.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using DalveTra.MeteoStation.Mobile.UI;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Xamarin.Essentials.Platform;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TabButton), typeof(DalveTra.MeteoStation.Mobile.Droid.UI.TabButtonRenderer))]

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class TabButtonRenderer : CustomButtonRenderer
	{
		private GradientDrawable _normal;
		private GradientDrawable _pressed;
		private GradientDrawable _selected;
        bool disposedValue;

        public TabButtonRenderer(Context context) : base(context)
        {
        }

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
		{
			base.OnElementChanged(e);

            if (Control != null && e.NewElement != null)
            {
                var button = e.NewElement as TabButton;
                // The subscription made here is removed in Dispose, through whatever Element is
                // set at that time.
                button.PropertyChanged += Button_PropertyChanged;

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
                _pressed.SetStroke(0, Android.Graphics.Color.Transparent);
                _pressed.SetCornerRadius(0);

                // selected state
                _selected = new GradientDrawable(
                    GradientDrawable.Orientation.TopBottom,
                    new int[] {
                        backgroundColor,
                        backgroundColor,
                        backgroundColor,
                        backgroundColor,
                        backgroundColor,
                        borderColor
                    });
                _selected.SetStroke(0, Android.Graphics.Color.Transparent);
                _selected.SetCornerRadius(0);

                var state = new StateListDrawable();

                // Order matters because StateListDrawable takes the first matching entry. A
                // pressed, selected tab shows the pressed drawable, and the empty set must come
                // last since it matches every state.
                state.AddState(new int[] { Android.Resource.Attribute.StatePressed }, _pressed);
                state.AddState(new int[] { Android.Resource.Attribute.StateSelected }, _selected);
                state.AddState(new int[] { }, _normal);

                Control.SetBackground(state);

                // Applies the current IsSelected right away, because PropertyChanged reports only
                // later changes.
                UpdateSelected(button);
            }
		}

        private void Button_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(TabButton.IsSelected))
            {
                UpdateSelected(sender as TabButton);
            }
        }

        private void UpdateSelected(TabButton button)
        {
            // Setting Selected changes the view's drawable state, which makes the state list
            // switch between the selected and normal entries.
            Control.Selected = button.IsSelected;
        }

        /// <summary>
        /// Unhooks the PropertyChanged handler on the first disposing call while Element is still
        /// set, so the element no longer references this renderer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing && Element != null)
                {
                    (Element as TabButton).PropertyChanged -= Button_PropertyChanged;
                }
                disposedValue = true;
            }

            base.Dispose(disposing);
        }
    }
}
