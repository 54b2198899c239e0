/*
 * Android search bar renderer that, once the native search view exists, hides its magnifier icon
 * and aligns the query text to the start edge. Both inner views are looked up by their framework
 * resource ids.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Views;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class CustomSearchBarRenderer : SearchBarRenderer
    {
        public CustomSearchBarRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                int magId = Context.Resources.GetIdentifier("android:id/search_mag_icon", null, null);
                ImageView magImage = Control.FindViewById<ImageView>(magId);
                magImage.SetImageDrawable(null);
                // Zero-size layout parameters also remove the space the icon's view would still
                // take up in the row.
                magImage.LayoutParameters = new LinearLayout.LayoutParams(0, 0);

                int id = this.Resources.GetIdentifier("android:id/search_src_text", null, null);
                (Control.FindViewById(id) as EditText).TextAlignment = Android.Views.TextAlignment.ViewStart;
            }
        }
    }
}
