/*
 * Edit text that can restrict pasted content. When FilterPasteRegex is set, a paste replaces the
 * whole text with the first regex match found in the clipboard. If nothing matches, the text stays
 * unchanged.
 */
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Widget;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Android.Util;
using Android.Text;
using Android.Views;
using AndroidX.AppCompat.Widget;
using System.Text.RegularExpressions;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class TextEntry : FormsEditText
    {
        public Regex FilterPasteRegex { get; set; }

        public TextEntry(Context context) : base(context)
        {
        }

        public override bool OnTextContextMenuItem(int id)
        {
            var filterPaste = false;

            // Paste and paste-as-plain-text are both intercepted and reported as handled, even
            // when the clipboard holds no text, so the base paste never runs for them. Other menu
            // ids go to the base.
            if (FilterPasteRegex != null && (id == Android.Resource.Id.Paste || id == Android.Resource.Id.PasteAsPlainText))
            {
                var clipboard = Android.Text.ClipboardManager.FromContext(Context);
                if (clipboard.HasText)
                {
                    var match = FilterPasteRegex.Match(clipboard.Text);
                    if (match.Success)
                    {
                        Text = match.Value;
                    }
                }
                filterPaste = true;
            }

            if (!filterPaste)
                filterPaste = base.OnTextContextMenuItem(id);
            
            return filterPaste;
        }
    }
}
