// Stand-in for MAUI's Android platform side (Essentials' Android implementations and the Android dispatcher), installed through MAUI's own setters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace Microsoft.Maui
{
    /// <summary>
    /// On plain net10.0 MAUI Essentials has no platform code; this hands each service the app uses
    /// an Android-like implementation through the internal setter MAUI keeps for it.
    /// </summary>
    public static class PlatformStandIns
    {
        static bool installed;

        /// <summary>Where preferences and secure storage are kept: env METEOBOT_DATA_DIR, else ~/.local/share/meteobot.</summary>
        public static string DataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("METEOBOT_DATA_DIR");
                if (string.IsNullOrWhiteSpace(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "meteobot");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>Android shows an alert dialog; here whoever stands in for the screen answers it (by default: cancel).</summary>
        public static Func<Page, AlertArguments, Task<bool>> ShowAlert { get; set; } = (page, args) =>
        {
            Console.WriteLine($"(alert: {args.Title}: {args.Message})");
            return Task.FromResult(false);
        };

        public static Func<Page, ActionSheetArguments, Task<string>> ShowActionSheet { get; set; } = (page, args) =>
        {
            Console.WriteLine($"(action sheet: {args.Title})");
            return Task.FromResult(args.Cancel);
        };

        public static Func<Page, PromptArguments, Task<string>> ShowPrompt { get; set; } = (page, args) =>
        {
            Console.WriteLine($"(prompt: {args.Title}: {args.Message})");
            return Task.FromResult<string>(null);
        };

        public static void Install()
        {
            if (installed)
                return;
            installed = true;

            DispatcherProvider.SetCurrent(new UiLoopDispatcherProvider());

            Set(typeof(MainThread), "SetCustomImplementation",
                (Func<bool>)(() => UiLoop.IsMainThread), (Action<Action>)UiLoop.Post);
            Set(typeof(DeviceInfo), "SetCurrent", new AndroidDeviceInfo());
            Set(typeof(DeviceDisplay), "SetCurrent", new AndroidDeviceDisplay());
            Set(typeof(Connectivity), "SetCurrent", new AndroidConnectivity());
            Set(typeof(Preferences), "SetDefault", new FilePreferences(Path.Combine(DataDirectory, "preferences.json")));
            Set(typeof(SecureStorage), "SetDefault", new FileSecureStorage(Path.Combine(DataDirectory, "securestorage.json")));
            Set(typeof(Vibration), "SetDefault", new AndroidVibration());
            Set(typeof(HapticFeedback), "SetDefault", new AndroidHapticFeedback());
            Set(typeof(Launcher), "SetDefault", new PrintingLauncher());
            Set(typeof(Browser), "SetDefault", new PrintingBrowser());
            Set(typeof(Clipboard), "SetDefault", new MemoryClipboard());
            EssentialsPermissions.Install();
            DependencyService.RegisterSingleton<Microsoft.Maui.Controls.Internals.IFontNamedSizeService>(new AndroidFontNamedSizes());
        }

        static void Set(Type type, string setter, params object[] args)
        {
            var method = type.GetMethod(setter, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                ?? throw new MissingMethodException(type.FullName, setter);
            method.Invoke(null, args);
        }
    }

    /// <summary>Named font sizes (FontSize="Large") in sp, as Android MAUI gives them.</summary>
    sealed class AndroidFontNamedSizes : Microsoft.Maui.Controls.Internals.IFontNamedSizeService
    {
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 14,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Body => 16,
            NamedSize.Caption => 12,
            NamedSize.Header => 96,
            NamedSize.Title => 24,
            NamedSize.Subtitle => 16,
            _ => 14,
        };
    }

    sealed class AndroidDeviceInfo : IDeviceInfo
    {
        /// <summary>
        /// Every value is fixed and describes an x86_64 emulator on Android 14, whereas MAUI on
        /// Android reads these from the device's build information.
        /// </summary>
        public string Model => "Android SDK built for x86_64";
        public string Manufacturer => "Google";
        public string Name => "Android";
        public string VersionString => "14";
        public Version Version => new Version(14, 0);
        public DevicePlatform Platform => DevicePlatform.Android;
        public DeviceIdiom Idiom => DeviceIdiom.Phone;
        public DeviceType DeviceType => DeviceType.Virtual;
    }

    sealed class AndroidDeviceDisplay : IDeviceDisplay
    {
        /// <summary>
        /// KeepScreenOn is only stored here, while MAUI on Android sets or clears the window's
        /// keep-screen-on flag when it changes.
        /// </summary>
        public bool KeepScreenOn { get; set; }
        public DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 2280, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0, 60);
        /// <summary>
        /// Handlers are dropped, so the event never fires, unlike MAUI's Android display, which
        /// raises it when the display changes, for example on rotation.
        /// </summary>
        public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }
    }

    /// <summary>The phone's Wi-Fi link (Android.Net's stand-in); its changes are raised on the main thread, as MAUI does.</summary>
    sealed class AndroidConnectivity : IConnectivity
    {
        public AndroidConnectivity()
        {
            Android.Net.ConnectivityManager.LinkChanged += () =>
            {
                var args = new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles);
                UiLoop.Post(() => ConnectivityChanged?.Invoke(this, args));
            };
        }

        /// <summary>
        /// Any link other than None is reported as Wi-Fi only, whereas MAUI on Android lists the
        /// transports the device actually uses.
        /// </summary>
        public IEnumerable<ConnectionProfile> ConnectionProfiles
            => Android.Net.ConnectivityManager.Current == Android.Net.ConnectivityManager.Link.None ? Array.Empty<ConnectionProfile>() : new[] { ConnectionProfile.WiFi };

        public NetworkAccess NetworkAccess => Android.Net.ConnectivityManager.Current switch
        {
            Android.Net.ConnectivityManager.Link.Internet => NetworkAccess.Internet,
            Android.Net.ConnectivityManager.Link.Local => NetworkAccess.Local,
            _ => NetworkAccess.None,
        };

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }

    /// <summary>Android's shared preferences: one dictionary a shared name, kept in a JSON file.</summary>
    sealed class FilePreferences : IPreferences
    {
        const string DefaultName = "";
        readonly string path;
        readonly object gate = new object();
        readonly Dictionary<string, Dictionary<string, string>> stores;

        public FilePreferences(string path)
        {
            this.path = path;
            stores = File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path))
                : new Dictionary<string, Dictionary<string, string>>();
        }

        Dictionary<string, string> Store(string sharedName)
        {
            sharedName ??= DefaultName;
            if (!stores.TryGetValue(sharedName, out var store))
                stores[sharedName] = store = new Dictionary<string, string>();
            return store;
        }

        void Save() => File.WriteAllText(path, JsonSerializer.Serialize(stores));

        public bool ContainsKey(string key, string sharedName = null)
        {
            lock (gate)
                return Store(sharedName).ContainsKey(key);
        }

        public void Remove(string key, string sharedName = null)
        {
            lock (gate)
            {
                if (Store(sharedName).Remove(key))
                    Save();
            }
        }

        public void Clear(string sharedName = null)
        {
            lock (gate)
            {
                Store(sharedName).Clear();
                Save();
            }
        }

        public void Set<T>(string key, T value, string sharedName = null)
        {
            lock (gate)
            {
                if (value == null)
                    Store(sharedName).Remove(key);
                else if (value is DateTime dt)
                    Store(sharedName)[key] = dt.ToBinary().ToString(CultureInfo.InvariantCulture);
                else if (value is DateTimeOffset dto)
                    Store(sharedName)[key] = dto.ToString("O", CultureInfo.InvariantCulture);
                else
                    Store(sharedName)[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
                Save();
            }
        }

        public T Get<T>(string key, T defaultValue, string sharedName = null)
        {
            string text;
            lock (gate)
            {
                if (!Store(sharedName).TryGetValue(key, out text))
                    return defaultValue;
            }
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type == typeof(DateTime))
                return (T)(object)DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture));
            if (type == typeof(DateTimeOffset))
                return (T)(object)DateTimeOffset.Parse(text, CultureInfo.InvariantCulture);
            return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Android's keystore-backed secure storage, kept here in a plain JSON file.</summary>
    sealed class FileSecureStorage : ISecureStorage
    {
        readonly FilePreferences store;

        public FileSecureStorage(string path)
        {
            store = new FilePreferences(path);
        }

        public Task<string> GetAsync(string key) => Task.FromResult(store.Get<string>(key, null));

        public Task SetAsync(string key, string value)
        {
            store.Set(key, value);
            return Task.CompletedTask;
        }

        public bool Remove(string key)
        {
            var had = store.ContainsKey(key);
            store.Remove(key);
            return had;
        }

        public void RemoveAll() => store.Clear();
    }

    sealed class AndroidVibration : IVibration
    {
        /// <summary>
        /// Always true here, while MAUI on Android checks whether the device has a vibrator.
        /// </summary>
        public bool IsSupported => true;
        public void Vibrate() => Vibrate(TimeSpan.FromMilliseconds(500));
        public void Vibrate(TimeSpan duration) => Console.WriteLine($"(vibrate {duration.TotalMilliseconds} ms)");
        /// <summary>
        /// Does nothing here; on Android it stops a running vibration.
        /// </summary>
        public void Cancel() { }
    }

    sealed class AndroidHapticFeedback : IHapticFeedback
    {
        public bool IsSupported => true;
        public void Perform(HapticFeedbackType type) => Console.WriteLine($"(haptic {type})");
    }

    /// <summary>Another app would open the URI; here it is printed.</summary>
    sealed class PrintingLauncher : ILauncher
    {
        /// <summary>
        /// Always true, whereas MAUI's Android launcher checks whether any installed app can handle
        /// the URI.
        /// </summary>
        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

        public Task<bool> OpenAsync(Uri uri)
        {
            Console.WriteLine($"(open {uri})");
            return Task.FromResult(true);
        }

        public Task<bool> OpenAsync(OpenFileRequest request)
        {
            Console.WriteLine($"(open file {request?.File?.FullPath})");
            return Task.FromResult(true);
        }

        public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
    }

    sealed class PrintingBrowser : IBrowser
    {
        /// <summary>
        /// The launch options are ignored and nothing opens, while MAUI on Android opens the page
        /// in a custom tab or the system browser as the options ask.
        /// </summary>
        public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            Console.WriteLine($"(browser {uri})");
            return Task.FromResult(true);
        }
    }

    /// <summary>
    /// The text lives only in this process, so other apps never see or change it, unlike the
    /// Android clipboard, where a change from any app raises ClipboardContentChanged.
    /// </summary>
    sealed class MemoryClipboard : IClipboard
    {
        string text;

        public bool HasText => !string.IsNullOrEmpty(text);

        public event EventHandler<EventArgs> ClipboardContentChanged;

        public Task SetTextAsync(string value)
        {
            text = value;
            ClipboardContentChanged?.Invoke(this, EventArgs.Empty);
            return Task.CompletedTask;
        }

        public Task<string> GetTextAsync() => Task.FromResult(text);
    }
}
