/*
 * Draws a BoxView as a filled rounded rectangle in the element's BackgroundColor. The drawable is
 * built whenever a new element is attached.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.UI;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class RoundBoxViewRenderer : BoxRenderer
    {
        private GradientDrawable _normal;
        /// <summary>
        /// Six units converted to pixels and truncated to int, e.g. 6 × density 2.0 = 12 px. It is
        /// computed once per renderer from Setup.DisplayDensity.
        /// </summary>
        private readonly int radius = (int)((float)6 * Setup.DisplayDensity);

		public RoundBoxViewRenderer(Context context) : base(context)
		{}

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.BoxView> e)
        {
            base.OnElementChanged(e);

            if (ViewGroup != null && e.NewElement != null)
            {
                var boxView = e.NewElement;
                _normal = new GradientDrawable();
                _normal.SetColor(boxView.BackgroundColor.ToAndroid());
                _normal.SetStroke(0, Android.Graphics.Color.Transparent);
                _normal.SetCornerRadius(radius);
                ViewGroup.SetBackground(_normal);
            }
        }
    }
}
