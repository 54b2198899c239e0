/*
 * Restyles the native search bar behind a Forms SearchBar: once the native control exists, it
 * hides the built-in magnifier icon and aligns the query text to the start of the view.
 */
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using DalveTra.MeteoStation.Mobile.Droid.UI;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Views;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class CustomSearchBarRenderer : SearchBarRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // The icon and the text field are child views inside the platform search view, so
                // they are found through the framework's own resource ids looked up by name.
                var searchImgId = Context.Resources.GetIdentifier("android:id/search_mag_icon", null, null);
                var searchImgIcon = Control.FindViewById<ImageView>(searchImgId);

                searchImgIcon.SetImageDrawable(null);
                // Clearing the drawable alone leaves the view's slot in place; a zero by zero
                // layout also removes the space it takes.
                searchImgIcon.LayoutParameters = new LinearLayout.LayoutParams(0, 0);

                var searchTextId = this.Resources.GetIdentifier("android:id/search_src_text", null, null);
                var textView = Control.FindViewById(searchTextId) as EditText;
                textView.TextAlignment = Android.Views.TextAlignment.ViewStart;
            }
        }
    }
}
