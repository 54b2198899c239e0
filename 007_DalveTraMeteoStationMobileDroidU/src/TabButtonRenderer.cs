/*
 * Renders a TabButton with flat backgrounds for its normal, pressed and selected states and keeps
 * the native selected flag in step with the element's IsSelected property. OnElementChanged builds
 * the three drawables, subscribes to PropertyChanged and applies the current selection. The
 * handler applies later selection changes, and Dispose unsubscribes from the element attached at
 * that time.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using DalveTra.MeteoStation.Mobile.UI;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DalveTra.MeteoStation.Mobile.Droid.UI;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
	public class TabButtonRenderer : CustomButtonRenderer
	{
		public TabButtonRenderer(Context context) : base(context)
		{
		}

		GradientDrawable _normal;
		GradientDrawable _pressed;
		GradientDrawable _selected;

		protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
		{
			base.OnElementChanged(e);

			if (Control != null && e.NewElement != null)
			{
				var button = e.NewElement as TabButton;
				// The unsubscribe in Dispose covers only the element attached when Dispose runs.
				button.PropertyChanged += Button_PropertyChanged;

				var backgroundColor = button.BackgroundColor.ToAndroid();
				var borderColor = ((Button)button).BorderColor.ToAndroid();

				_normal = new GradientDrawable();
				_normal.SetColor(backgroundColor);
				_normal.SetStroke(0, Android.Graphics.Color.Transparent);
				_normal.SetCornerRadius(0f);

				_pressed = new GradientDrawable(
					GradientDrawable.Orientation.TopBottom,
						new int[] { backgroundColor, borderColor });

				_pressed.SetStroke(0, Android.Graphics.Color.Transparent);
				_pressed.SetCornerRadius(0f);

				// Five background stops then one border stop, spaced evenly, so the border color
				// fades in only over the bottom fifth.
				_selected = new GradientDrawable(
					GradientDrawable.Orientation.TopBottom,
						new int[] { backgroundColor, backgroundColor, backgroundColor, backgroundColor, backgroundColor, borderColor });

				_selected.SetStroke(0, Android.Graphics.Color.Transparent);
				_selected.SetCornerRadius(0f);

				// Pressed comes before selected, so a selected tab shows the pressed look while
				// touched; the empty set is last as the fallback.
				var state = new StateListDrawable();
				state.AddState(new[] { Android.Resource.Attribute.StatePressed }, _pressed);
				state.AddState(new[] { Android.Resource.Attribute.StateSelected }, _selected);
				state.AddState(new int[0], _normal);

				Control.SetBackground(state);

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
			// Setting the native Selected flag makes the StateListDrawable switch to or from the
			// selected entry.
			Control.Selected = button.IsSelected;
		}

		bool disposedValue = false;

		protected override void Dispose(bool disposing)
		{
			// The flag makes a second Dispose call skip the unsubscribe.
			if (!disposedValue)
			{
				if (disposing)
				{
					if (Element != null)
					{
						(Element as TabButton).PropertyChanged -= Button_PropertyChanged;
					}
				}

				disposedValue = true;
			}

			base.Dispose(disposing);
		}
	}
}
