/*
 * Shows a label's text as superscript by wrapping it in an HTML sup tag and setting the parsed
 * text on the native TextView.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DalveTra.MeteoStation.Mobile.Droid.UI;
using DalveTra.MeteoStation.Mobile.Extensions;
using Android.Text;
using Android.Widget;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
	public class SuperLabelRenderer : CustomLabelRenderer
	{
		public SuperLabelRenderer(Android.Content.Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged(e);

			// The text is not escaped, so any markup characters in it are parsed as HTML too.
			var text = "<sup>" + Control.Text + "</sup>";

			ISpanned sp;

			//if device is Android 7 (version code 24) or above
			if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.N)
			{
				// ModeLegacy selects the same parsing as the one-argument call used below.
				sp = Html.FromHtml(text, FromHtmlOptions.ModeLegacy);
			}
			else
			{
				 sp = Html.FromHtml(text);
			}
			Control.SetText(sp, TextView.BufferType.Normal);
		}
	}
}
