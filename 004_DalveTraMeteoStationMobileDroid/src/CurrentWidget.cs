/*
 * Runs a home-screen weather widget as an Android app widget provider. OnReceive routes each
 * broadcast. System update and refresh intents go through ResolveUpdateSource and TriggerUpdate,
 * which load each widget's device preference, pick a template with CreateBuilder, and either run a
 * complete collection update or push static views. Other custom actions are dispatched through a
 * static action-to-handler table, and some of them need a valid widget id. That id travels as the
 * scheme-specific part of a content data URI: CreateIntent writes it and GetAppWidgetId reads it
 * back. A static itemCounts map is shared by the handlers; it caches per-widget item counts from
 * the data-set-refreshed broadcast, and option changes reuse those counts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Icu.Text;
using Android.OS;
using Android.Widget;

using Java.Lang;

using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.Widget;

using STime = System.DateTime;

using AndroidUri = Android.Net.Uri;

namespace DalveTra.MeteoStation.Mobile.Droid
{
    /// <summary>
    /// The intent filter lets only the system widget update action in. The custom actions arrive as
    /// explicit intents from CreateIntent, which target this class directly.
    /// </summary>
    [Android.Runtime.Register("biz.dalvetra.meteobot.CurrentWidget")]
    [BroadcastReceiver(Label = "Meteobot", Exported = false)]
    [IntentFilter(new[] { Android.Appwidget.AppWidgetManager.ActionAppwidgetUpdate })]
    [MetaData("android.appwidget.provider", Resource = "@xml/widget_current_info")]
    public class CurrentWidget : Android.Appwidget.AppWidgetProvider
    {
        // --

        private delegate void OnReceiveHandler(Context context, Intent intent);

        private const bool useStack = false;

        // --

        internal const string sourceUser = "user";
        // ResolveUpdateSource chooses among user, alarm and host; host is the fallback for system
        // broadcasts that carry no alarm count.
        internal const string sourceHost = "host";

        // ResolveUpdateSource never produces sourceApp. TriggerUpdate treats it like sourceUser
        // and skips the automatic-update setting check.
        internal const string sourceAlarm = "alarm";
        internal const string sourceApp = "app";

        // The widget id goes in the data URI, which Intent.filterEquals compares, rather than in
        // extras, which it ignores. This keeps intents for different widgets distinct.
        internal const string intentScheme = "content";

        // Custom actions that OnReceive dispatches through onReceiveHandlers, except the refresh
        // variants.
        internal const string intentActionLaunch = "biz.dalvetra.meteobot.launch";
        internal const string intentActionNext = "biz.dalvetra.meteobot.next";
        internal const string intentActionPage = "biz.dalvetra.meteobot.page";
        internal const string intentActionPin = "biz.dalvetra.meteobot.pin";
        internal const string intentActionPrev = "biz.dalvetra.meteobot.prev";
        // The refresh action is handled together with the system update broadcast rather than
        // through the handler table.
        internal const string intentActionRefresh = "biz.dalvetra.meteobot.refresh";
        // refresh_offline and refresh_online have no handler entry, so OnReceive only traces them
        // before passing them to the base class.
        internal const string intentActionRefreshOffline = "biz.dalvetra.meteobot.refresh_offline";
        internal const string intentActionRefreshOnline = "biz.dalvetra.meteobot.refresh_online";
        internal const string intentActionRegister = "biz.dalvetra.meteobot.register";
        internal const string intentActionConfigure = "biz.dalvetra.meteobot.configure";
        internal const string intentActionDataSetRefreshed = "biz.dalvetra.meteobot.datasetchanged";

        // Extra keys read by the handlers: argId by launch, argDeviceId and argWallpaperId by pin,
        // argPage by page, and argItemCount by data-set-refreshed. argLaunchApp is written onto
        // the configurator intent.
        internal const string argId = "biz.dalvetra.meteobot.id";
        internal const string argDeviceId = "biz.dalvetra.meteobot.device_id";
        internal const string argItemCount = "biz.dalvetra.meteobot.items";
        internal const string argLaunchApp = "biz.dalvetra.meteobot.launchapp";
        internal const string argPage = "biz.dalvetra.meteobot.page";
        internal const string argPreview = "biz.dalvetra.meteobot.preview";
        internal const string argTs = "biz.dalvetra.meteobot.ts";
        internal const string argWallpaperId = "biz.dalvetra.meteobot.wallpaper_id";

        // --

        private static readonly Dictionary<string, OnReceiveHandler> onReceiveHandlers;

        // Actions that need a real widget id. When GetAppWidgetId yields InvalidAppwidgetId for
        // one of them, OnReceive traces it and skips its handler.
        private static readonly string[] validatingHandlers;

        // The static constructor initializes the collection of the
        // OnReceive handlers, the validating handlers and some members.

        static CurrentWidget()
        {
            // Next and Prev map to wrappers that call the three-argument OnReceivePage with a
            // direction of +1 or -1.
            onReceiveHandlers = new Dictionary<string, OnReceiveHandler>
            {
                { intentActionLaunch, OnReceiveLaunch },
                { intentActionNext, OnReceiveNext },
                { intentActionPage, OnReceivePage },
                { intentActionPin, OnReceivePin },
                { intentActionPrev, OnReceivePrev },

                { intentActionRegister, OnReceiveRegister },
                { intentActionConfigure, OnReceiveConfigure },

                { intentActionDataSetRefreshed, OnReceiveDataSetRefreshed },
            };

            validatingHandlers = new[] {
                intentActionPin,
                intentActionPage,
                intentActionConfigure,
                intentActionDataSetRefreshed,
            };

            Launcher = new Launcher();

            // itemCounts is declared at the end of the class without an initializer, so it is
            // created here.
            itemCounts = new Dictionary<int, int>();
        }

        // Created on first use by GetIdentityService and kept for the life of this receiver
        // instance.
        private IdentityService? identityService;

        private static Launcher Launcher { get; }

        private IdentityService GetIdentityService(Context context)
            => identityService ??= new IdentityService(context);

        private LocalStorage? localStorage;

        private LocalStorage GetLocalStorage()
            => localStorage ??= new LocalStorage();

        // --

        public override void OnDeleted(Context context, int[] appWidgetIds)
        {
            // Removes the stored preference of each deleted widget; base.OnDeleted is not called.
            foreach (var appWidgetId in appWidgetIds)
                CurrentPreferenceManager.DeletePreference(context, appWidgetId);

            return;
        }

        public override void OnEnabled(Context context)
        {
            base.OnEnabled(context);
            return;
        }

        public override void OnDisabled(Context context)
        {
            base.OnDisabled(context);
            return;
        }

        public override void OnRestored(Context context, int[] oldWidgetIds, int[] newWidgetIds)
        {
            // The host passes parallel arrays of old and new ids after a restore. Preferences
            // stored under the old ids are remapped to the new ones.
            CurrentPreferenceManager.RemapIdentifiers(context, oldWidgetIds, newWidgetIds);
        }

        // Rebuilds the widget when the host reports new options, so the pager fits the current row
        // count.
        public override void OnAppWidgetOptionsChanged(Context context, Android.Appwidget.AppWidgetManager? appWidgetManager, int appWidgetId, Bundle? newOptions)
        {
            base.OnAppWidgetOptionsChanged(context, appWidgetManager, appWidgetId, newOptions);

            TraceOptions(nameof(OnAppWidgetOptionsChanged), newOptions, appWidgetId);

            // NOTE: To determine the appropriate template and data items,
            //       it is necessary to calculate the number of rows specified
            //       to be displayed by the host system. The calculation requires
            //       a device identifier count, so this is established before.

            if (!itemCounts.TryGetValue(appWidgetId, out var deviceIdCount))
            {
                // Without a cached count, the device list is read from preferences. A missing or
                // empty list leaves deviceIdCount at 0 and caches nothing, so CreateBuilder picks
                // a non-collection template.
                var deviceIds = CurrentPreferenceManager
                    .LoadPreference(context, appWidgetId)?.Devices;

                if (deviceIds?.Any() == true)
                    itemCounts[appWidgetId] = deviceIdCount = deviceIds.Length;
            }

            var identityService = GetIdentityService(context);

            var builder = CreateBuilder(appWidgetId, deviceIdCount, identityService);

            if (builder.Template == CurrentCollectionBuilder.TemplateType.Collection)
            {
                // Derives from the new options how many forecast rows the host can show.
                var visibleRowCount = CurrentItemBuilder
                    .GetForecastRowCount(newOptions);

                // Resets to the first page and sizes the pager from the device count and the
                // visible rows, for example 5 devices over 3 rows. It then runs a complete update
                // with the refreshing and offline flags set.
                builder.MovePage(1)
                    .SetPager(deviceIdCount, visibleRowCount)
                    .SetRefreshing(true)
                    .SetOffline(true)
                    .BuildAndUpdateComplete("OnAppWidgetOptionsChanged",
                        context, appWidgetManager, appWidgetId, newOptions);
            }
            else
            {
                // NOTE: This approach does not consider downloading new data nor
                //       updating the view content which currently has some limitations.

                var remoteViews = builder.Build(context);

                // Empty and placeholder templates replace the views in full. appWidgetManager is
                // nullable in the signature but is dereferenced here.
                UpdateAppWidget("UpdateAppWidget",
                    appWidgetManager!, appWidgetId, remoteViews);
            }
            return;
        }

        // --

        internal static string ResolveUpdateSource(Intent intent, out int[]? appWidgetIds)
        {
            // An explicit refresh counts as user. Otherwise a positive ALARM_COUNT extra, which
            // AlarmManager adds to alarm-delivered intents, marks an alarm, and anything else
            // counts as host.
            var source = intent.Action == intentActionRefresh ? sourceUser
                : intent.GetIntExtra("android.intent.extra.ALARM_COUNT", 0) > 0 ? sourceAlarm
                : sourceHost;

            // A system update broadcast carries the id array in its extras. A widget-built intent
            // carries only its data URI, so an intent without the id array falls back to a one-element array from
            // GetAppWidgetId. That array may hold 0, which the caller's nonzero check rejects.
            if (intent.Extras?.ContainsKey("appWidgetIds") == true)
            {
                appWidgetIds = GetAppWidgetIds(intent);
            }
            else
            {
                appWidgetIds = new[] { GetAppWidgetId(intent) };
            }
            return source;
        }

        // Prefers the id parsed from the data URI's scheme-specific part: "content:42" gives 42.
        // Without parseable data it reads the appWidgetId extra, which defaults to
        // InvalidAppwidgetId, that is 0.
        internal static int GetAppWidgetId(Intent? intent)
        {
            if (intent?.Data is { } uri
                && int.TryParse(uri.SchemeSpecificPart, out var appWidgetId))
            {
                return appWidgetId;
            }

            // NOTE: Mimics the `intent.extra.appWidgetId` value,
            //       as seen in the Java implementations.

            return intent.GetIntExtra("appWidgetId", Android.Appwidget.AppWidgetManager.InvalidAppwidgetId);
        }

        // Throws if the extras lack "appWidgetIds". Callers reach this only when Extras holds
        // that key.
        internal static int[] GetAppWidgetIds(Intent intent)
            => intent.Extras!.GetIntArray("appWidgetIds")!;

        // Builds an explicit intent to targetHandler whose data URI is content:<id>, the form
        // GetAppWidgetId parses back.
        internal static Intent CreateIntent(Context context,
            System.Type targetHandler, int appWidgetId)
        {
            var intent = new Intent(context, targetHandler);
            intent.SetData(AndroidUri.FromParts(intentScheme, appWidgetId.ToString(), null));
            return intent;
        }

        // Targets this provider. A null, empty or whitespace action leaves the intent without an
        // action, so OnReceive would find no handler for it.
        internal static Intent CreateIntent(Context context,
            int appWidgetId, string? action = null)
        {
            var intent = CreateIntent(context,
                typeof(CurrentWidget), appWidgetId);

            if (!string.IsNullOrWhiteSpace(action))
                intent.SetAction(action);

            return intent;
        }

        internal static void UpdateAppWidget(string caller,
            Android.Appwidget.AppWidgetManager appWidgetManager, int appWidgetId, RemoteViews remoteViews)
        {
            // Replaces the widget's whole view hierarchy, unlike PartiallyUpdateAppWidget, which
            // the paging handlers use to merge changes.
            appWidgetManager.UpdateAppWidget(appWidgetId, remoteViews);
            return;
        }

        internal static void NotifyAppWidgetViewDataChanged(string caller, bool isOffline,
            Android.Appwidget.AppWidgetManager appWidgetManager, int appWidgetId, int viewId)
        {
            // NOTE: The intent service will refresh the data and call
            // IRemoteViewsFactory.onDataSetChanged.

            CurrentFactory.SetPendingRefresh(appWidgetId, isOffline);

            // The pending refresh is recorded first, so it is already set when this notification
            // reaches the collection's factory.
            appWidgetManager.NotifyAppWidgetViewDataChanged(appWidgetId, viewId);
        }

        // Builds a Collection template only when the account is confirmed and there is at least
        // one item; otherwise it builds Empty. Empty becomes Placeholder when there are no items
        // and a preview is pending, and that also clears the pending flag so only one build uses
        // it. Example: a confirmed account with 0 items and a pending preview gives Placeholder,
        // while an unconfirmed account with 3 items gives Empty.
        internal static CurrentCollectionBuilder CreateBuilder(int appWidgetId,
            int itemCount, IIdentityService identityService)
        {
            // A token must be present, and the session token must not be flagged as rejected.
            bool HasConfirmedAccount()
            {
                var hasSessionToken = identityService.IsTokenPresent();

                var hasRejectedToken = TokenServiceHelper.HasSessionTokenRejected;

                return hasSessionToken && !hasRejectedToken;
            }

            var confirmedAccount = HasConfirmedAccount();

            var template = CurrentCollectionBuilder.TemplateType.Collection;

            if (!confirmedAccount || itemCount == 0)
            {
                template = CurrentCollectionBuilder.TemplateType.Empty;

                if (itemCount == 0 && WidgetService.HasPendingPreview)
                {
                    template = CurrentCollectionBuilder.TemplateType.Placeholder;
                    WidgetService.ResetPendingPreview();
                }
            }

            var builder = (new CurrentCollectionBuilder())
                .SetTemplate(template).SetConfirmedAccount(confirmedAccount);

            // The builder carries the target widget id for the build and update calls that follow.
            builder.AppWidgetId = appWidgetId;

            return builder;
        }

        internal static void TraceOptions(string method, Bundle? newOptions, int appWidgetId)
        {
        }

        // --

        public override void OnReceive(Context? context, Intent? intent)
        {
            // Read before branching because the handler gate below uses it. Update broadcasts
            // usually carry an id array rather than a data URI, so for them this is typically
            // invalid.
            int appWidgetId = GetAppWidgetId(intent);

            // System updates and the widget's own refresh both go to TriggerUpdate. That branch
            // returns early, so base.OnReceive never dispatches them to OnUpdate.
            if (intent.Action == Android.Appwidget.AppWidgetManager.ActionAppwidgetUpdate
                || intent.Action == intentActionRefresh)
            {
                TraceOnReceive(intent, appWidgetId);

                var source = ResolveUpdateSource(intent, out int[]? appWidgetIds);

                // Proceeds if any id is nonzero, and passes the whole array on, including any
                // invalid entries.
                if (appWidgetIds != null && appWidgetIds.Any(x => x != Android.Appwidget.AppWidgetManager.InvalidAppwidgetId))
                {
                    TriggerUpdate(source, context, appWidgetIds);
                    return;
                }

                // After logging, control falls through to base.OnReceive.
                Android.Util.Log.Wtf(nameof(CurrentWidget), "Did not parse appWidgetIds in OnReceive " + intent.Action);
            }
            else if (!validatingHandlers.Contains(intent.Action) || appWidgetId != Android.Appwidget.AppWidgetManager.InvalidAppwidgetId)
            {
                // Reached for actions outside validatingHandlers, or for validating actions with a
                // valid id. Unmapped actions, such as the system's deleted or enabled broadcasts,
                // are only traced here and handled by base.OnReceive below.
                if (onReceiveHandlers.TryGetValue(intent.Action, out var onReceiveHandler))
                    onReceiveHandler(context, intent);
                else
                    TraceOnReceive(intent, appWidgetId);
            }
            else
            {
                // A validating action without a valid widget id is traced and not handled.
                TraceOnReceive(intent, appWidgetId);
            }

            // The base class dispatches the standard widget broadcasts to the overrides above,
            // such as OnDeleted, OnRestored and OnAppWidgetOptionsChanged.
            base.OnReceive(context, intent);
        }

        private void TraceOnReceive(Intent intent, int appWidgetId)
        {
        }

        // Returns an empty string when there is no extras bundle and " // no extras" when the
        // bundle is empty. Otherwise it lists sorted keys, for example " // extras: a=1; b=2".
        internal static string GetIntentExtrasText(Intent intent)
        {
            string extrasText = string.Empty;

            if (intent.Extras != null)
            {
                var keys = intent.Extras.KeySet()
                    ?.ToArray() ?? System.Array.Empty<string>();

                if (keys?.Any() == true)
                {
                    extrasText += $" // extras: ";

                    extrasText += string.Join("; ", keys
                        .OrderBy(x => x).Select(x => $"{x}={intent.Extras.Get(x)}")
                            .ToArray());
                }
                else
                {
                    extrasText += $" // no extras";
                }
            }

            return extrasText;
        }

        // Next and Prev differ only in the direction passed, +1 or -1.
        private static void OnReceiveNext(Context context, Intent intent)
            => OnReceivePage(context, intent, +1);

        private static void OnReceivePrev(Context context, Intent intent)
            => OnReceivePage(context, intent, -1);

        // NOTE: Brings the content up to date w.r.t. the number of items to display.
        //
        //       The result of rerendering the new collection of items is achieved
        //       by a call to AppWidgetManager.PartiallyUpdateAppWidget.

        private static void OnReceivePage(Context context, Intent intent)
        {
            // The target page comes from the argPage extra; if it is missing, 0 is used.
            int page = intent.GetIntExtra(argPage, 0);

            (new CurrentCollectionBuilder()).SetPage(page)
                .BuildAndUpdatePartial(context, intent);

            return;
        }

        // NOTE: Recalculates and determines the device to display next.

        private static void OnReceivePage(Context context, Intent intent, int direction)
        {
            // Moves a fresh builder by direction and applies the result as a partial update to the
            // widget named in the intent's data.
            var appWidgetManager = Android.Appwidget.AppWidgetManager.GetInstance(context);
            int appWidgetId = GetAppWidgetId(intent);

            var builder = new CurrentCollectionBuilder()
                .MovePage(direction);

            var remoteViews = builder.Build(context);

            appWidgetManager.PartiallyUpdateAppWidget(appWidgetId, remoteViews);
        }

        private static void OnReceivePin(Context context, Intent intent)
        {
            // Nothing happens unless argDeviceId is nonzero.
            int appWidgetId = GetAppWidgetId(intent);

            int devId = intent.GetIntExtra(argDeviceId, 0);

            if (devId != 0)
            {
                // Starts from the most recently saved preference, not this widget's own, and
                // narrows it to the single pinned device.
                var setting = CurrentPreferenceManager.LoadLastPreference(context);

                setting.Devices = new[] { devId };

                // The wallpaper is changed only when the style already has one and the extra is 0
                // or more. The default of -1 keeps the current wallpaper.
                if (setting.Style.Wallpaper.HasValue)
                {
                    int wallpaperId = intent.GetIntExtra(argWallpaperId, -1);

                    if (wallpaperId >= 0)
                        setting.Style.Wallpaper = wallpaperId;
                }

                CurrentPreferenceManager.SavePreference(context, appWidgetId, setting, true);

                var appWidgetManager = Android.Appwidget.AppWidgetManager.GetInstance(context);

                // The widget's current options size the complete update that follows, which runs
                // with refreshing set.
                var newOptions = appWidgetManager.GetAppWidgetOptions(appWidgetId);

                (new CurrentCollectionBuilder()).SetRefreshing(true)
                    .BuildAndUpdateComplete(nameof(OnReceivePin),
                        context, appWidgetManager, appWidgetId, newOptions);
            }
        }

        // --

        private static void OnReceiveDataSetRefreshed(Context context, Intent intent)
        {
            var appWidgetManager = Android.Appwidget.AppWidgetManager.GetInstance(context);
            int appWidgetId = GetAppWidgetId(intent);

            var newOptions = appWidgetManager.GetAppWidgetOptions(appWidgetId);

            // Item count reported by the sender; 0 when the extra is missing.
            int itemCount = intent.GetIntExtra(argItemCount, 0);

            int visibleRowCount = CurrentItemBuilder.GetForecastRowCount(newOptions);
            // A missing preference for this widget counts as zero devices.
            int deviceIdCount = CurrentPreferenceManager
                .LoadPreference(context, appWidgetId)?.Devices?.Length ?? 0;

            // Cached so a later options change can size the pager without reading preferences.
            itemCounts[appWidgetId] = itemCount;

            var remoteViews = (new CurrentCollectionBuilder())
                .SetPager(itemCount, visibleRowCount).SetRefreshing(false).Build(context);

            // A reported count that differs from the stored device count gets a full view
            // replacement; matching counts get a partial update. Example: 3 stored devices and 2
            // reported items give a full update.
            if (deviceIdCount != itemCount)
            {
                UpdateAppWidget("UpdateAppWidget", appWidgetManager, appWidgetId, remoteViews);
            }
            else
            {
                appWidgetManager.PartiallyUpdateAppWidget(appWidgetId, remoteViews);
            }
            return;
        }

        // NOTE: Initiates the configure activity.

        private static void OnReceiveConfigure(Context context, Intent intent)
        {
            // The configurator gets the id in the standard appWidgetId extra together with
            // argLaunchApp. NewTask is required when a receiver's context starts an activity, and
            // ExcludeFromRecents keeps the activity out of the recents list.
            int appWidgetId = GetAppWidgetId(intent);

            var configureIntent = new Intent(context, typeof(CurrentConfigurator));

            var extras = new Bundle();

            extras.PutInt("appWidgetId", appWidgetId);
            extras.PutBoolean(argLaunchApp, true);

            configureIntent.PutExtras(extras);
            configureIntent.SetFlags(ActivityFlags.ExcludeFromRecents | ActivityFlags.NewTask);

            context.StartActivity(configureIntent);
        }

        private static void OnReceiveRegister(Context context, Intent intent)
        {
            var splashIntent = new Intent(context, typeof(SplashActivity));

            // NewTask is required because a receiver's context, not an activity, starts this
            // activity.
            splashIntent.SetFlags(ActivityFlags.NewTask);

            context.StartActivity(splashIntent);
        }

        private static void OnReceiveLaunch(Context context, Intent intent)
        {
            // NOTE: Intent to open the app, navigating to the device page
            //       via the deep link resolver.

            int devId = intent.GetIntExtra(argId, 0);

            // Deep link path ending in the device id; a missing argId extra gives id 0.
            var targetUrl = $"meteobot" + "://Device/Data/" + devId;

            Launcher.Launch(targetUrl);
        }

        // App and user sources always count as automatic; other sources ask WidgetService whether
        // automatic update is on. isOffline is the negation, so a host or alarm update with
        // automatic updates off gives isOffline true. One IdentityService instance serves every id
        // in the call.
        internal static void TriggerUpdate(string source, Context context, int[] appWidgetIds)
        {
            // NOTE: Occurs when running an activity, so bypasses the interval update flag check.

            bool updateAuto = source == sourceApp || source == sourceUser;

            if (!updateAuto)
                updateAuto = new WidgetService(new LocalStorage()).HasAutomaticUpdate();

            bool updateData = !updateAuto;

            var appWidgetManager = Android.Appwidget.AppWidgetManager.GetInstance(context);
            var identityService = new IdentityService(context);

            foreach (var appWidgetId in appWidgetIds)
            {
                UpdateAppWidget(identityService, source,
                    context, appWidgetManager, appWidgetId, isOffline: updateData);
            }
            return;
        }

        // --

        internal static void UpdateAppWidget(IIdentityService identityService,
            string source, Context context, Android.Appwidget.AppWidgetManager appWidgetManager, int appWidgetId, bool isOffline)
        {
            // Reads the device count from preferences on every call rather than from itemCounts; a
            // missing preference counts as 0 devices.
            var devIds = CurrentPreferenceManager
                .LoadPreference(context, appWidgetId)?.Devices;

            int deviceIdCount = devIds?.Count() ?? 0;

            var builder = CreateBuilder(appWidgetId, deviceIdCount, identityService);

            // Collection widgets get a complete update sized by their current options, with
            // refreshing set and the caller's offline flag. Other templates replace the views in
            // full.
            if (builder.Template == CurrentCollectionBuilder.TemplateType.Collection)
            {
                Bundle newOptions = appWidgetManager.GetAppWidgetOptions(appWidgetId);

                TraceOptions("UpdateAppWidget", newOptions, appWidgetId);

                builder.SetRefreshing(true).SetOffline(isOffline)
                    .BuildAndUpdateComplete("UpdateAppWidget",
                        context, appWidgetManager, appWidgetId, newOptions);
            }
            else
            {
                var remoteViews = builder.Build(context);

                UpdateAppWidget("UpdateAppWidget",
                    appWidgetManager, appWidgetId, remoteViews);
            }
            return;
        }

        // NOTE: Hash table that keeps record of how many items the Next page
        //       can display in the respective widget.

        private static readonly IDictionary<int, int> itemCounts;
    }
}
