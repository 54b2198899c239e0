/*
 * Acts as the home-screen widget provider: it receives widget broadcasts, routes them, and pushes
 * RemoteViews built by CurrentCollectionBuilder to the AppWidgetManager. System update and user
 * refresh intents go to TriggerUpdate, which works out the online/offline state and token state
 * once and then rebuilds each listed widget. Custom actions are looked up in a table of handlers
 * keyed by intent action. Each widget's settings are stored per widget id through
 * CurrentPreferenceManager. Every intent carries its widget id in the data URI, and a static
 * per-widget page count is shared between the options-change and data-set-refreshed paths.
 */
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Util;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using Microsoft.Maui.Graphics;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Droid
{
    /// <summary>
    /// see https://guides.codepath.com/android/implementing-a-widget
    ///       https://developer.android.com/guide/topics/appwidgets#Initializing
    /// </summary>
    [Register("biz.dalvetra.meteobot.CurrentWidget")]
    [BroadcastReceiver(Label = "Meteobot", Exported = false)]
    [IntentFilter(new[] { AppWidgetManager.ActionAppwidgetUpdate })]
    [MetaData("android.appwidget.provider", Resource = "@xml/widget_current_info")]
    public class CurrentWidget : AppWidgetProvider
    {
        // Flag indicates if data should be loaded in all widget pages at once (via a StackWidgetService) or
        // if loading and paging should be optimized for memory/data usage.
        private const bool useStack = false;

        /// <summary>
        /// built-in sources for widget updates
        /// </summary>
        internal const string sourceUser = "user";
        // ResolveUpdateSource picks sourceHost for a plain update and sourceAlarm when the intent
        // carries a positive alarm count; TriggerUpdate treats only sourceApp and sourceUser as
        // local, always-online sources.
        internal const string sourceHost = "host";
        internal const string sourceAlarm = "alarm";
        internal const string sourceApp = "app";

        // CurrentWidget page intents are based on this sample:
        //   https://github.com/xamarin/monodroid-samples/blob/master/AppWidgets/StackWidgetDemo
        // StackWidget page update initiation intents are based on this sample:
        //   https://developer.xamarin.com/samples/monodroid/AppWidgets/
        //   https://docs.microsoft.com/en-us/xamarin/android/user-interface/app-widgets/
        internal const string intentScheme = "content";
        // Handled by OnReceiveLaunch, which reads the device id from argId and opens that device's
        // deep link.
        internal const string intentActionLaunch = "biz.dalvetra.meteobot.launch";

        // Next and prev move the current page by +1 and -1, page jumps to the page in argPage, and
        // pin binds the widget to one device.
        internal const string intentActionNext = "biz.dalvetra.meteobot.next";
        internal const string intentActionPage = "biz.dalvetra.meteobot.page";
        internal const string intentActionPin = "biz.dalvetra.meteobot.pin";
        internal const string intentActionPrev = "biz.dalvetra.meteobot.prev";


        // Takes the same path in OnReceive as the system update broadcast, but with the user
        // source, so the refresh is never marked offline.
        internal const string intentActionRefresh = "biz.dalvetra.meteobot.refresh";
        internal const string intentActionRefreshOffline = "biz.dalvetra.meteobot.refresh_offline"; //This forces widget to present Offline status, commonly when some error occurred
        internal const string intentActionRefreshOnline = "biz.dalvetra.meteobot.refresh_online"; //This forces widget to present Online status (used by system, dont use this for error report!)
        // Register opens the splash activity; configure opens CurrentConfigurator for the widget
        // id in the intent.
        internal const string intentActionRegister = "biz.dalvetra.meteobot.register";
        internal const string intentActionConfigure = "biz.dalvetra.meteobot.configure";

        // internal intents
        internal const string intentActionDataSetRefreshed = "biz.dalvetra.meteobot.datasetchanged";
        // Read by OnReceiveLaunch as the device id for the deep link; 0 when absent.
        internal const string argId = "biz.dalvetra.meteobot.id";
        // Device id carried by a pin intent; 0 means nothing is pinned.
        internal const string argDeviceId = "biz.dalvetra.meteobot.device_id";
        // Number of items reported with a data-set-refreshed intent; it becomes the widget's
        // cached page count.
        internal const string argItemCount = "biz.dalvetra.meteobot.items";
        // Set to true in the bundle OnReceiveConfigure passes to the configurator activity.
        internal const string argLaunchApp = "biz.dalvetra.meteobot.launchapp";
        // Destination page for the page action; 0 when absent.
        internal const string argPage = "biz.dalvetra.meteobot.page";
        internal const string argPreview = "biz.dalvetra.meteobot.preview";
        internal const string argTs = "biz.dalvetra.meteobot.ts";
        // Wallpaper index for a pin; only values of 0 or more replace the stored wallpaper.
        internal const string argWallpaperId = "biz.dalvetra.meteobot.wallpaper_id";

        // Maps each custom action to its handler. Refresh and the system update action are absent
        // because OnReceive handles them before this lookup. Any other unknown action is only
        // traced.
        private static readonly Dictionary<string, OnReceiveHandler> onReceiveHandlers = new Dictionary<string, OnReceiveHandler>()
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

        /// <summary>
        /// Handlers that validate if the widget is new and calls the Configurator when invoked.
        /// </summary>
        private static readonly string[] validatingHandlers =
        {
            intentActionPin,
            intentActionPage,
            intentActionConfigure,
            intentActionDataSetRefreshed
        };

        // Handlers get the receiver's context and the original intent, and read the widget id from
        // the intent themselves.
        private delegate void OnReceiveHandler(Context context, Intent intent);

        // One shared launcher serves every receiver instance, because handlers are static.
        private static Launcher Launcher { get; } = new Launcher();

        // Per-widget page count keyed by widget id, shared by all receiver instances in the
        // process. It is filled from saved preferences on an options change and overwritten by
        // data-set-refreshed intents. Being in memory only, it is empty again in a new process.
        private static readonly IDictionary<int, int> itemCounts = new Dictionary<int, int>();
        private LocalStorage localStorage;

        // Creates the storage on first use and reuses it for the rest of this receiver instance.
        private LocalStorage GetLocalStorage()
        {
            this.localStorage = this.localStorage ?? new LocalStorage();
            return this.localStorage;
        }

        public CurrentWidget()
            : base()
        {
        }

        // Drops the stored settings of every removed widget so its id leaves no preference behind.
        public override void OnDeleted(Context context, int[] appWidgetIds)
        {
            foreach (var appWidgetId in appWidgetIds)
            {
                CurrentPreferenceManager.DeletePreference(context, appWidgetId);
            }
        }

        public override void OnEnabled(Context context)
        {
            // note: this is called after the first widget instance was created (to revalidate all)
            base.OnEnabled(context);
        }

        public override void OnDisabled(Context context)
        {
            base.OnDisabled(context);
        }

        // After a restore the host assigns new widget ids, so stored settings are moved from each
        // old id to the matching new one.
        public override void OnRestored(Context context, int[] oldWidgetIds, int[] newWidgetIds)
        {
            CurrentPreferenceManager.RemapIdentifiers(context, oldWidgetIds, newWidgetIds);
        }

        /// <summary>
        /// See https://developer.android.com/reference/android/appwidget/AppWidgetManager.html#updateAppWidgetOptions(int,%20android.os.Bundle)
        /// </summary>
        public override async void OnAppWidgetOptionsChanged(Context context, AppWidgetManager appWidgetManager, int appWidgetId,
            Bundle newOptions)
        {
            // async void lets the token lookup be awaited here; the method returns to the caller
            // at the first await.
            base.OnAppWidgetOptionsChanged(context, appWidgetManager, appWidgetId, newOptions);
            TraceOptions("OnAppWidgetOptionsChanged", newOptions, appWidgetId);

            TokenState tokenState;
            int itemCount;

            // On a cache miss, the count comes from the devices saved for this widget. For
            // example, three saved devices give an itemCount of 3, which is cached. With no saved
            // devices itemCount stays 0, and CreateBuilder then picks a non-collection template.
            if (!itemCounts.TryGetValue(appWidgetId, out itemCount))
            {
                // If visible pages are configured, populate page count.
                var visiblePagesConfigured = CurrentPreferenceManager.LoadPreference(context, appWidgetId)?.Devices;
                if (visiblePagesConfigured != null && visiblePagesConfigured.Any())
                {
                    itemCount = visiblePagesConfigured.Length;
                    itemCounts[appWidgetId] = itemCount;
                }
            }

            // Token state must be known before building, because a missing or rejected token
            // switches to the empty layout.
            var builder = CreateBuilder(
                tokenState = await GetTokenStateAsync(),
                appWidgetId,
                itemCount);

            // The collection path sizes rows from the new options and starts a full rebuild. It
            // marks the widget as refreshing and offline until fresh data arrives.
            if (builder.Template == CurrentCollectionBuilder.TemplateType.Collection)
            {
                var rowCount = CurrentItemBuilder.GetForecastRowCount(newOptions);
                builder.MovePage(+1)
                    .SetPager(itemCount, rowCount)
                    .SetRefreshing(true)
                    .SetOffline(true)
                    .BuildAndUpdateComplete("OnAppWidgetOptionsChanged", context, appWidgetManager, appWidgetId, newOptions);
            }
            else
            {
                // Empty and placeholder templates are one static layout, pushed as a full update.
                RemoteViews remoteViews = builder.Build(context);
                UpdateAppWidget("UpdateAppWidget", appWidgetManager, appWidgetId, remoteViews);
            }
        }

        // Classifies the trigger and collects target ids. Refresh gives "user". A system update
        // with an alarm count of 2 gives "alarm". A system update with no alarm count gives
        // "host".
        internal static string ResolveUpdateSource(Intent intent, out int[] appWidgetIds)
        {
            var source = default(string);
            if (intent.Action == intentActionRefresh)
            {
                source = sourceUser;
            }
            else
            {
                var alarmCount = intent.GetIntExtra(Intent.ExtraAlarmCount, 0);
                source = alarmCount > 0
                    ? sourceAlarm
                    : sourceHost;
            }

            // With the id array extra present the array is read. Any other intent falls back to
            // the single id in the data URI, so callers must check for 0.
            if (intent.Extras?.ContainsKey(AppWidgetManager.ExtraAppwidgetIds) == true)
            {
                // The array read from the extras can be null, which OnReceive checks before
                // updating.
                appWidgetIds = GetAppWidgetIds(intent);
            }
            else
            {
                appWidgetIds = new int[] { GetAppWidgetId(intent) };
            }
            return source;
        }

        // For an intent made by CreateIntent the data is "content:42", whose scheme-specific part
        // "42" parses to 42. Otherwise the single-id extra is used, and InvalidAppwidgetId is
        // returned when neither is present.
        internal static int GetAppWidgetId(Intent intent)
        {
            if (intent?.Data != null && int.TryParse(intent.Data.SchemeSpecificPart, out var appWidgetId))
            {
                return appWidgetId;
            }
            // default is invalid app widget id
            return intent.GetIntExtra(AppWidgetManager.ExtraAppwidgetId, AppWidgetManager.InvalidAppwidgetId);
        }

        internal static int[] GetAppWidgetIds(Intent intent)
        {
            return intent.Extras.GetIntArray(AppWidgetManager.ExtraAppwidgetIds);
        }

        // Android compares intents by their data when matching pending intents. A distinct URI per
        // widget id keeps one widget's pending intents from replacing another's.
        internal static Intent CreateIntent(Context context, Type targetHandler, int appWidgetId)
        {
            // Packaging an id inside the URI allows for multiple CurrentWidget instances at the same time. They can then
            // kick off respective updates (via the App Widget framework).
            var intent = new Intent(context, targetHandler);
            intent.SetData(Android.Net.Uri.FromParts(intentScheme, appWidgetId.ToString(), null));
            return intent;
        }

        // Always targets this provider; a null or blank action leaves the intent without an
        // action.
        internal static Intent CreateIntent(Context context, int appWidgetId, string action = null)
        {
            var intent = CreateIntent(context, targetHandler: typeof(CurrentWidget), appWidgetId: appWidgetId);
            if (!string.IsNullOrWhiteSpace(action))
            {
                intent.SetAction(action);
            }
            return intent;
        }

        /// <summary>
        /// Performs update of the widget.
        /// see https://developer.android.com/reference/android/appwidget/AppWidgetManager.html#updateAppWidget(int,%20android.widget.RemoteViews)
        /// </summary>
        internal static void UpdateAppWidget(string caller, AppWidgetManager appWidgetManager, int appWidgetId, RemoteViews remoteViews)
        {
            // A full update replaces the widget's whole view hierarchy, unlike
            // PartiallyUpdateAppWidget, which merges changes.
            appWidgetManager.UpdateAppWidget(appWidgetId, remoteViews);
        }

        // The refresh state for this widget is stored in CurrentFactory before the host is told
        // the collection data changed.
        internal static void NotifyAppWidgetViewDataChanged(string caller, bool isOffline, AppWidgetManager appWidgetManager, int appWidgetId, int viewId)
        {
            CurrentFactory.SetPendingRefresh(appWidgetId, isOffline);
            appWidgetManager.NotifyAppWidgetViewDataChanged(appWidgetId, viewId);
        }
        // Immutable snapshot of sign-in state, taken once per update pass and passed to
        // CreateBuilder.
        internal class TokenState
        {
            public bool HasToken { get; }
            public bool IsTokenRejected { get; }

            public TokenState(bool hasToken, bool isTokenRejected)
            {
                this.HasToken = hasToken;
                this.IsTokenRejected = isTokenRejected;
            }
        }

        // Chooses the template. A token that is present and not rejected, plus at least one item,
        // gives Collection. A missing token, a rejected token or zero items gives Empty. Zero
        // items with a pending preview gives Placeholder even without a token.
        internal static CurrentCollectionBuilder CreateBuilder(
            TokenState tokenState,
            int appWidgetId,
            int itemCount)
        {
            var hasToken = tokenState.HasToken;
            var isTokenRejected = tokenState.IsTokenRejected;
            var isAccountConfirmed = hasToken && !isTokenRejected;

            var template = CurrentCollectionBuilder.TemplateType.Collection;
            if (!hasToken || isTokenRejected || itemCount == 0)
            {
                template = CurrentCollectionBuilder.TemplateType.Empty;

                // The preview flag is reset here, so only the first build after it was set shows
                // the placeholder.
                if (itemCount == 0 && WidgetService.HasPendingPreview)
                {
                    template = CurrentCollectionBuilder.TemplateType.Placeholder;
                    WidgetService.ResetPendingPreview();
                }
            }

            var builder = new CurrentCollectionBuilder()
                .SetTemplate(template)
                .SetConfirmedAccount(isAccountConfirmed);

            builder.AppWidgetId = appWidgetId;
            return builder;
        }

        internal static void TraceOptions(string method, Bundle newOptions, int appWidgetId)
        {
        }

        #region OnReceive dispatch

        /// <summary>
        /// see https://developer.android.com/reference/android/content/BroadcastReceiver#onreceive
        /// </summary>
        public override async void OnReceive(Context context, Intent intent)
        {
            // Read before dispatch so the validating actions can be rejected when no valid id is
            // present.
            var appWidgetId = GetAppWidgetId(intent);

            // The system update broadcast and the user refresh both take the full update path.
            if (intent.Action == AppWidgetManager.ActionAppwidgetUpdate
                || intent.Action == intentActionRefresh)
            {
                TraceOnReceive(intent, appWidgetId); //include widgetid
                int[] appWidgetIds;
                var source = ResolveUpdateSource(intent, out appWidgetIds);

                // At least one valid id is enough; the whole array, invalid ids included, goes to
                // TriggerUpdate. The returned task is not awaited. Returning early skips
                // base.OnReceive, so the base provider does not also dispatch OnUpdate for this
                // broadcast.
                if (appWidgetIds != null && appWidgetIds.Any(id => id != AppWidgetManager.InvalidAppwidgetId))
                {
                    TriggerUpdate(source, context, appWidgetIds);
                    return;
                }
                else
                {
                    // Reached when the array extra is null or every id is invalid. Execution then
                    // continues to base.OnReceive.
                    Log.Wtf(nameof(CurrentWidget), $"Did not parse appWidgetIds in {nameof(OnReceive)} {intent.Action}");
                }
            }
            else if (validatingHandlers.Contains(intent.Action) && appWidgetId == AppWidgetManager.InvalidAppwidgetId)
            {
                //sanity check for invalid / not updateable widgets
                TraceOnReceive(intent, appWidgetId); //include widgetid
            }
            else if (onReceiveHandlers.TryGetValue(intent.Action, out var handler))
            {
                // Handlers run synchronously on the receiver's thread.
                handler(context, intent);
            }
            else
            {
                TraceOnReceive(intent, appWidgetId); //include widgetid
            }

            // The base provider still dispatches its standard widget broadcasts, such as deleted,
            // enabled, disabled, restored and options changed, to the overrides above.
            base.OnReceive(context, intent);
        }

        private void TraceOnReceive(Intent intent, int appWidgetId)
        {
        }

        // Builds a debug suffix from the intent extras, sorted by key. Extras id=5 and page=2 give
        // " // extras: biz.dalvetra.meteobot.id=5; biz.dalvetra.meteobot.page=2". With no extras
        // bundle at all, the result is an empty string.
        internal static string GetIntentExtrasText(Intent intent)
        {
            var text = string.Empty;
            if (intent.Extras != null)
            {
                var keys = intent.Extras.KeySet()?.ToArray();
                if (keys != null && keys.Any())
                {
                    text += $" // extras: ";
                    text += string.Join("; ", keys.OrderBy(x => x).Select(x => $"{x}={intent.Extras.Get(x)}").ToArray());
                }
                else
                {
                    text += $" // no extras";
                }
            }
            return text;
        }

        // Next and prev share the relative paging overload, differing only in direction.
        private static void OnReceiveNext(Context context, Intent intent)
        {
            OnReceivePage(context, intent, +1);
        }
        private static void OnReceivePrev(Context context, Intent intent)
        {
            OnReceivePage(context, intent, -1);
        }
        // Absolute paging: jumps to argPage (0 when absent) and applies a partial update from the
        // intent.
        private static void OnReceivePage(Context context, Intent intent)
        {
            var destinationPage = intent.GetIntExtra(argPage, 0);
            new CurrentCollectionBuilder()
                 .SetPage(destinationPage)
                 .BuildAndUpdatePartial(context, intent);
        }

        // Builds only the paging change and merges it with a partial update, so the rest of the
        // widget is kept.
        private static void OnReceivePage(Context context, Intent intent, int direction)
        {
            var appWidgetManager = AppWidgetManager.GetInstance(context);
            var appWidgetId = GetAppWidgetId(intent);
            RemoteViews remoteViews = new CurrentCollectionBuilder()
                .MovePage(direction)
                .Build(context);
            appWidgetManager.PartiallyUpdateAppWidget(appWidgetId, remoteViews);
        }

        // Binds the widget to one device. The last used settings serve as a template, and their
        // device list is replaced by the pinned device alone.
        private static void OnReceivePin(Context context, Intent intent)
        {
            var appWidgetId = GetAppWidgetId(intent);

            var deviceId = intent.GetIntExtra(argDeviceId, 0);
            if (deviceId != 0)
            {
                var setting = CurrentPreferenceManager.LoadLastPreference(context);
                setting.Devices = new[] { deviceId };
                
                // The wallpaper is overridden only when the template already uses one and the
                // intent supplies an index of 0 or more.
                if (setting.Style.Wallpaper.HasValue)
                {
                    var wallpaperId = intent.GetIntExtra(argWallpaperId, -1);
                    if (wallpaperId >= 0)
                    {
                        setting.Style.Wallpaper = wallpaperId;
                    }
                }
                // Saving as last used makes this the template for the next pinned widget.
                CurrentPreferenceManager.SavePreference(context, appWidgetId, setting, rememberAsLastUsed: true);

                var appWidgetManager = AppWidgetManager.GetInstance(context);
                var appWidgetOptions = appWidgetManager.GetAppWidgetOptions(appWidgetId);

                // A full rebuild in the refreshing state, because the widget now shows a different
                // device.
                new CurrentCollectionBuilder()
                    .SetRefreshing(true)
                    .BuildAndUpdateComplete("OnReceivePin", context, appWidgetManager, appWidgetId, appWidgetOptions);
            }
        }

        // Handles a collection reload report. The reported count is cached and drives the pager,
        // and the refreshing state is cleared.
        private static void OnReceiveDataSetRefreshed(Context context, Intent intent)
        {
            var appWidgetManager = AppWidgetManager.GetInstance(context);
            var appWidgetId = GetAppWidgetId(intent);
            var appWidgetOptions = appWidgetManager.GetAppWidgetOptions(appWidgetId);
            var itemCount = intent.GetIntExtra(argItemCount, 0);

            var itemRowCount = CurrentItemBuilder.GetForecastRowCount(appWidgetOptions);
            var currentItemCount = CurrentPreferenceManager.LoadPreference(context, appWidgetId).Devices.Length;

            itemCounts[appWidgetId] = itemCount;

            var remoteViews = new CurrentCollectionBuilder()
                .SetPager(itemCount, itemRowCount)
                .SetRefreshing(false)
                .Build(context);

            // if the number of items changed, perform a complete refresh of the widget
            // this also *re-requests* (set of) remote views, so GetViewAt(...) is performed on fresh data
            if (currentItemCount != itemCount)
            {
                UpdateAppWidget("UpdateAppWidget", appWidgetManager, appWidgetId, remoteViews);
            }
            else
            {
                appWidgetManager.PartiallyUpdateAppWidget(appWidgetId, remoteViews);
            }
        }

        // Starting an activity from a receiver context requires NewTask. ExcludeFromRecents keeps
        // the configurator out of the recent apps list.
        private static void OnReceiveConfigure(Context context, Intent intent)
        {
            var appWidgetId = GetAppWidgetId(intent);

            var intentConfigure = new Intent(context, typeof(CurrentConfigurator));
            var bundle = new Bundle();
            bundle.PutInt(AppWidgetManager.ExtraAppwidgetId, appWidgetId);
            bundle.PutBoolean(argLaunchApp, true);
            intentConfigure.PutExtras(bundle);

            intentConfigure.SetFlags(
                ActivityFlags.NewTask
                | ActivityFlags.ExcludeFromRecents);

            context.StartActivity(intentConfigure);
        }
        /// <summary>
        /// This intent handler is executed once the  widget preview is being displayed.
        /// Shortly after the installation completes, this is the first intent that's sent out (from HomeScreen app) to the newly installed widget.
        /// </summary>
        private static void OnReceiveRegister(Context context, Intent intent)
        {
            // NewTask is needed because a broadcast receiver has no activity task of its own.
            var splashIntent = new Intent(context, typeof(SplashActivity));
            splashIntent.SetFlags(ActivityFlags.NewTask);

            context.StartActivity(splashIntent);
        }

        private static void OnReceiveLaunch(Context context, Intent intent)
        {
            var deviceId = intent.GetIntExtra(argId, 0);
            var uri = $"meteobot://Device/Data/{deviceId}";
            CurrentWidget.Launcher.Launch(uri);
        }

       #endregion

       // Token presence is looked up asynchronously; rejection is read from a synchronous flag.
       private static async Task<TokenState> GetTokenStateAsync()
           => new TokenState(
               hasToken: await Mobile.Platform.IdentityService.IsTokenPresentAsync(),
               isTokenRejected: TokenServiceHelper.HasInstallationTokenRejected);

        #region App Widget event handling

        // App and user updates are always online. Host and alarm updates count as online only when
        // automatic updates are enabled; otherwise they are marked offline. For example, an alarm
        // with automatic updates off gives isOffline true. Token state is fetched once for all
        // ids.
        internal static async Task TriggerUpdate(string source, Context context, int[] appWidgetIds)
        {
            var localSource = source == sourceApp || source == sourceUser;
            if (!localSource)
            {
                var widgetService = new WidgetService(new LocalStorage());
                localSource = widgetService.HasAutomaticUpdate();
            }
            var isOffline = !localSource;
            var appWidgetManager = AppWidgetManager.GetInstance(context);
            var tokenState = await GetTokenStateAsync();

            foreach (var appWidgetId in appWidgetIds)
            {
                UpdateAppWidget(
                    tokenState,
                    source,
                    context,
                    appWidgetManager,
                    appWidgetId,
                    isOffline);
            }
        }

        // Rebuilds one widget. Its item count is the number of saved devices, or 0 with no
        // settings.
        internal static void UpdateAppWidget(
            TokenState tokenState,
            string source,
            Context context,
            AppWidgetManager appWidgetManager,
            int appWidgetId,
            bool isOffline)
        {
            var setting = CurrentPreferenceManager.LoadPreference(context, appWidgetId);
            var itemCount = setting?.Devices?.Count() ?? 0;
            var builder = CreateBuilder(tokenState, appWidgetId, itemCount);

            // update all pages (collection) or just the one page (empty widget)
            if (builder.Template == CurrentCollectionBuilder.TemplateType.Collection)
            {
                // The widget's current options are passed on so the builder can size rows for the
                // current widget size.
                var appWidgetOptions = appWidgetManager.GetAppWidgetOptions(appWidgetId);
                builder.SetRefreshing(true)
                    .SetOffline(isOffline)
                    .BuildAndUpdateComplete(
                        "UpdateAppWidget",
                        context,
                        appWidgetManager,
                        appWidgetId,
                        appWidgetOptions);
            }
            else
            {
                //partial update -> empty layout
                RemoteViews remoteViews = builder.Build(context);
                // Non-collection templates are pushed whole, replacing whatever layout was shown
                // before.
                UpdateAppWidget("UpdateAppWidget", appWidgetManager, appWidgetId, remoteViews);
            }
        }
        #endregion
    }
}
