// Stand-in for Android.Appwidget: the provider's dispatch of the widget broadcasts; AppWidgetManager as Android's widget service (placed widgets kept in the data directory so ids go on across runs, a full update replaces a widget's views and a partial one merges into them, a collection's rows made by the app's RemoteViewsService, bound as Android binds it); AppWidgetHost as the home screen shows a widget.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Microsoft.Maui.Dispatching;

namespace Android.Appwidget
{
    public class AppWidgetProvider : BroadcastReceiver
    {
        /// <summary>Dispatches the host's broadcasts to the callbacks, as Android's provider does.</summary>
        public override void OnReceive(Context context, Intent intent)
        {
            var manager = AppWidgetManager.GetInstance(context);
            var extras = intent?.Extras;
            switch (intent?.Action)
            {
                case AppWidgetManager.ActionAppwidgetUpdate:
                    var ids = extras?.GetIntArray(AppWidgetManager.ExtraAppwidgetIds);
                    if (ids != null && ids.Length > 0)
                        OnUpdate(context, manager, ids);
                    break;
                case AppWidgetManager.ActionAppwidgetDeleted:
                    if (extras != null && extras.ContainsKey(AppWidgetManager.ExtraAppwidgetId))
                        OnDeleted(context, new[] { extras.GetInt(AppWidgetManager.ExtraAppwidgetId) });
                    break;
                case AppWidgetManager.ActionAppwidgetEnabled:
                    OnEnabled(context);
                    break;
                case AppWidgetManager.ActionAppwidgetDisabled:
                    OnDisabled(context);
                    break;
            }
        }
        public virtual void OnUpdate(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds) { }
        public virtual void OnAppWidgetOptionsChanged(Context context, AppWidgetManager appWidgetManager, int appWidgetId, Bundle newOptions) { }
        public virtual void OnDeleted(Context context, int[] appWidgetIds) { }
        public virtual void OnEnabled(Context context) { }
        public virtual void OnDisabled(Context context) { }
        public virtual void OnRestored(Context context, int[] oldWidgetIds, int[] newWidgetIds) { }
    }

    /// <summary>
    /// A widget provider as the app's manifest declares it: a broadcast receiver with the
    /// android.appwidget.provider meta-data, whose xml resource names the configure activity and the
    /// initial layout.
    /// </summary>
    public class AppWidgetProviderInfo : Java.Lang.Object
    {
        public ComponentName Provider { get; internal set; }
        public ComponentName Configure { get; internal set; }
        public int InitialLayout { get; internal set; }
        public string Label { get; internal set; }
    }

    /// <summary>
    /// Android's widget service and the home screen's record of its widgets: placed widgets are
    /// kept with their options in the data directory (appwidgets.json), so ids go on across runs as
    /// the widget preferences that the app keys by id do; their views are kept in memory, as the
    /// home screen keeps what it was last given.
    /// </summary>
    public class AppWidgetManager : Java.Lang.Object
    {
        public const string ActionAppwidgetUpdate = "android.appwidget.action.APPWIDGET_UPDATE";
        public const string ActionAppwidgetConfigure = "android.appwidget.action.APPWIDGET_CONFIGURE";
        public const string ActionAppwidgetOptionsChanged = "android.appwidget.action.APPWIDGET_UPDATE_OPTIONS";
        public const string ActionAppwidgetDeleted = "android.appwidget.action.APPWIDGET_DELETED";
        public const string ActionAppwidgetEnabled = "android.appwidget.action.APPWIDGET_ENABLED";
        public const string ActionAppwidgetDisabled = "android.appwidget.action.APPWIDGET_DISABLED";
        public const string ExtraAppwidgetId = "appWidgetId";
        public const string ExtraAppwidgetIds = "appWidgetIds";
        public const string ExtraAppwidgetOptions = "appWidgetOptions";
        public const string ExtraAppwidgetPreview = "appWidgetPreview";
        public const string OptionAppwidgetMinWidth = "appWidgetMinWidth";
        public const string OptionAppwidgetMinHeight = "appWidgetMinHeight";
        public const string OptionAppwidgetMaxWidth = "appWidgetMaxWidth";
        public const string OptionAppwidgetMaxHeight = "appWidgetMaxHeight";
        public const int InvalidAppwidgetId = 0;

