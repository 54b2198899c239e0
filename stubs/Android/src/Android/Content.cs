// Stand-in for Android.Content (Context, Intent, SharedPreferences, ComponentName, ...): intents carry their extras, preferences are kept in a file per name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
        WorldReadable = 1,
        WorldWriteable = 2,
        Append = 32768,
        MultiProcess = 4,
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string CameraService = "camera";
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string PowerService = "power";
        public const string WindowService = "window";
        public const string ConnectivityService = "connectivity";
        public const string WifiService = "wifi";

        /// <summary>The package name that the manifest gives the app.</summary>
        public static string DefaultPackageName { get; set; } = "biz.dalvetra.meteobot";

        private static readonly Dictionary<string, Java.Lang.Object> systemServices = new Dictionary<string, Java.Lang.Object>();

        public virtual string PackageName => DefaultPackageName;

        public virtual Context ApplicationContext => Android.App.Application.Context;

        public virtual Resources Resources => Resources.System;

        public virtual AssetManager Assets => AssetManager.Instance;

        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

        public virtual PackageManager PackageManager { get; } = new PackageManager();

        public virtual Resources.Theme Theme => new Resources.Theme();

        public virtual Java.IO.File CacheDir => Dir("cache");

        private static Java.IO.File Dir(string name)
        {
            var path = Path.Combine(Microsoft.Maui.PlatformStandIns.DataDirectory, name);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        /// <summary>
        /// The mode is ignored here, so every mode opens the same private file; on Android, recent
        /// versions reject the world-readable and world-writeable modes with a SecurityException.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
            => SharedPreferences.Open(name);

        /// <summary>System services are made once per process and shared, as on a phone.</summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            lock (systemServices)
            {
                if (!systemServices.TryGetValue(name, out var service))
                {
                    // Each service is built with the context that asks for it first and then
                    // shared by every context, so the layout inflater stays bound to that first
                    // context; on Android, an activity's GetSystemService gives an inflater bound
                    // to that activity.
                    service = name switch
                    {
                        WindowService => new Android.Views.WindowManager(),
                        LocationService => new Android.Locations.LocationManager(),
                        NotificationService => new NotificationManager(),
                        LayoutInflaterService => new Android.Views.LayoutInflater(this),
                        CameraService => new Android.Hardware.Camera2.CameraManager(),
                        PowerService => new PowerManager(),
                        ConnectivityService => new Android.Net.ConnectivityManager(),
                        WifiService => new Android.Net.Wifi.WifiManager(),
                        _ => null,
                    };
                    if (service != null)
                        systemServices[name] = service;
                }
                return service;
            }
        }

        public string GetString(int resId) => Resources.GetString(resId);

        public virtual void StartActivity(Intent intent) => ActivityHost.StartActivity(this, intent);

        public virtual void SendBroadcast(Intent intent) => ActivityHost.SendBroadcast(this, intent);

        /// <summary>
        /// Starts nothing and always returns null; on Android, this starts or delivers to the named
        /// service and returns its component.
        /// </summary>
        public virtual ComponentName StartService(Intent service) => null;
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(Context baseContext) { BaseContext = baseContext; }
        public Context BaseContext { get; protected set; }
    }

    public class ContentResolver : Java.Lang.Object
    {
        public const string SchemeAndroidResource = "android.resource";
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string package, string className) { PackageName = package; ClassName = className; }
        public ComponentName(Context context, string className) : this(context?.PackageName, className) { }
        public ComponentName(Context context, Java.Lang.Class cls) : this(context?.PackageName, cls?.Name) { Type = cls?.Type; }
        public ComponentName(Context context, Type type) : this(context, Java.Lang.Class.FromType(type)) { }
        public string PackageName { get; }
        public string ClassName { get; }
        internal Type Type { get; }
        public override string ToString() => $"ComponentInfo{{{PackageName}/{ClassName}}}";
        public override bool Equals(object obj) => obj is ComponentName c && c.PackageName == PackageName && c.ClassName == ClassName;
        public override int GetHashCode() => (PackageName + "/" + ClassName).GetHashCode();
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraAlarmCount = "android.intent.extra.ALARM_COUNT";

        private Bundle extras;

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); }
        public Intent(Context packageContext, Java.Lang.Class cls) { Component = new ComponentName(packageContext, cls); }
        /// <summary>
        /// Categories are not copied here, so the copy starts with none; Android's copy constructor
        /// keeps the original's categories.
        /// </summary>
        public Intent(Intent original)
        {
            Action = original.Action;
            Data = original.Data;
            Flags = original.Flags;
            Component = original.Component;
            if (original.extras != null)
                extras = new Bundle(original.extras);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public ActivityFlags Flags { get; set; }
        public ComponentName Component { get; set; }
        public ICollection<string> Categories { get; } = new List<string>();

        /// <summary>A copy of the extras, null when there are none (as on Android).</summary>
        public Bundle Extras => extras == null ? null : new Bundle(extras);

        private Bundle Put(string name, object value)
        {
            extras ??= new Bundle();
            extras.Put(name, value);
            return extras;
        }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent AddCategory(string category) { Categories.Add(category); return this; }

        public Intent PutExtra(string name, string value) { Put(name, value); return this; }
        public Intent PutExtra(string name, int value) { Put(name, value); return this; }
        public Intent PutExtra(string name, long value) { Put(name, value); return this; }
        public Intent PutExtra(string name, bool value) { Put(name, value); return this; }
        public Intent PutExtra(string name, double value) { Put(name, value); return this; }
        public Intent PutExtra(string name, int[] value) { Put(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { Put(name, value); return this; }
        public Intent PutExtra(string name, Bundle value) { Put(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { Put(name, value); return this; }

        public Intent PutExtras(Bundle bundle)
        {
            if (bundle != null)
                foreach (var key in bundle.KeySet())
                    Put(key, bundle.GetRaw(key));
            return this;
        }

        public Intent PutExtras(Intent src) => PutExtras(src?.extras);

        public string GetStringExtra(string name) => extras?.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => extras == null ? defaultValue : extras.GetInt(name, defaultValue);

        public override string ToString() => $"Intent {{ act={Action} dat={Data} flg={Flags} cmp={Component} }}";
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter() { }
        public IntentFilter(string action) { AddAction(action); }
        public IList<string> Actions { get; } = new List<string>();
        public void AddAction(string action) => Actions.Add(action);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    /// <summary>Declares a broadcast receiver for the manifest.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Label { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Exported { get; set; }
        public string Name { get; set; }
        public string Permission { get; set; }
        public string Icon { get; set; }
    }

    public interface ISharedPreferences : Android.Runtime.IJavaObject
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        bool GetBoolean(string key, bool defValue);
        float GetFloat(string key, float defValue);
        ICollection<string> GetStringSet(string key, ICollection<string> defValues);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor Clear();
        bool Commit();
        void Apply();
    }

    /// <summary>
    /// One preferences file per name, kept as JSON under the data directory
    /// (Microsoft.Maui.PlatformStandIns.DataDirectory/shared_prefs/NAME.json); every
    /// GetSharedPreferences call with the same name returns the same instance.
    /// </summary>
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        private readonly object gate = new object();
        private readonly Dictionary<string, object> values;
        private readonly string path;

        private SharedPreferences(string path)
        {
            this.path = path;
            values = Read(path);
        }

        internal static SharedPreferences Open(string name)
        {
            lock (open)
            {
                if (!open.TryGetValue(name, out var preferences))
                {
                    var dir = Path.Combine(Microsoft.Maui.PlatformStandIns.DataDirectory, "shared_prefs");
                    Directory.CreateDirectory(dir);
                    preferences = new SharedPreferences(Path.Combine(dir, name + ".json"));
                    open[name] = preferences;
                }
                return preferences;
            }
        }

        private static Dictionary<string, object> Read(string path)
        {
            var result = new Dictionary<string, object>();
            if (!File.Exists(path))
                return result;
            try
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(path));
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    var v = p.Value;
                    var kind = v.GetProperty("t").GetString();
                    var raw = v.GetProperty("v");
                    result[p.Name] = kind switch
                    {
                        "s" => raw.GetString(),
                        "i" => raw.GetInt32(),
                        "l" => raw.GetInt64(),
                        "b" => raw.GetBoolean(),
                        "f" => raw.GetSingle(),
                        "set" => (object)raw.EnumerateArray().Select(x => x.GetString()).ToList(),
                        _ => null,
                    };
                }
            }
            catch (Exception)
            {
                // an unreadable file starts empty, as a cleared app's preferences do
            }
            return result;
        }

        private void Write()
        {
            var doc = new Dictionary<string, object>();
            foreach (var pair in values)
            {
                string kind = pair.Value switch
                {
                    string => "s",
                    int => "i",
                    long => "l",
                    bool => "b",
                    float => "f",
                    _ => "set",
                };
                doc[pair.Key] = new Dictionary<string, object> { ["t"] = kind, ["v"] = pair.Value };
            }
            File.WriteAllText(path, JsonSerializer.Serialize(doc));
        }

        public IDictionary<string, object> All
        {
            get { lock (gate) return new Dictionary<string, object>(values); }
        }

        public bool Contains(string key) { lock (gate) return values.ContainsKey(key); }

        private T Get<T>(string key, T defValue)
        {
            lock (gate)
            {
                if (key != null && values.TryGetValue(key, out var v))
                {
                    if (v is T t)
                        return t;
                    if (v != null)
                        throw new InvalidCastException($"{key} holds a {v.GetType().Name}, not a {typeof(T).Name}");
                }
                return defValue;
            }
        }

        public string GetString(string key, string defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public float GetFloat(string key, float defValue) => Get(key, defValue);
        public ICollection<string> GetStringSet(string key, ICollection<string> defValues)
        {
            var list = Get<List<string>>(key, null);
            return list == null ? defValues : new List<string>(list);
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferences owner;
            private readonly List<Action<Dictionary<string, object>>> changes = new List<Action<Dictionary<string, object>>>();

            public Editor(SharedPreferences owner) { this.owner = owner; }

            private ISharedPreferencesEditor Change(Action<Dictionary<string, object>> change) { changes.Add(change); return this; }

            public ISharedPreferencesEditor PutString(string key, string value) => Change(d => { if (value == null) d.Remove(key); else d[key] = value; });
            public ISharedPreferencesEditor PutInt(string key, int value) => Change(d => d[key] = value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Change(d => d[key] = value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Change(d => d[key] = value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Change(d => d[key] = value);
            public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) => Change(d => { if (values == null) d.Remove(key); else d[key] = new List<string>(values); });
            public ISharedPreferencesEditor Remove(string key) => Change(d => d.Remove(key));
            // As on Android, Clear runs before the puts of the same edit, whatever their order.
            public ISharedPreferencesEditor Clear() { changes.Insert(0, d => d.Clear()); return this; }

            public bool Commit()
            {
                lock (owner.gate)
                {
                    foreach (var change in changes)
                        change(owner.values);
                    changes.Clear();
                    try
                    {
                        owner.Write();
                        return true;
                    }
                    catch (IOException)
                    {
                        return false;
                    }
                }
            }

            /// <summary>
            /// Commits at once, writing the file on the caller's thread and dropping the result; on
            /// Android, Apply updates memory at once and writes the file in the background.
            /// </summary>
            public void Apply() => Commit();
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    [Flags]
    public enum ConfigChanges
    {
        Mcc = 1,
        Mnc = 2,
        Locale = 4,
        Touchscreen = 8,
        Keyboard = 16,
        KeyboardHidden = 32,
        Navigation = 64,
        Orientation = 128,
        ScreenLayout = 256,
        UiMode = 512,
        ScreenSize = 1024,
        SmallestScreenSize = 2048,
        Density = 4096,
        LayoutDirection = 8192,
        FontScale = 1073741824,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>The intent that starts the app's launcher activity (found by the host).</summary>
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            // The package name is ignored and an intent is always returned, without a component
            // when the host knows no launcher type; on Android, a package with no launcher
            // activity gives null.
            var intent = new Intent(Intent.ActionMain);
            intent.AddCategory(Intent.CategoryLauncher);
            var launcher = ActivityHost.LauncherActivityType;
            if (launcher != null)
                intent.Component = new ComponentName(Android.App.Application.Context, launcher);
            return intent;
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = Android.Util.DisplayMetrics.Default;

        /// <summary>
        /// Looks a resource up by name in the app's designer class (the type registered in
        /// <see cref="ResourceIdentifiers"/>); 0 when there is none, as on Android.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
            => ResourceIdentifiers.Find(name, defType);

        public string GetString(int id) => ResourceIdentifiers.GetString(id);

        /// <summary>
        /// Always gives black, whatever the id and theme; Android returns the resource's color and
        /// throws NotFoundException for an id it does not have.
        /// </summary>
        public Android.Graphics.Color GetColor(int id, Theme theme) => Android.Graphics.Color.Black;

        public sealed class Theme : Java.Lang.Object { }
    }

    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
    }

    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] states, int[] colors) { States = states; Colors = colors; }
        public int[][] States { get; }
        public int[] Colors { get; }
        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(new[] { new int[0] }, new[] { color.ToArgb() });
    }

    /// <summary>Assets are read from the "Assets" folder beside the app (METEOBOT_ASSETS_DIR overrides).</summary>
    public class AssetManager : Java.Lang.Object
    {
        public static AssetManager Instance { get; } = new AssetManager();

        public static string Root
        {
            get
            {
                var dir = System.Environment.GetEnvironmentVariable("METEOBOT_ASSETS_DIR");
                return string.IsNullOrWhiteSpace(dir) ? Path.Combine(AppContext.BaseDirectory, "Assets") : dir;
            }
        }

        public Stream Open(string fileName)
        {
            var path = Path.Combine(Root, fileName);
            if (!File.Exists(path))
                throw new Java.IO.IOException(fileName);
            return File.OpenRead(path);
        }

        public string[] List(string path)
        {
            var dir = Path.Combine(Root, path ?? string.Empty);
            return Directory.Exists(dir)
                ? Directory.EnumerateFileSystemEntries(dir).Select(Path.GetFileName).ToArray()
                : new string[0];
        }
    }

    /// <summary>
    /// The bridge from Resources.GetIdentifier to the app's resource designer class: the app
    /// registers its designer type (nested Drawable/Id/Layout/String classes of int constants).
    /// </summary>
    public static class ResourceIdentifiers
    {
        private static readonly Dictionary<string, int> byName = new Dictionary<string, int>();
        private static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        private static readonly Dictionary<int, string> strings = new Dictionary<int, string>();
        private static bool scanned;

        /// <summary>Finds the app's designer (_Microsoft.Android.Resource.Designer.ResourceConstant) once.</summary>
        private static void EnsureScanned()
        {
            if (scanned)
                return;
            scanned = true;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var designer = assembly.GetType("_Microsoft.Android.Resource.Designer.ResourceConstant", false);
                if (designer != null)
                    Register(designer);
            }
        }

        public static void Register(Type designer)
        {
            lock (byName)
            {
                foreach (var nested in designer.GetNestedTypes())
                {
                    var kind = nested.Name.ToLowerInvariant();
                    foreach (var field in nested.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
                    {
                        if (field.FieldType != typeof(int))
                            continue;
                        var id = (int)field.GetValue(null);
                        byName[kind + "/" + field.Name] = id;
                        names[id] = field.Name;
                    }
                }
            }
        }

        public static void RegisterString(int id, string value) { lock (byName) strings[id] = value; }

        public static int Find(string name, string type)
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(type))
                return 0;
            EnsureScanned();
            lock (byName)
                return byName.TryGetValue(type.ToLowerInvariant() + "/" + name, out var id) ? id : 0;
        }

        public static string NameOf(int id) { EnsureScanned(); lock (byName) return names.TryGetValue(id, out var n) ? n : null; }

        public static string GetString(int id)
        {
            lock (byName)
            {
                if (strings.TryGetValue(id, out var s))
                    return s;
            }
            // values/strings.xml beside the layouts (the app's Resources folder)
            var name = NameOf(id);
            var file = Path.Combine(Path.GetDirectoryName(Android.Views.LayoutInflater.LayoutDirectory), "values", "strings.xml");
            if (name != null && File.Exists(file))
            {
                var value = System.Xml.Linq.XDocument.Load(file).Root.Elements("string")
                    .FirstOrDefault(e => (string)e.Attribute("name") == name)?.Value;
                if (value != null)
                {
                    RegisterString(id, value);
                    return value;
                }
            }
            throw new Android.Content.Res.NotFoundException("String resource ID #0x" + id.ToString("x"));
        }
    }

    public class NotFoundException : Java.Lang.RuntimeException
    {
        public NotFoundException(string message) : base(message) { }
    }
}
