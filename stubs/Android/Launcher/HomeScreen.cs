// Stand-in for the phone's home screen and notification shade: the app's icon, its widgets (placed, set up by their configure activity, shown with their rows, tapped), the pin request, the posted notifications, and push messages handed to the app as Firebase delivers them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Firebase.Messaging;
using Microsoft.Maui.Dispatching;

namespace Android.Launcher
{
    /// <summary>
    /// Commands: "home" shows the home screen (the app's icon, "add widget", the placed widgets
    /// with their views and rows); "notifications" pulls down the shade; "push title | body |
    /// key=value ..." is a push message arriving. "back" closes the shade or an Android activity.
    /// </summary>
    sealed partial class Screen
    {
        enum Surface { App, Home, Notifications }

        Surface surface = Surface.App;
        Surface underShade = Surface.App;
        AppWidgetHost widgetHost;
        /// <summary>Widgets waiting for their configure activity (by widget id).</summary>
        readonly HashSet<int> configureRequested = new HashSet<int>();

        static Context PhoneContext => Android.App.Application.Context;

        void StartPhone()
        {
            ActivityHost.Resumed += activity => surface = Surface.App;
            ActivityHost.Finishing += Finishing;
            AppWidgetManager.PinRequested = (info, answer) =>
            {
                var dialog = new Dialog { Title = "Add to home screen", Message = $"{info.Label} widget", Cancel = () => answer(false) };
                dialog.Buttons.Add(("ADD", () =>
                {
                    answer(true);
                    Console.WriteLine("(home screen: widget added)");
                }));
                dialog.Buttons.Add(("CANCEL", () => answer(false)));
                Show(dialog);
            };
            widgetHost = new AppWidgetHost(PhoneContext, 1);
            // the phone is up: its widget service brings the placed widgets back
            AppWidgetManager.GetInstance(PhoneContext);
        }

        /// <summary>An Android activity leaving the screen shows its last state; a widget's configure activity places or drops the widget.</summary>
        void Finishing(Activity activity)
        {
            if (!(activity is Microsoft.Maui.MauiAppCompatActivity) && surface == Surface.App && dialogs.Count == 0)
            {
                targets.Clear();
                inputs.Clear();
                text.Clear();
                PrintActivity(activity);
                Output(false);
            }
            var id = activity.Intent?.GetIntExtra(AppWidgetManager.ExtraAppwidgetId, 0) ?? 0;
            if (activity.Intent?.Action == AppWidgetManager.ActionAppwidgetConfigure && configureRequested.Remove(id))
            {
                if (activity.ResultCode == Result.Ok)
                {
                    Console.WriteLine($"(home screen: widget {id} added)");
                }
                else
                {
                    // As Android's launchers do: a widget whose configuration was cancelled is removed.
                    AppWidgetManager.GetInstance(PhoneContext).DeleteWidget(id);
                    Console.WriteLine($"(home screen: widget {id} not added, its configuration was cancelled)");
                }
                surface = Surface.Home;
            }
        }

        bool HandlePhone(string line)
        {
            var command = line.ToLowerInvariant();
            if (command == "home")
            {
                surface = Surface.Home;
                return true;
            }
            if (command == "notifications")
            {
                if (surface != Surface.Notifications)
                    underShade = surface;
                surface = Surface.Notifications;
                return true;
            }
            if (command.StartsWith("push "))
            {
                Push(line.Substring(5));
                return true;
            }
            if (dialogs.Count > 0 || surface == Surface.App && NativeActivity() == null)
                return false;
            switch (command)
            {
                case "back":
                    if (surface == Surface.Notifications)
                        surface = underShade;
                    else if (surface == Surface.Home)
                        Console.WriteLine("(home screen: tap the app or a widget)");
                    else
                        NativeActivity().OnBackPressed();
                    return true;
                case "menu":
                    Console.WriteLine("(no menu here)");
                    return true;
            }
            return false;
        }

        bool PrintPhone()
        {
            switch (surface)
            {
                case Surface.Home:
                    PrintHome();
                    return true;
                case Surface.Notifications:
                    PrintNotifications();
                    return true;
            }
            var activity = NativeActivity();
            if (activity == null)
                return false;
            PrintActivity(activity);
            return true;
        }

