/*
 * Android web view renderer that exposes an attached CustomWebView's JavaScriptProxy to page
 * scripts through the native WebView's JavaScript interface. It keeps a reference to the attached
 * element and drops it on disposal.
 */
using Android.Content;
using System;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using DalveTra.MeteoStation.Mobile.UI;
using Java.Lang;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class CustomWebViewRenderer : WebViewRenderer
    {
        public CustomWebViewRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                webView = e.NewElement as CustomWebView;
                if (webView.JavaScriptProxy != null)
                {
                    // Scripts in loaded pages reach the proxy as the global PROXY object, and the
                    // bridge needs it to be a Java.Lang.Object.
                    Control.AddJavascriptInterface(webView.JavaScriptProxy as Java.Lang.Object, "PROXY");
                }
            }
        }

        private CustomWebView webView;

        /// <summary>
        /// Guards the clean-up so the reference is cleared once, while the base Dispose still runs
        /// on every call.
        /// </summary>
        private bool disposedValue = false;
        protected override void Dispose(bool disposing)
        {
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
