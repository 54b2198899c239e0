/*
 * Android remote-views service, which only callers holding the BIND_REMOTEVIEWS permission can
 * bind, registered under a fixed Java class name. It hands each binding request a new
 * CurrentFactory, which builds the widget's collection views.
 */
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using static Android.Views.View;

namespace DalveTra.MeteoStation.Mobile.Droid;

[Service(Permission = "android.permission.BIND_REMOTEVIEWS")]
[Register("biz.dalvetra.meteobot.CurrentService")]
public class CurrentService : RemoteViewsService
{
    /// <summary>
    /// The factory gets the application context rather than the service itself, along with the
    /// request intent as received.
    /// </summary>
    public override IRemoteViewsFactory? OnGetViewFactory(Intent? intent)
    {
        return new CurrentFactory(ApplicationContext, intent);
    }
}
