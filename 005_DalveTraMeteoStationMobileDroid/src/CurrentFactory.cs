using System;
using System.Collections.Concurrent;
using System.Linq;

using Android.Appwidget;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.Core.Content;

using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Widget;

using String = Java.Lang.String;

namespace DalveTra.MeteoStation.Mobile.Droid
{
    /// <summary>
    /// Serves the rows of one app widget, whose id is read from the intent at construction.
    /// OnDataSetChanged runs on a background thread, and the row getters read the items and setting
    /// it leaves behind.
    /// </summary>
    class CurrentFactory : Java.Lang.Object, RemoteViewsService.IRemoteViewsFactory
    {
        // THREAD SAFETY: The following two dictionaries are accessed by both the UI thread and the background thread.
        // They allow the UI thread to mark a dataset as STALE (requiring refresh).  Then while processing the refresh request
        // inside the background thread we can check if relevant changes have occurred within the thread to tell if we need
        // to refetch data.  We need separate logs for online and offline events so as to avoid the situation where an offline event
        // happens then is immediately cleared by an online event, which would prevent the first refresh from ever happening.  Or
        // where an online event be absorbed by a succeeding offline event where we'd never get a chance to refetch.  By keeping these
        // separate, any time either logs detects a difference between the event time and our local refresh time we know we should refetch.
        // We do not delete the log entries due to the possibility that an offline event will happen during the middle of an online refresh.
        // In that scenario we could no longer know if the offline event was captured, which may cause us to skip the next needed refresh and
        // leave minutes or hours of stale data on the screen.
        private static readonly ConcurrentDictionary<int, long> messageLogOnline = new ConcurrentDictionary<int, long>();
        private static readonly ConcurrentDictionary<int, long> messageLogOffline = new ConcurrentDictionary<int, long>();

        // Marks a particular app widget as needing a refresh on the next trip through the background thread.  The value is a timestamp;
        // an existing entry is only replaced by a newer one.
        internal static void SetPendingRefresh(int appWidgetId, bool isOffline)
        {
            var log = isOffline ? messageLogOffline : messageLogOnline;
            var timestamp = DateTime.UtcNow.Ticks;
            // Keeps the larger tick, so a late or out-of-order call can never move an entry back
            // in time. Two calls in the same tick leave the value unchanged.
            log.AddOrUpdate(appWidgetId, timestamp, (key, value) => timestamp > value ? timestamp : value);
        }

        private bool IsPendingRefreshOnline
        {
            get
            {
                // A widget with no entry in a log reads as 0 ticks. With neither log written, 0 >=
                // 0 holds and the widget counts as online.
                messageLogOnline.TryGetValue(appWidgetId, out var onlineRefreshTick);
                messageLogOffline.TryGetValue(appWidgetId, out var offlineRefreshTick);

                // If the online event is newer or the same as the offline event, then the network must be up
                return onlineRefreshTick >= offlineRefreshTick;
            }
        }

        private readonly DeviceInfoService deviceInfoService = new DeviceInfoService();
        private readonly WidgetManager widgetManager = new WidgetManager();
        private readonly LocalStorage localStorage = new LocalStorage();
        private readonly LocalizeService localizeService = new LocalizeService();

        public int Count
        {
            get
            {
                // Before the first reload, and after OnDestroy, items is null and the list shows
                // no rows.
                return items != null ? items.Length : 0;
            }
        }

        public bool HasStableIds
        {
            get
            {
                // Ids are row positions, so they stay stable only while the order of
                // setting.Devices is unchanged.
                return true;
            }
        }

        public RemoteViews LoadingView
        {
            get
            {
                return CurrentItemBuilder.CreateLoadingView(context);
            }
        }

        public int ViewTypeCount
        {
            get
            {
                return 1;
            }
        }

        private readonly Context context;
        private CurrentItemModel[] items;
        private CurrentSetting setting;
        private int appWidgetId;
        private float scale = 1.0f;

        public CurrentFactory(Context context, Intent intent)
        {
            this.context = context;
            appWidgetId = CurrentWidget.GetAppWidgetId(intent);
        }

