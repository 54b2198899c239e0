/*
 * Gives a RoundLabel a rectangular background filled and stroked in its RoundBackgroundColor, with
 * corner radius and padding taken from the element and updated in place when those properties
 * change. The drawable is built only while the field is null, so its colors come from the first
 * element this renderer sees.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.UI;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class RoundLabelRenderer : CustomLabelRenderer
    {
        private GradientDrawable _background;

        public RoundLabelRenderer(Context context) : base(context)
        {}

		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged(e);

            if(e.NewElement != null)
            {
                // Precondition: the element must be a RoundLabel. The as cast yields null for any
                // other Label.
                var RoundLabel = e.NewElement as RoundLabel;

                if (_background == null)
                {
                    _background = new GradientDrawable();
                    _background.SetShape(ShapeType.Rectangle);
                    _background.SetColor(RoundLabel.RoundBackgroundColor.ToAndroid());
                    // A 1 px stroke in the fill color, so the border blends into the fill.
                    _background.SetStroke(1, RoundLabel.RoundBackgroundColor.ToAndroid());
                }

                UpdateCornerRadius(RoundLabel.CornerRadius);
                UpdatePadding(RoundLabel.Padding);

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

        private void UpdateCornerRadius(int radius)
        {
            // Radius is given in Forms units, e.g. 8 × density 2.5 = 20 px.
            _background.SetCornerRadius(radius * Setup.DisplayDensity);
        }

        private void UpdatePadding(Thickness padding)
        {
            // Each side is scaled by density and truncated, e.g. Left 10 at density 2.75 gives 27
            // px.
            Control.SetPadding((int)(Setup.DisplayDensity * padding.Left), (int)(Setup.DisplayDensity * padding.Top), (int)(Setup.DisplayDensity * padding.Right), (int)(Setup.DisplayDensity * padding.Bottom));
        }
    }
}
