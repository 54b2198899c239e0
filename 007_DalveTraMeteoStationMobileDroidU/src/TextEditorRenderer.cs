/*
 * Styles a Forms Editor that is a TextEditor. It loads the element's font family from assets,
 * draws a filled background with a border and a density-scaled corner radius, and aligns text to
 * the top. ReadOnlyTextEditorRenderer derives from this class and runs this styling first.
 */
using System.ComponentModel;

using Android.Content;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using DalveTra.MeteoStation.Mobile.Droid;
using DalveTra.MeteoStation.Mobile.UI;
using DalveTra.MeteoStation.Mobile.Droid.Extensions;

using Java.Lang;

using DalveTra.MeteoStation.Mobile.Droid.Platform;

namespace  DalveTra.MeteoStation.Mobile.Droid.UI
{
	public class TextEditorRenderer : EditorRenderer
	{
		public TextEditorRenderer(Context context) : base(context)
		{
		}

		GradientDrawable _normal;

		protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
		{
			base.OnElementChanged(e);

			if (Control != null && e.NewElement != null)
			{
				// The cast throws for an Editor that is not a TextEditor.
				var entry = (DalveTra.MeteoStation.Mobile.UI.TextEditor)e.NewElement;

				Control.Typeface = ETypeface.CreateFromAsset(Context, Element.FontFamily);

				_normal = new GradientDrawable();
				_normal.SetColor(entry.BackgroundColor.ToAndroid());
				_normal.SetStroke(entry.BorderWidth, entry.BorderColor.ToAndroid());
				// The radius is multiplied by density, e.g. 4 at density 3 gives 12 pixels;
				// BorderWidth is passed unscaled.
				_normal.SetCornerRadius(entry.BorderRadius * Setup.DisplayDensity);

				Control.SetBackground(_normal);

				// Top gravity starts multi-line text at the top of the box.
				Control.Gravity = GravityFlags.Top;
			}
		}
	}
}
