/*
 * Bridge between page script and app code, with Loading, Loaded and named Event notifications, the
 * matching On entry points, and a Log method.
 */
using DalveTra.MeteoStation.Mobile.Events;
using System;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IJavaScriptProxy
    {
        event EventHandler Loading;
        event EventHandler Loaded;
        event JavaScriptEventHandler Event;
        
        void OnLoading();
        void OnLoaded();
        void OnEvent(string name, string data);
        void Log(string text);
    }
}