        private static readonly object gate = new object();
        private static AppWidgetManager instance;

        private readonly Dictionary<int, Placed> widgets = new Dictionary<int, Placed>();
        private readonly string path = Path.Combine(Microsoft.Maui.PlatformStandIns.DataDirectory, "appwidgets.json");
        private int nextId = 1;

        private sealed class Placed
        {
            public ComponentName Provider;
            public Bundle Options;
            public RemoteViews Views;
            public readonly Dictionary<int, Collection> Collections = new Dictionary<int, Collection>();
        }

        /// <summary>
        /// The first look-up in a process reads the placed widgets; as when a phone starts, their
        /// providers are then sent ENABLED and UPDATE.
        /// </summary>
        public static AppWidgetManager GetInstance(Context context)
        {
            AppWidgetManager created;
            lock (gate)
            {
                if (instance != null)
                    return instance;
                instance = created = new AppWidgetManager();
                created.Load();
            }
            foreach (var provider in created.widgets.Values.Select(w => w.Provider).Distinct().ToList())
            {
                created.Broadcast(provider, ActionAppwidgetEnabled, null);
                created.Broadcast(provider, ActionAppwidgetUpdate, i => i.PutExtra(ExtraAppwidgetIds, created.GetAppWidgetIds(provider)));
            }
            return created;
        }

        /// <summary>The widgets' current views (after partial updates), by widget id.</summary>
        public IDictionary<int, RemoteViews> Views
        {
            get { lock (widgets) return widgets.Where(w => w.Value.Views != null).ToDictionary(w => w.Key, w => w.Value.Views); }
        }

        /// <summary>Asked when the app requests a pin (the home screen's "add to home screen?"); without one the pin is accepted.</summary>
        public static Action<AppWidgetProviderInfo, Action<bool>> PinRequested { get; set; }

        public bool IsRequestPinAppWidgetSupported => true;

        // ---- the app's providers -----------------------------------------------------------

        /// <summary>The app's type for a component: the type itself, or the one whose Java name (or manifest name) it gives.</summary>
        internal static Type TypeOf(ComponentName component)
        {
            if (component == null)
                return null;
            if (component.Type != null)
                return component.Type;
            return ActivityHost.AppTypes().FirstOrDefault(t => Java.Lang.Class.FromType(t).Name == component.ClassName
                || t.GetCustomAttribute<ActivityAttribute>()?.Name == component.ClassName
                || t.GetCustomAttribute<BroadcastReceiverAttribute>()?.Name == component.ClassName);
        }

        public IList<AppWidgetProviderInfo> GetInstalledProviders()
        {
            var list = new List<AppWidgetProviderInfo>();
            foreach (var type in ActivityHost.AppTypes().Where(t => typeof(AppWidgetProvider).IsAssignableFrom(t) && t.GetCustomAttribute<BroadcastReceiverAttribute>() != null))
            {
                var meta = type.GetCustomAttributes<MetaDataAttribute>().FirstOrDefault(m => m.Name == "android.appwidget.provider");
                if (meta?.Resource == null)
                    continue;
                var info = new AppWidgetProviderInfo
                {
                    Provider = new ComponentName(Application.Context, type),
                    Label = type.GetCustomAttribute<BroadcastReceiverAttribute>().Label,
                };
                var file = Path.Combine(Path.GetDirectoryName(LayoutInflater.LayoutDirectory), "xml", meta.Resource.Substring(meta.Resource.IndexOf('/') + 1) + ".xml");
                if (File.Exists(file))
                {
                    XNamespace android = "http://schemas.android.com/apk/res/android";
                    var root = XDocument.Load(file).Root;
                    var layout = (string)root.Attribute(android + "initialLayout");
                    if (layout != null)
                        info.InitialLayout = Android.Content.Res.ResourceIdentifiers.Find(layout.Substring(layout.IndexOf('/') + 1), "layout");
                    var configure = (string)root.Attribute(android + "configure");
                    if (configure != null)
                    {
                        var named = new ComponentName(Application.Context.PackageName, configure);
                        var configureType = TypeOf(named);
                        info.Configure = configureType != null ? new ComponentName(Application.Context, configureType) : named;
                    }
                }
                list.Add(info);
            }
            return list;
        }