        static NotificationManager Shade => (NotificationManager)PhoneContext.GetSystemService(Context.NotificationService);

        void PrintHome()
        {
            int count;
            lock (Shade.Posted)
                count = Shade.Posted.Count;
            text.AppendLine($"==== home screen{(count > 0 ? $"  ({count} in notifications)" : "")}");
            var launcher = ActivityHost.LauncherActivityType;
            var appLabel = launcher?.GetCustomAttribute<ActivityAttribute>()?.Label ?? "app";
            Target($"{appLabel} (app)", () =>
            {
                var intent = PhoneContext.PackageManager.GetLaunchIntentForPackage(PhoneContext.PackageName);
                intent.AddFlags(ActivityFlags.NewTask);
                PhoneContext.StartActivity(intent);
            });
            var manager = AppWidgetManager.GetInstance(PhoneContext);
            var providers = manager.GetInstalledProviders();
            foreach (var info in providers)
                Target($"add widget {info.Label}", () => AddWidget(info));
            foreach (var info in providers)
            {
                foreach (var id in manager.GetAppWidgetIds(info.Provider))
                {
                    Line(1, $"-- widget {id}: {info.Label}");
                    var view = widgetHost.CreateView(PhoneContext, id, info);
                    if (view.IsLoading)
                        Line(2, "(loading...)");
                    showImages = false;
                    try
                    {
                        WalkNative(view, 2);
                    }
                    finally
                    {
                        showImages = true;
                    }
                }
            }
        }

        /// <summary>As a home screen drops a widget: its id is bound, then its configure activity is started for a result.</summary>
        void AddWidget(AppWidgetProviderInfo info)
        {
            var id = AppWidgetManager.GetInstance(PhoneContext).PlaceWidget(info.Provider);
            var intent = new Intent(info.Configure == null ? AppWidgetManager.ActionAppwidgetUpdate : AppWidgetManager.ActionAppwidgetConfigure);
            if (info.Configure == null)
            {
                // no set-up: the provider is asked for its views
                intent.Component = info.Provider;
                intent.PutExtra(AppWidgetManager.ExtraAppwidgetIds, new[] { id });
                PhoneContext.SendBroadcast(intent);
                return;
            }
            intent.Component = info.Configure;
            intent.PutExtra(AppWidgetManager.ExtraAppwidgetId, id);
            configureRequested.Add(id);
            PhoneContext.StartActivity(intent);
        }

        void PrintNotifications()
        {
            text.AppendLine("==== notifications  (back: close)");
            List<KeyValuePair<int, Notification>> posted;
            lock (Shade.Posted)
                posted = Shade.Posted.ToList();
            if (posted.Count == 0)
                Line(1, "(none)");
            foreach (var (id, notification) in posted)
            {
                Target($"{Clean(notification.ContentTitle)}: {Clean(notification.ContentText)}", () =>
                {
                    // a tap sends the notification's intent; an auto-cancel one leaves the shade
                    if (notification.AutoCancel)
                        Shade.Cancel(id);
                    surface = underShade;
                    notification.ContentIntent?.Send();
                });
            }
        }

        /// <summary>"title | body | key=value | ...": a message with a notification and data pairs, as Firebase delivers it to the app.</summary>
        static void Push(string message)
        {
            var parts = message.Split('|').Select(p => p.Trim()).ToList();
            var data = new Dictionary<string, string>();
            foreach (var pair in parts.Skip(2))
            {
                var eq = pair.IndexOf('=');
                if (eq > 0)
                    data[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
                else
                    Console.WriteLine($"(\"{pair}\" is not key=value: left out)");
            }
            var notification = new RemoteMessage.Notification(parts[0], parts.Count > 1 ? parts[1] : null);
            FirebaseMessaging.Instance.Deliver(new RemoteMessage(data, notification)).ContinueWith(t =>
            {
                if (t.Exception != null)
                    Console.Error.WriteLine("!! push: " + t.Exception.InnerException);
                UiLoop.Wake();
            });
        }
    }
}
