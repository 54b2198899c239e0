/*
 * Exposes a CustomWebView's JavaScriptProxy to page scripts as a JavaScript interface named PROXY.
 * The mapper runs MapJavaScriptProxy when the proxy property changes, and ConnectHandler runs it
 * again once the platform view exists. A null proxy removes the interface. The
 * hasJavascriptInterface flag records whether one was added, so a removal on replace, clear or
 * disconnect only calls into the WebView when needed.
 */
using Android.Views;
using Android.Webkit;
using DalveTra.MeteoStation.Mobile.Platform;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;
using CustomWebView = DalveTra.MeteoStation.Mobile.UI.CustomWebView;

namespace DalveTra.MeteoStation.Mobile.Droid.UI;

public class CustomWebViewHandler : WebViewHandler
{
    public CustomWebViewHandler() : base(PropertyMapper)
    {
    }

    public CustomWebViewHandler(IPropertyMapper mapper, CommandMapper commandMapper = null) : base(mapper, commandMapper)
    {
    }

    /// <summary>
    /// This mapper is built on the stock web view mapper and only adds
    /// JavaScriptProxy.
    /// </summary>
    public static new IPropertyMapper<CustomWebView, CustomWebViewHandler> PropertyMapper = new PropertyMapper<CustomWebView, CustomWebViewHandler>(WebViewHandler.Mapper)
    {
        [nameof(CustomWebView.JavaScriptProxy)] = MapJavaScriptProxy,
    };

    const string JavascriptInterfaceName = "PROXY";

    bool hasJavascriptInterface = false;

    protected override void ConnectHandler(WebView platformView)
    {
        base.ConnectHandler(platformView);
        // Applies the current proxy now that base.ConnectHandler has run. A virtual view that is
        // not a CustomWebView counts as having no proxy, which takes the removal branch.
        MapJavaScriptProxy(this, VirtualView as CustomWebView);
    }

    protected override void DisconnectHandler(WebView platformView)
    {
        // The PROXY name is unregistered before the base handler disconnects the WebView.
        RemoveJavascriptInterface();
        base.DisconnectHandler(platformView);
    }

    public static void MapJavaScriptProxy(CustomWebViewHandler handler, CustomWebView? element)
    {
        if (element?.JavaScriptProxy is not null)
            handler.AddJavascriptInterface(element.JavaScriptProxy);
        else
            handler.RemoveJavascriptInterface();
    }

    void AddJavascriptInterface(IJavaScriptProxy proxy)
    {
        // The previous interface is removed first, so setting a new proxy leaves only that proxy
        // under the shared name.
        RemoveJavascriptInterface();

        hasJavascriptInterface = true;

        PlatformView?.AddJavascriptInterface((proxy as Java.Lang.Object)!, JavascriptInterfaceName);
    }

    void RemoveJavascriptInterface()
    {
        if (hasJavascriptInterface)
        {
            hasJavascriptInterface = false;

            if (PlatformView is not null)
                PlatformView.RemoveJavascriptInterface(JavascriptInterfaceName);
        }
    }
}