        // ---- placing and removing ------------------------------------------------------------

        /// <summary>Places a widget of the provider (310 x 400 dp unless told) and returns its id; the provider's first widget enables it.</summary>
        public int PlaceWidget(ComponentName provider, int minWidth = 310, int minHeight = 400)
        {
            int id;
            bool first;
            lock (widgets)
            {
                first = !widgets.Values.Any(w => w.Provider.Equals(provider));
                id = nextId++;
                var options = new Bundle();
                options.PutInt(OptionAppwidgetMinWidth, minWidth);
                options.PutInt(OptionAppwidgetMinHeight, minHeight);
                options.PutInt(OptionAppwidgetMaxWidth, minWidth);
                options.PutInt(OptionAppwidgetMaxHeight, minHeight);
                widgets[id] = new Placed { Provider = provider, Options = options };
                Save();
            }
            if (first)
                Broadcast(provider, ActionAppwidgetEnabled, null);
            return id;
        }

        /// <summary>Takes a widget off the home screen: the provider hears DELETED, and DISABLED after its last one.</summary>
        public void DeleteWidget(int appWidgetId)
        {
            ComponentName provider;
            bool last;
            lock (widgets)
            {
                if (!widgets.TryGetValue(appWidgetId, out var w))
                    return;
                widgets.Remove(appWidgetId);
                provider = w.Provider;
                last = !widgets.Values.Any(x => x.Provider.Equals(provider));
                Save();
            }
            Broadcast(provider, ActionAppwidgetDeleted, i => i.PutExtra(ExtraAppwidgetId, appWidgetId));
            if (last)
                Broadcast(provider, ActionAppwidgetDisabled, null);
        }

        private void Broadcast(ComponentName provider, string action, Action<Intent> fill)
        {
            var type = TypeOf(provider);
            if (type == null)
                return;
            var intent = new Intent(Application.Context, type).SetAction(action);
            fill?.Invoke(intent);
            Application.Context.SendBroadcast(intent);
        }

