// Stand-in for the page loading of MAUI's Android web view handler: a web view given a source reports it as loaded (no script runs).
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;

namespace Microsoft.Maui
{
    /// <summary>
    /// On a phone the web view's handler loads the source and the control raises Navigated; here a
    /// web view in the app's tree raises it once its source is set.
    /// </summary>
    static class HeadlessWebViews
    {
        public static void OnDescendantAdded(object sender, ElementEventArgs e)
        {
            if (e.Element is WebView webView)
            {
                webView.PropertyChanged += (s, a) =>
                {
                    if (a.PropertyName == WebView.SourceProperty.PropertyName)
                        Loaded(webView);
                };
                Loaded(webView);
            }
        }

        static void Loaded(WebView webView)
        {
            var source = webView.Source;
            if (source == null)
                return;
            var url = (source as UrlWebViewSource)?.Url ?? (source as HtmlWebViewSource)?.BaseUrl;
            UiLoop.Post(() => ((IWebViewController)webView).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Success)));
        }
    }
}
