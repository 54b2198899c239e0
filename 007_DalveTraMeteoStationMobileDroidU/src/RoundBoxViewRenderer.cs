/*
 * Draws a BoxView as a rectangle with rounded corners filled with its background color, by setting
 * a GradientDrawable as the view's background whenever a new element is attached.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Java.Lang;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DalveTra.MeteoStation.Mobile.Droid.UI

{
    public class RoundBoxViewRenderer : BoxRenderer
    {
        public RoundBoxViewRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Six units scaled by display density and truncated, e.g. 6 × 2.0 gives 12 pixels;
        /// computed once when the renderer is created.
        /// </summary>
        readonly int radius = (int)(6f * Setup.DisplayDensity);

        GradientDrawable _normal;

        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);

            if (ViewGroup != null && e.NewElement != null)
            {
                var boxview = e.NewElement;

                _normal = new GradientDrawable();
                _normal.SetColor(boxview.BackgroundColor.ToAndroid());
                _normal.SetStroke(0, Android.Graphics.Color.Transparent);
                _normal.SetCornerRadius(radius);

                ViewGroup.SetBackground(_normal);
            }
        }
    }
}
