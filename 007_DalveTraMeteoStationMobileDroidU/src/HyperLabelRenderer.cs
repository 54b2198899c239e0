/*
 * Shows a label's text underlined. After the base renderer has set up the control, its text is
 * wrapped in u tags and parsed as HTML. This happens only when the element changes, and any markup
 * already in the text is parsed as well.
 */
using Android.Content;
using Xamarin.Forms.Platform.Android;
using Label = Xamarin.Forms.Label;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class HyperLabelRenderer : CustomLabelRenderer
    {
        public HyperLabelRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            UpdateText(Control.Text);
        }

        private void UpdateText(string text)
        {
            string hyperlink = "<u>" + text + "</u>";
            Android.Text.ISpanned urlText;
            // From API 24 the overload that takes options is used in legacy mode; older versions
            // use the single-argument form.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.N)
            {
                urlText = Android.Text.Html.FromHtml(hyperlink, Android.Text.FromHtmlOptions.ModeLegacy);
            }
            else
            {
                urlText = Android.Text.Html.FromHtml(hyperlink);
            }
            Control.SetText(urlText, Android.Widget.TextView.BufferType.Normal);
        }
    }
}
