/*
 * Styles the native editor of a TextEditor when a new element is attached. It applies a typeface
 * from ETypeface.CreateFromAsset using the element's FontFamily, a filled, stroked and rounded
 * background, and top-aligned text.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;

using DalveTra.MeteoStation.Mobile.Droid.Extensions;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.UI;
using Android.Widget;

[assembly: ExportRenderer(typeof(TextEditor), typeof(DalveTra.MeteoStation.Mobile.Droid.UI.TextEditorRenderer))]
namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class TextEditorRenderer : EditorRenderer
    {
        private GradientDrawable _normal;
        
        public TextEditorRenderer(Context context) : base(context)
        {}

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
		{
			base.OnElementChanged(e);

            if (Control != null && e.NewElement != null)
            {
                var EditorView = (TextEditor)e.NewElement;

                Control.Typeface = ETypeface.CreateFromAsset(Context, Element.FontFamily);

                _normal = new GradientDrawable();
                _normal.SetColor(EditorView.BackgroundColor.ToAndroid());
                // BorderWidth is passed to SetStroke as pixels without scaling. BorderRadius is
                // multiplied by density, e.g. a radius of 4 at density 2.0 gives 8 px.
                _normal.SetStroke(EditorView.BorderWidth, EditorView.BorderColor.ToAndroid());
                _normal.SetCornerRadius(EditorView.BorderRadius * Setup.DisplayDensity); 

                Control.SetBackground(_normal);

                // Keeps text starting at the top of a tall, multi-line editor.
                Control.Gravity = GravityFlags.Top;
            }
        }
    }
}