        private void Load()
        {
            if (!File.Exists(path))
                return;
            try
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(path));
                nextId = doc.RootElement.GetProperty("nextId").GetInt32();
                foreach (var w in doc.RootElement.GetProperty("widgets").EnumerateArray())
                {
                    var options = new Bundle();
                    foreach (var o in w.GetProperty("options").EnumerateObject())
                        options.PutInt(o.Name, o.Value.GetInt32());
                    widgets[w.GetProperty("id").GetInt32()] = new Placed
                    {
                        Provider = new ComponentName(w.GetProperty("package").GetString(), w.GetProperty("class").GetString()),
                        Options = options,
                    };
                }
            }
            catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException)
            {
                // an unreadable record starts an empty home screen
            }
        }

        private void Save()
        {
            var doc = new Dictionary<string, object>
            {
                ["nextId"] = nextId,
                ["widgets"] = widgets.Select(w => new Dictionary<string, object>
                {
                    ["id"] = w.Key,
                    ["package"] = w.Value.Provider.PackageName,
                    ["class"] = w.Value.Provider.ClassName,
                    ["options"] = w.Value.Options.KeySet().ToDictionary(k => k, k => w.Value.Options.GetInt(k)),
                }).ToList(),
            };
            File.WriteAllText(path, JsonSerializer.Serialize(doc));
        }

        public int[] GetAppWidgetIds(ComponentName provider)
        {
            lock (widgets)
                return widgets.Where(w => w.Value.Provider.Equals(provider)).Select(w => w.Key).ToArray();
        }

        public Bundle GetAppWidgetOptions(int appWidgetId)
        {
            lock (widgets)
                return widgets.TryGetValue(appWidgetId, out var w) ? new Bundle(w.Options) : new Bundle();
        }

        // ---- views ---------------------------------------------------------------------------

        /// <summary>
        /// Replaces the widget's views (a copy is kept, as Android parcels them). Views of the
        /// layout the widget already shows are applied on top of it, as Android's widget host
        /// recycles its view for the same layout (the bound collection and the page shown stay).
        /// </summary>
        public void UpdateAppWidget(int appWidgetId, RemoteViews views)
        {
            lock (widgets)
            {
                if (!widgets.TryGetValue(appWidgetId, out var w))
                    return;
                if (views != null && w.Views != null && w.Views.LayoutId == views.LayoutId)
                    w.Views.Merge(views);
                else
                    w.Views = views == null ? null : new RemoteViews(views);
                Bind(appWidgetId, w);
            }
        }

        public void UpdateAppWidget(int[] appWidgetIds, RemoteViews views) { foreach (var id in appWidgetIds) UpdateAppWidget(id, views); }

        public void UpdateAppWidget(ComponentName provider, RemoteViews views) => UpdateAppWidget(GetAppWidgetIds(provider), views);

        /// <summary>Merges the changes into the widget's current views; a widget that has none yet ignores them.</summary>
        public void PartiallyUpdateAppWidget(int appWidgetId, RemoteViews views)
        {
            lock (widgets)
            {
                if (!widgets.TryGetValue(appWidgetId, out var w) || w.Views == null || views == null)
                    return;
                w.Views.Merge(views);
                Bind(appWidgetId, w);
            }
        }

        /// <summary>The collection's factory is asked for its data again, then for its rows.</summary>
        public void NotifyAppWidgetViewDataChanged(int appWidgetId, int viewId)
        {
            Collection collection = null;
            lock (widgets)
            {
                if (widgets.TryGetValue(appWidgetId, out var w))
                    w.Collections.TryGetValue(viewId, out collection);
            }
            collection?.Refresh();
        }

        public void NotifyAppWidgetViewDataChanged(int[] appWidgetIds, int viewId) { foreach (var id in appWidgetIds) NotifyAppWidgetViewDataChanged(id, viewId); }

        /// <summary>
        /// The home screen asks the user, then places the widget: the provider hears UPDATE, and the
        /// callback is sent with the new id filled in.
        /// </summary>
        public bool RequestPinAppWidget(ComponentName provider, Bundle extras, PendingIntent successCallback)
        {
            var info = GetInstalledProviders().FirstOrDefault(p => p.Provider.Equals(provider));
            void Answer(bool accepted)
            {
                if (!accepted)
                    return;
                var id = PlaceWidget(provider);
                Broadcast(provider, ActionAppwidgetUpdate, i => i.PutExtra(ExtraAppwidgetIds, new[] { id }));
                var fillIn = new Intent();
                fillIn.PutExtra(ExtraAppwidgetId, id);
                successCallback?.Send(Application.Context, Result.Ok, fillIn);
            }
            if (PinRequested != null)
                PinRequested(info ?? new AppWidgetProviderInfo { Provider = provider }, Answer);
            else
                Answer(true);
            return true;
        }

        // ---- collections -----------------------------------------------------------------------

        /// <summary>The rows of a widget's collection view (null while they are being made).</summary>
        internal IReadOnlyList<RemoteViews> RowsOf(int appWidgetId, int viewId)
        {
            lock (widgets)
                return widgets.TryGetValue(appWidgetId, out var w) && w.Collections.TryGetValue(viewId, out var c) ? c.Rows : null;
        }

        /// <summary>
        /// As the host binds a collection's RemoteViewsService: an adapter intent that the views
        /// name for the first time gets a new factory (created, then asked for its data); an equal
        /// intent keeps the factory it has.
        /// </summary>
        private static void Bind(int appWidgetId, Placed w)
        {
            var adapters = w.Views?.RemoteAdapters ?? new Dictionary<int, Intent>();
            foreach (var viewId in w.Collections.Keys.Where(k => !adapters.ContainsKey(k)).ToList())
                w.Collections.Remove(viewId);
            foreach (var pair in adapters)
            {
                if (w.Collections.TryGetValue(pair.Key, out var bound) && FilterEquals(bound.Intent, pair.Value))
                    continue;
                var type = TypeOf(pair.Value.Component);
                if (type == null || !typeof(RemoteViewsService).IsAssignableFrom(type))
                    continue;
                var service = (RemoteViewsService)Activator.CreateInstance(type);
                service.OnCreate();
                var factory = service.OnGetViewFactory(pair.Value);
                if (factory == null)
                    continue;
                factory.OnCreate();
                var collection = new Collection(pair.Value, factory);
                w.Collections[pair.Key] = collection;
                collection.Refresh();
            }
        }

        private static bool FilterEquals(Intent a, Intent b) =>
            a.Action == b.Action && Equals(a.Data, b.Data) && Equals(a.Component, b.Component);

        /// <summary>A bound factory: its data and rows are made on a worker thread, as Android's binder thread does.</summary>
        private sealed class Collection
        {
            private readonly object gate = new object();
            private bool running;
            private bool again;

            public Collection(Intent intent, RemoteViewsService.IRemoteViewsFactory factory)
            {
                Intent = intent;
                Factory = factory;
            }

            public Intent Intent { get; }
            public RemoteViewsService.IRemoteViewsFactory Factory { get; }
            public IReadOnlyList<RemoteViews> Rows { get; private set; }

            public void Refresh()
            {
                lock (gate)
                {
                    if (running)
                    {
                        again = true;
                        return;
                    }
                    running = true;
                }
                Task.Run(() =>
                {
                    while (true)
                    {
                        try
                        {
                            Factory.OnDataSetChanged();
                            var rows = new List<RemoteViews>();
                            for (int i = 0; i < Factory.Count; i++)
                                rows.Add(Factory.GetViewAt(i));
                            Rows = rows;
                        }
                        catch (Exception e)
                        {
                            Console.Error.WriteLine("!! widget rows: " + e);
                        }
                        UiLoop.Wake();
                        lock (gate)
                        {
                            if (!again)
                            {
                                running = false;
                                return;
                            }
                            again = false;
                        }
                    }
                });
            }
        }
    }

    /// <summary>The home screen's view of one widget.</summary>
    public class AppWidgetHostView : FrameLayout
    {
        public AppWidgetHostView(Context context) : base(context) { }
        /// <summary>True while a collection's rows are still being made.</summary>
        public bool IsLoading { get; internal set; }
    }

    /// <summary>
    /// What shows widgets on the home screen: a widget's views are inflated and their actions
    /// replayed; a collection view gets its rows (the factory's) before the actions run, so paging
    /// and the displayed row apply to them, and its empty view shows when it has none.
    /// </summary>
    public class AppWidgetHost : Java.Lang.Object
    {
        public AppWidgetHost(Context context, int hostId) { }

        /// <summary>The widget's views; its provider's initial layout while it has none of its own.</summary>
        public AppWidgetHostView CreateView(Context context, int appWidgetId, AppWidgetProviderInfo appWidget)
        {
            var manager = AppWidgetManager.GetInstance(context);
            var host = new AppWidgetHostView(context);
            manager.Views.TryGetValue(appWidgetId, out var views);
            if (views == null)
            {
                if (appWidget?.InitialLayout > 0)
                    host.AddView(LayoutInflater.From(context).Inflate(appWidget.InitialLayout, host, false));
                return host;
            }
            var content = LayoutInflater.From(context).Inflate(views.LayoutId, host, false);
            foreach (var adapter in views.RemoteAdapters)
            {
                if (!(content.FindViewById(adapter.Key) is ViewGroup collection))
                    continue;
                var rows = manager.RowsOf(appWidgetId, adapter.Key);
                if (rows == null)
                    host.IsLoading = true;
                foreach (var row in rows ?? new List<RemoteViews>())
                    collection.AddView(row.Apply(context, collection));
                if (views.EmptyViews.TryGetValue(adapter.Key, out var emptyId) && content.FindViewById(emptyId) is View empty)
                    empty.Visibility = collection.ChildCount == 0 ? ViewStates.Visible : ViewStates.Gone;
            }
            views.Reapply(context, content);
            host.AddView(content);
            return host;
        }
    }
}
