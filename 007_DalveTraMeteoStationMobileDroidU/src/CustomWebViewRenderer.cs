/*
 * Renders a CustomWebView and, when the element supplies a JavaScriptProxy, exposes it to page
 * scripts under the name PROXY. Dispose drops the element reference once.
 */
using Java.Lang;
using DalveTra.MeteoStation.Mobile.Droid.UI;
using DalveTra.MeteoStation.Mobile.UI;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomWebView), typeof(CustomWebViewRenderer))]

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class CustomWebViewRenderer : WebViewRenderer
    {
        private CustomWebView webView;
        private bool disposedValue;

        public CustomWebViewRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                webView = e.NewElement as CustomWebView;

                if (webView.JavaScriptProxy != null)
                {                    
                    // AddJavascriptInterface takes a Java object, hence the cast; scripts reach it
                    // as window.PROXY.
                    Control.AddJavascriptInterface(webView.JavaScriptProxy as Object, "PROXY");
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // disposedValue keeps the reference clearing to a single run, while base.Dispose still
            // runs on every call.
            if (!disposedValue)
            {
                if (disposing)
                {
                    webView = null;
                }

                disposedValue = true;
            }

            base.Dispose(disposing);
        }
    }
}