        /// <summary>
        /// Reloads the measurements stored for the widget's devices, converts them to the user's units
        /// and broadcasts an intent announcing that the dataset has changed.
        /// </summary>
        private void ReloadDataset()
        {
            var deviceIds = setting?.Devices ?? Array.Empty<int>();
            var response = new WidgetService(localStorage).GetMeasurements();

            var convertor = new ConvertDataService(UserPreferencesService.Instance?.UserPreferences?.MeasureUnitSettings);

            // Rows follow the order of setting.Devices, not the order of the response. Devices
            // missing from the stored measurements are dropped, so items can be shorter than the
            // device list, and a repeated id yields a repeated row.
            items = deviceIds
                .Select(x => response.Items.FirstOrDefault(z => z.ID == x))
                .Where(x => x != null)
                .Select(x => WidgetService.Convert(convertor, x))
                .ToArray();

            Intent intent = CurrentWidget.CreateIntent(context, appWidgetId, "biz.dalvetra.meteobot.datasetchanged");
            var extras = new Bundle();
            // The item count goes out with the broadcast so the receiver can see how many rows
            // this reload produced.
            extras.PutInt("biz.dalvetra.meteobot.items", items.Length);
            intent.PutExtras(extras);
            context.SendBroadcast(intent);
        }

        /// <summary>
        /// Loads the widget's settings and, when the network is up, refreshes the measurements
        /// of its devices from the web service.
        /// </summary>
        private void FetchFromWebService()
        {
            Setup.InitializeUserPreferecensesForProcessStart(localStorage, localizeService);
            setting = CurrentPreferenceManager.LoadPreference(context, appWidgetId);

            // With no saved preference, setting stays null. ReloadDataset then uses an empty
            // device list and the widget shows no rows.
            if (setting == null)
            {
                return;
            }

            int[] deviceIds = setting.Devices;

            if (deviceIds.Any())
            {
                // The flag is read once, before the token setup runs, so any event logged after
                // this point is handled on the next pass.
                var isPendingRefreshOnline = IsPendingRefreshOnline;
                if (!TokenServiceHelper.HasSessionTokenInitialized)
                    TokenServiceHelper.RefreshSessionToken().GetAwaiter().GetResult();
                if (isPendingRefreshOnline)
                    new WidgetService(TokenServiceHelper.SessionToken, localStorage).Refresh(setting).ConfigureAwait(false).GetAwaiter().GetResult();
            }
        }

        public void OnCreate()
        {
        }

        public void OnDataSetChanged()
        {
            var appWidgetManager = AppWidgetManager.GetInstance(context);
            // The scale is read again on every data change, so a resize is picked up on the next
            // refresh.
            scale = CurrentItemBuilder.GetScale(appWidgetManager.GetAppWidgetOptions(appWidgetId));

            // Fetching has to come first, since the reload only reads measurements that are
            // already stored locally.
            FetchFromWebService();
            ReloadDataset();
        }

        public void OnDestroy()
        {
            items = null;
        }

        public long GetItemId(int i)
        {
            return i;
        }

        public RemoteViews GetViewAt(int i)
        {
            // A position outside the current array, for instance after a reload made it shorter,
            // gets a placeholder row instead of an index error.
            if (i < 0 || i >= items.Length)
            {
                return GetView(CurrentConfigurator.CreatePlaceholder(), i);
            }
            var item = items[i];
            return GetView(item, i);
        }

        private RemoteViews GetView(CurrentItemModel item, int i)
        {
            // items.Length is passed as the row total, which can differ from the device count
            // after missing devices were dropped.
            var rv = CurrentItemBuilder.CreateAndPopulateRemoteViews(context, setting, item, i, items.Length, scale, true);

            CurrentItemBuilder.ApplyStyle(context, rv, setting?.Style);

            var appWidgetManager = AppWidgetManager.GetInstance(context);
            CurrentItemBuilder.UpdateItemForSize(context, rv, appWidgetId, appWidgetManager.GetAppWidgetOptions(appWidgetId), scale);

            return rv;
        }
    }
}
