/*
 * Shows a label's text as superscript when the element is attached. It wraps the native text in a
 * sup tag and parses it with Html.FromHtml.
 */
using Android.Content;
using Android.OS;
using Android.Text;
using DalveTra.MeteoStation.Mobile.UI;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class SuperLabelRenderer : CustomLabelRenderer
    {
        public SuperLabelRenderer(Context context) : base(context)
        {}

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            string htmlText = "<sup>" + Control.Text + "</sup>";
            ISpanned formattedHTML;
            // The overload that takes flags exists only from API 24. Legacy mode matches the
            // behavior of the older single-argument call used below.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                formattedHTML = Html.FromHtml(htmlText, FromHtmlOptions.ModeLegacy);
            }
            else
            {
                formattedHTML = Html.FromHtml(htmlText);
            }
            Control.SetText(formattedHTML, Android.Widget.TextView.BufferType.Normal);
        }
    }
}
