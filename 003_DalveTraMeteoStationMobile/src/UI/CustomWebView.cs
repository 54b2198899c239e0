using DalveTra.MeteoStation.Mobile.Platform;

namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// A web view whose page can call back into the app through <see cref="JavaScriptProxy"/> (the
/// platform's proxy, handed to the page by the platform handler).
/// </summary>
public class CustomWebView : WebView
{
    public static readonly BindableProperty JavaScriptProxyProperty = BindableProperty.Create(nameof(JavaScriptProxy), typeof(IJavaScriptProxy), typeof(CustomWebView), null);

    public IJavaScriptProxy JavaScriptProxy
    {
        get => (IJavaScriptProxy)GetValue(JavaScriptProxyProperty);
        set => SetValue(JavaScriptProxyProperty, value);
    }

    /// <summary>
    /// The page may scroll inside the view.
    /// </summary>
    public bool AllowScroll { get; set; }

    public CustomWebView()
    {
        // A proxy of its own for each view, so events of one chart never reach another.
        JavaScriptProxy = DependencyService.Get<IJavaScriptProxy>(DependencyFetchTarget.NewInstance);
    }
}
