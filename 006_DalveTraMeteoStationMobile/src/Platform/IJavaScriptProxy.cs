/*
 * JavaScript bridge contract: Loading, Loaded and a JavaScriptEventHandler event, matching On
 * methods, one of which takes string data, and a log call.
 */
using System;
using DalveTra.MeteoStation.Mobile.Events;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface IJavaScriptProxy
    {
        event EventHandler Loading;
        event EventHandler Loaded;
        event JavaScriptEventHandler Event;

        void OnLoading();
        void OnLoaded();
        void OnEvent(string data);
        void Log(string data);
    }
}
