/*
 * Checks the home-screen widget's row factory from start to finish. A widget is placed, and its
 * chosen station is saved by reflection through the widget's non-public preference manager. The
 * CurrentService factory is then asked for rows, which it fills from the server.
 */
using System.Reflection;
using Android.Appwidget;
using Android.Content;
using DalveTra.MeteoStation.Mobile.Droid;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.Widget;

namespace DalveTra.MeteoStation.Tests;

/// <summary>The home-screen widget (005): its rows filled from the server through the widget's own service.</summary>
[Collection("app")]
public class WidgetTests
{
    public WidgetTests(AppFixture app)
    {
    }

    [Fact]
    public async Task WidgetRowShowsTheChosenStation()
    {
        await UserPreferencesService.GetInstanceAsync();
        await IdentityServiceHelper.SaveTokenAsync("seed-installation-token");
        var context = Android.App.Application.Context;
        // PlaceWidget gives the id that both the saved preference and the intent below use.
        var widgetId = AppWidgetManager.GetInstance(context).PlaceWidget(new ComponentName(context, typeof(CurrentWidget)));
        // what the widget's configuration screen saves when station 101 is picked
        typeof(CurrentWidget).Assembly.GetType("DalveTra.MeteoStation.Mobile.Droid.CurrentPreferenceManager")!
            .GetMethod("SavePreference", BindingFlags.Static | BindingFlags.NonPublic)!
            .Invoke(null, new object[] { context, widgetId, new CurrentSetting { Devices = new[] { 101 } }, true });

        // The factory finds its widget by the id carried in the intent extra.
        var intent = new Intent();
        intent.PutExtra(AppWidgetManager.ExtraAppwidgetId, widgetId);
        var rows = new CurrentService().OnGetViewFactory(intent)!;
        rows.OnDataSetChanged(); // the host asks for fresh rows

        // One station was chosen, so there is one row.
        Assert.Equal(1, rows.Count);
        Assert.Equal("North field", rows.GetViewAt(0).Texts[Resource.Id.appwidget_location_name]);
    }
}
