/*
 * Paints a TabBar's background as a top-to-bottom gradient from the outer separator color to the
 * inner one and back, using colors read from TabBar's static values.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using DalveTra.MeteoStation.Mobile.UI;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DalveTra.MeteoStation.Mobile.Droid.UI;
using Android.Widget;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
	public class TabBarRenderer : VisualElementRenderer<TabBar>
	{
		/// <summary>
		/// Static readonly, so the colors are converted once, when the class is first used, and
		/// later changes to TabBar's values are not picked up.
		/// </summary>
		private static readonly Android.Graphics.Color outerColor = TabBar.SeparatorOuterColor.ToAndroid();
		private static readonly Android.Graphics.Color innerColor = TabBar.SeparatorInnerColor.ToAndroid();

		GradientDrawable gradientDrawable;

		public TabBarRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<TabBar> e)
		{
			base.OnElementChanged(e);

			if (ViewGroup != null)
			{
				var tabBar = e.NewElement;
				
				// The three stops are spread evenly, so the inner color sits at mid-height.
				gradientDrawable = new GradientDrawable(
					GradientDrawable.Orientation.TopBottom,
					new int[] { outerColor, innerColor, outerColor });

				ViewGroup.SetBackground(gradientDrawable);
			}
		}
	}
}
