/*
 * A native edit text whose paste actions can be filtered through FilterPasteRegex. When no regex
 * is set, every context-menu action goes to the base view.
 */
using System.Text.RegularExpressions;

using Android.Content;
using Android.Text;
using Android.Views.InputMethods;

using DalveTra.MeteoStation.Mobile.UI;

using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TextEntry), typeof(DalveTra.MeteoStation.Mobile.Droid.UI.TextEntryRenderer))]

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class TextEntry : FormsEditText
    {
        public Regex FilterPasteRegex { get; set; }

        public TextEntry(Context context) : base(context)
        { }

        public override bool OnTextContextMenuItem(int id)
        {
            bool handled = false;

            if (FilterPasteRegex != null)
            {
                if (id == Android.Resource.Id.Paste || id == Android.Resource.Id.PasteAsPlainText)
                {
                    // Once a regex is set, paste is always marked handled, even with no clipboard
                    // text or no match, so the base paste never runs. On a match, the first
                    // matching substring replaces the whole text, e.g. the pattern \d+ on
                    // ab123cd45 sets the text to 123.
                    var clipboard = Android.Content.ClipboardManager.FromContext(Context);
                    if (clipboard.HasText)
                    {
                        var match = FilterPasteRegex.Match(clipboard.Text);
                        if (match.Success)
                        {
                            Text = match.Value;
                        }
                    }

                    handled = true;
                }
            }

            if (!handled)
            {
                handled = base.OnTextContextMenuItem(id);
            }

            return handled;
        }
    }
}
