/*
 * Draws a label's text underlined: after the base renderer sets up the native TextView, the text
 * it shows is wrapped in underline tags, parsed as HTML and put back as a spanned string.
 */
#region

using Android.Content;
using Xamarin.Forms.Platform.Android;
using Label = Xamarin.Forms.Label;
using Android.Text;
using Android.OS;
using Android.Widget;
using Xamarin.Essentials;

#endregion

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class HyperLabelRenderer : Droid.CustomLabelRenderer
    {
        public HyperLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            // Reads the text from the native control, as set by the base renderer.
            UpdateText(Control.Text);
        }

        private void UpdateText(string text)
        {
            var htmlString = "<u>" + text + "</u>";

            ISpanned spanned;
            // From API 24 FromHtml takes a mode, and legacy mode is used; older versions only have
            // the one-argument overload.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N) spanned = Html.FromHtml(htmlString, FromHtmlOptions.ModeLegacy);
            else spanned                                  = Html.FromHtml(htmlString);

            Control.SetText(spanned, TextView.BufferType.Normal);
        }
    }
}
