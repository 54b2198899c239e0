/*
 * Paints the tab bar with a vertical three-stop gradient: the outer color at top and bottom, and
 * the inner color in the middle. Both colors come from the shared TabBar type.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

using DalveTra.MeteoStation.Mobile.UI;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TabBar), typeof(DalveTra.MeteoStation.Mobile.Droid.UI.TabBarRenderer))]

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class TabBarRenderer : VisualElementRenderer<TabBar>
    {
        GradientDrawable gradientDrawable;

        /// <summary>
        /// These colors are converted once for the type in static initializers, so every tab bar
        /// renderer shares the same Android colors.
        /// </summary>
        static readonly Color outerColor = TabBar.SeparatorOuterColor.ToAndroid();
        static readonly Color innerColor = TabBar.SeparatorInnerColor.ToAndroid();

        public TabBarRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TabBar> e)
        {
            base.OnElementChanged(e);

            if (ViewGroup != null)
            {
                gradientDrawable = new GradientDrawable(GradientDrawable.Orientation.TopBottom, new int[] { outerColor, innerColor, outerColor });
                ViewGroup.SetBackground(gradientDrawable);
            }
        }
    }
}
