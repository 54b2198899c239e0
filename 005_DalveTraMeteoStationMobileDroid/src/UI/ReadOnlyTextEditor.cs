/*
 * Text entry view that always reports suggestions as disabled. The read-only editor handler
 * creates it as its platform view.
 */
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class ReadOnlyTextEditor : TextEntry
    {
        public ReadOnlyTextEditor(Context context)
            : base(context)
        {
        }

        public override bool IsSuggestionsEnabled
        {
            get
            {
                return false;
            }
        }
    }
}
