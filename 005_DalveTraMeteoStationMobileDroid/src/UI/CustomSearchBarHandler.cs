/*
 * Adjusts the AndroidX SearchView behind MAUI search bars once the base handler has connected it.
 * It hides and collapses the magnifier icon, then aligns the query text to the start edge of the
 * layout direction.
 */
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using SearchView = AndroidX.AppCompat.Widget.SearchView;
using Microsoft.Maui.Handlers;
using Microsoft.Maui;

namespace DalveTra.MeteoStation.Mobile.Droid.UI;

public class CustomSearchBarHandler : SearchBarHandler
{
    public CustomSearchBarHandler() : base(Mapper)
    {
    }

    public CustomSearchBarHandler(IPropertyMapper mapper, CommandMapper? commandMapper = null) : base(mapper, commandMapper)
    {
    }

    protected override void ConnectHandler(SearchView platformView)
    {
        base.ConnectHandler(platformView);

        // Child views are found by resource name in the app package at runtime. A null lookup
        // result skips that step and does not fail.
        var magIconId = Context.Resources.GetIdentifier("search_mag_icon", "id", Context.PackageName);
        var magIcon = platformView.FindViewById<ImageView>(magIconId);

        if (magIcon != null)
        {
            magIcon.SetImageDrawable(null);
            // Zero width and height make the icon take no space at all, on top of showing no
            // image.
            magIcon.LayoutParameters = new LinearLayout.LayoutParams(0, 0);
        }

        var textSearchId = Context.Resources.GetIdentifier("search_src_text", "id", Context.PackageName);
        var textSearch = platformView.FindViewById<EditText>(textSearchId);

        if (textSearch != null)
        {
            textSearch.TextAlignment = Android.Views.TextAlignment.ViewStart;
        }
    }
}
