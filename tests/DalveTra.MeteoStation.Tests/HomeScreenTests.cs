/*
 * Drives the app's Android entry points that start outside its pages, each on the fixture's UI
 * thread: the widget configuration activity, the Firebase message handler and the splash activity.
 * The widget test signs in, stores the server's stations for the widget, places a widget, then
 * clicks through the configurator's pager using its own list and buttons and checks the chosen
 * station id saved under the widget id. The push test feeds a RemoteMessage to the messaging
 * service until a notification is posted. The splash test waits for the splash to finish and leave
 * MainActivity current.
 */
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Widget;
using DalveTra.MeteoStation.Mobile.Droid;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.Widget;
using FCMClient;
using Firebase.Messaging;
using Application = Android.App.Application;
using Button = Android.Widget.Button;
using Fragment = AndroidX.Fragment.App.Fragment;
using ListView = Android.Widget.ListView;
using View = Android.Views.View;

namespace DalveTra.MeteoStation.Tests;

/// <summary>The app's Android jobs that the home screen reaches: setting up a widget, a push message, the splash screen.</summary>
[Collection("app")]
public class HomeScreenTests
{
    readonly AppFixture app;

    public HomeScreenTests(AppFixture app)
    {
        this.app = app;
    }

    [Fact]
    public Task WidgetSetUpTakesTheChosenStationThroughItsStepsAndKeepsIt() => app.RunOnUi(async () =>
    {
        // Signing in fills TokenServiceHelper.SessionToken, which the device and widget services
        // below are built with.
        await AppFixture.SignIn("seed-installation-token");
        // the stations, stored for the widget as the map page stores what it loads
        using (var devices = new DeviceService(TokenServiceHelper.SessionToken))
            foreach (var result in devices.GetDevicesWithUpdate(false))
                new WidgetService(TokenServiceHelper.SessionToken, new LocalStorage()).Save(Array.Empty<CurrentSetting>(), await result);
        var context = Application.Context;
        // PlaceWidget gives a new widget id for the CurrentWidget provider; the configure intent
        // carries it so the configurator sets up that widget.
        var widgetId = AppWidgetManager.GetInstance(context).PlaceWidget(new ComponentName(context, typeof(CurrentWidget)));
        var intent = new Intent(AppWidgetManager.ActionAppwidgetConfigure);
        intent.PutExtra(AppWidgetManager.ExtraAppwidgetId, widgetId);

        var configurator = (CurrentConfigurator)ActivityHost.Launch(typeof(CurrentConfigurator), intent);
        var pager = configurator.FindViewById<CurrentStepViewPager>(Resource.Id.appwidget_viewpager);
        // The current step's view is looked up afresh after each click, because the pager's
        // current page changes.
        View Step() => ((Fragment)pager.CurrentPage).View;
        var stations = Step().FindViewById<ListView>(Resource.Id.appwidget_list);
        // Rows are built through the adapter so that the index of the "North field" row can be
        // found by its text and passed to PerformItemClick.
        var rows = Enumerable.Range(0, stations.Adapter.Count).Select(i => stations.Adapter.GetView(i, null, stations)).ToList();
        var north = rows.FindIndex(r => r.FindViewById<TextView>(Resource.Id.appwidget_listitem_text)?.Text == "North field");
        stations.PerformItemClick(rows[north], north, north);
        Step().FindViewById<Button>(Resource.Id.appwidget_button_next).PerformClick();

        // Next on the station step leads to the sensor step; two more clicks pass the sensor and
        // style steps and finish.
        Assert.Equal(CurrentStepPagerAdapter.SensorSelectionIndex, pager.CurrentItem);
        Step().FindViewById<Button>(Resource.Id.appwidget_button_next).PerformClick();
        Step().FindViewById<Button>(Resource.Id.appwidget_button_next).PerformClick(); // done, on the style step
        // IsFinishing is polled, 20 s at most, rather than checked once after the last click.
        await AppFixture.Until(() => configurator.IsFinishing);

        Assert.Equal(Result.Ok, configurator.ResultCode);
        // The saved value is the id of the chosen "North field" station; the key includes the
        // widget id, so each placed widget keeps its own choice.
        Assert.Equal("101", context.GetSharedPreferences("meteobot", FileCreationMode.Private).GetString($"widget_current_devices_{widgetId}", null));
    });

    [Fact]
    public Task PushedAlarmIsShownAsANotificationThatOpensTheAppWithTheAlarm() => app.RunOnUi(async () =>
    {
        var activity = AppFixture.StartMainActivity();
        var shade = (NotificationManager)activity.GetSystemService(Context.NotificationService);
        var message = new RemoteMessage(
            new Dictionary<string, string> { ["meteobot.trigger"] = "1", ["android_channel_id"] = "AlarmsWarning" },
            new RemoteMessage.Notification("North field", "Frost: AirTemperature 2.0 °C"));

        // as Firebase hands it over; the alarm channels are there once MainActivity's start made them
        Notification posted = null;
        // The message is sent again until a notification with id 0 is posted, since the alarm
        // channels exist only once MainActivity's start has made them; each try waits 200 ms, 20 s
        // at most.
        var deadline = DateTime.UtcNow.AddSeconds(20);
        while (posted == null && DateTime.UtcNow < deadline)
        {
            new CustomFirebaseMessagingService().OnMessageReceived(message);
            // Posted is read under a lock on the dictionary itself.
            lock (shade.Posted)
                shade.Posted.TryGetValue(0, out posted);
            if (posted == null)
                await Task.Delay(200);
        }

        Assert.NotNull(posted);
        Assert.Equal("Frost: AirTemperature 2.0 °C", posted.ContentText);
        // Tapping the notification opens MainActivity, and the trigger value from the message data
        // travels along as an extra.
        Assert.Equal(new ComponentName(activity, typeof(MainActivity)), posted.ContentIntent.Intent.Component);
        Assert.Equal("1", posted.ContentIntent.Intent.GetStringExtra("meteobot.trigger"));
    });

    [Fact]
    public Task SplashScreenHandsOverToTheApp() => app.RunOnUi(async () =>
    {
        // Launch returns the created activity; the splash then finishes by itself and MainActivity
        // becomes the current activity.
        var splash = (SplashActivity)ActivityHost.Launch(typeof(SplashActivity), new Intent());

        await AppFixture.Until(() => splash.IsFinishing);

        Assert.True(splash.IsFinishing);
        Assert.IsType<MainActivity>(ActivityHost.Current);
    });
}
