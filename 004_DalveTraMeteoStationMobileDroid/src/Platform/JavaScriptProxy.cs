/*
 * Object exposed to a WebView's JavaScript so page scripts can report loading, loaded and named
 * events, with optional string data, back to .NET.
 */
using Android.Webkit;
using Java.Interop;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Platform;
using System;
using Microsoft.Maui.ApplicationModel;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class JavaScriptProxy : Java.Lang.Object, IJavaScriptProxy
    {
        public event EventHandler Loaded;
        public event EventHandler Loading;
        public event JavaScriptEventHandler Event;

        /// <summary>
        /// Export and JavascriptInterface make the method callable from page script. Such calls
        /// arrive on a WebView background thread, so each handler is posted to the main thread
        /// before its event is raised.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public void OnLoaded()
        {
            MainThread.BeginInvokeOnMainThread(() => {
                Loaded?.Invoke(this, EventArgs.Empty);
            });
        }

        [Export]
        [JavascriptInterface]
        public void OnLoading()
        {
            MainThread.BeginInvokeOnMainThread(() => {
                Loading?.Invoke(this, EventArgs.Empty);
            });
        }

        [Export]
        [JavascriptInterface]
        public void OnEvent(string name)
        {
            MainThread.BeginInvokeOnMainThread(() => {
                Event?.Invoke(this, new JavaScriptEventArgs(name));
            });
        }

        [Export]
        [JavascriptInterface]
        public void OnEvent(string name, string data)
        {
            MainThread.BeginInvokeOnMainThread(() => {
                Event?.Invoke(this, new JavaScriptEventArgs(name, data));
            });
        }

        /// <summary>
        /// Log messages from script are accepted and dropped.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public void Log(string text)
        {
        }
    }
}
