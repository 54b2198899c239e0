/*
 * Gives a RoundLabel a filled rounded background and padding that follow its bindable properties.
 * OnElementChanged creates the background drawable from RoundBackgroundColor, applies corner
 * radius and padding, and sets it on the control. OnElementPropertyChanged then reapplies the
 * radius or padding when those properties change. UpdateCornerRadius needs the drawable that
 * OnElementChanged creates.
 */
using System.ComponentModel;

using Android.Content;
using Android.Graphics.Drawables;

using Java.Lang;

using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.UI;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
	public class RoundLabelRenderer : CustomLabelRenderer
	{
		public RoundLabelRenderer(Context context) : base(context)
		{
		}

		GradientDrawable _background;
		
		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged(e);

			if(e.NewElement != null)
			{
				var roundLabel = e.NewElement as RoundLabel;

				// The drawable is built only once per renderer, so a later element keeps the first
				// element's colors; radius and padding are still reapplied below.
				if (_background == null)
				{
					_background = new GradientDrawable();
					_background.SetShape(ShapeType.Rectangle);
					_background.SetColor(roundLabel.RoundBackgroundColor.ToAndroid());
					// The 1-pixel stroke uses the fill color, so it blends into the fill rather
					// than showing as a separate border.
					_background.SetStroke(1, roundLabel.RoundBackgroundColor.ToAndroid());
				}

				UpdateCornerRadius(roundLabel.CornerRadius);
				UpdatePadding(roundLabel.Padding);

				Control.SetBackground(_background);
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == RoundLabel.CornerRadiusProperty.PropertyName)
			{
				UpdateCornerRadius((sender as RoundLabel).CornerRadius);
			}

			if (e.PropertyName == RoundLabel.PaddingProperty.PropertyName)
			{
				UpdatePadding((sender as RoundLabel).Padding);
			}
		}

		/// <summary>
		/// The radius is multiplied by density, e.g. 8 at density 2 gives 16 pixels.
		/// </summary>
		void UpdateCornerRadius(int radius)
		{
			_background.SetCornerRadius(radius * Setup.DisplayDensity);
		}

		void UpdatePadding(Thickness padding)
		{
			// Each side is scaled and truncated on its own, e.g. 5 at density 1.5 gives 7.
			Control.SetPadding(
				(int)(Setup.DisplayDensity * padding.Left),
				(int)(Setup.DisplayDensity * padding.Top),
				(int)(Setup.DisplayDensity * padding.Right),
				(int)(Setup.DisplayDensity * padding.Bottom));
		}
	}
}
