// Stand-in for Android.App (Activity, Application, Service, PendingIntent, notifications and the manifest attributes); ActivityHost does the system's part of starting activities and delivering broadcasts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Views;
using Microsoft.Maui.Dispatching;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    public class Application : ContextWrapper
    {
        private static Context context;

        public Application() { context = this; }
        public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { context = this; }

        /// <summary>The process's application context (the [Application] object once created).</summary>
        public static Context Context => context ??= new Application();

        public override Context ApplicationContext => this;

        public virtual void OnCreate() { }
    }

    public interface IActivityLifecycleCallbacks : Android.Runtime.IJavaObject
    {
        void OnActivityCreated(Activity activity, Bundle savedInstanceState);
        void OnActivityDestroyed(Activity activity);
        void OnActivityPaused(Activity activity);
        void OnActivityResumed(Activity activity);
        void OnActivitySaveInstanceState(Activity activity, Bundle outState);
        void OnActivityStarted(Activity activity);
        void OnActivityStopped(Activity activity);
    }

    public class Activity : Android.Views.ContextThemeWrapper
    {
        private View contentView;
        private LayoutInflater layoutInflater;

        public Activity() { }
        protected Activity(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        public virtual Intent Intent { get; set; } = new Intent(Intent.ActionMain);

        public override Context ApplicationContext => Application.Context;

        public Application Application => Application.Context as Application;

        public LayoutInflater LayoutInflater => layoutInflater ??= new LayoutInflater(this);

        public bool IsFinishing { get; private set; }

        public bool IsDestroyed { get; private set; }

        public Result ResultCode { get; private set; } = Result.Canceled;

        public Intent ResultData { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            foreach (var callback in ActivityHost.LifecycleCallbacks.ToArray())
                callback.OnActivityCreated(this, savedInstanceState);
        }

        /// <summary>
        /// ActivityHost never runs OnStart, OnRestart, OnResume, OnPause or OnStop in this stub,
        /// and the started, resumed, paused, stopped and save-state lifecycle callbacks are never
        /// sent. Android calls all of these as an activity is shown and hidden.
        /// </summary>
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }

        protected virtual void OnDestroy()
        {
            IsDestroyed = true;
            foreach (var callback in ActivityHost.LifecycleCallbacks.ToArray())
                callback.OnActivityDestroyed(this);
        }

        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults) { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual void OnAttachedToWindow() { }

        /// <summary>The back key: an activity finishes unless it handles it.</summary>
        public virtual void OnBackPressed() => Finish();

        /// <summary>Runs a lifecycle step as the system would (the host calls these).</summary>
        internal void PerformCreate(Bundle state) => OnCreate(state);
        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
        internal void PerformDestroy() => OnDestroy();
        internal void PerformWindowFocusChanged(bool hasFocus) => OnWindowFocusChanged(hasFocus);

        public void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));

        public virtual void SetContentView(View view)
        {
            contentView = view;
            view?.DispatchAttachedToWindow();
            OnAttachedToWindow();
        }

        public View FindViewById(int id)
        {
            // Asked for Android.Resource.Id.Content, this stub returns the set content view
            // itself. On Android that id names the frame that holds the content view.
            if (id == Android.Resource.Id.Content)
                return contentView;
            return contentView?.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void RunOnUiThread(Action action)
        {
            if (UiLoop.IsMainThread)
                action();
            else
                UiLoop.Post(action);
        }

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            ActivityHost.Finished(this);
        }

        public void RequestPermissions(string[] permissions, int requestCode) => ActivityHost.RequestPermissions(this, permissions, requestCode);

        /// <summary>True once the user has refused the permission in this run, as Android answers after a first refusal.</summary>
        public bool ShouldShowRequestPermissionRationale(string permission) { lock (ActivityHost.Refused) return ActivityHost.Refused.Contains(permission); }
    }

    public class Service : ContextWrapper
    {
        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 1073741824,
        NoCreate = 536870912,
        CancelCurrent = 268435456,
        UpdateCurrent = 134217728,
        Immutable = 67108864,
        Mutable = 33554432,
    }

    /// <summary>An intent to be sent later; Send delivers it as the system would.</summary>
    public sealed class PendingIntent : Java.Lang.Object, IParcelable
    {
        private enum Kind { Activity, Broadcast, Service }

        private readonly Kind kind;
        private readonly Context context;

        private PendingIntent(Kind kind, Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            this.kind = kind;
            this.context = context;
            RequestCode = requestCode;
            Intent = intent;
            Flags = flags;
        }

        public int RequestCode { get; }
        public Intent Intent { get; }
        public PendingIntentFlags Flags { get; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
            => new PendingIntent(Kind.Activity, context, requestCode, intent, flags);

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
            => new PendingIntent(Kind.Broadcast, context, requestCode, intent, flags);

        /// <summary>Sends the intent; a fill-in intent's extras are added when the pending one is mutable.</summary>
        public void Send(Context context = null, Result code = Result.Ok, Intent fillIn = null)
        {
            // The context and code arguments are ignored here. The intent is sent through the
            // context the PendingIntent was made with. From a fill-in intent, this stub takes only
            // its extras, and its action when the pending one has none. Android's fill-in can also
            // supply other fields that are unset, such as data and categories.
            var intent = new Intent(Intent);
            if (fillIn != null && Flags.HasFlag(PendingIntentFlags.Mutable) || fillIn != null && !Flags.HasFlag(PendingIntentFlags.Immutable))
            {
                intent.PutExtras(fillIn);
                if (intent.Action == null)
                    intent.Action = fillIn.Action;
            }
            switch (kind)
            {
                case Kind.Activity:
                    this.context.StartActivity(intent);
                    break;
                case Kind.Broadcast:
                    this.context.SendBroadcast(intent);
                    break;
                default:
                    this.context.StartService(intent);
                    break;
            }
        }
    }

    public enum NotificationImportance
    {
        Unspecified = -1000,
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5,
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
        public Android.Net.Uri Sound { get; private set; }
        public bool CanShowBadge { get; private set; }

        /// <summary>
        /// The audio attributes are dropped and only the sound is kept, unlike Android, where the
        /// channel keeps both.
        /// </summary>
        public void SetSound(Android.Net.Uri sound, Android.Media.AudioAttributes audioAttributes) => Sound = sound;
        public void SetShowBadge(bool showBadge) => CanShowBadge = showBadge;
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; internal set; }
        public string ContentTitle { get; internal set; }
        public string ContentText { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
        /// <summary>Taken off the shade when tapped.</summary>
        public bool AutoCancel { get; internal set; }
    }

    /// <summary>Keeps the channels and the posted notifications (the phone's shade).</summary>
    public class NotificationManager : Java.Lang.Object
    {
        private readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();

        public IDictionary<int, Notification> Posted { get; } = new Dictionary<int, Notification>();

        public void CreateNotificationChannel(NotificationChannel channel) { lock (channels) channels[channel.Id] = channel; }

        public void Notify(int id, Notification notification)
        {
            // As on Android 8 and later: a notification on a channel that was never created is not shown.
            bool known;
            lock (channels) known = channels.ContainsKey(notification.ChannelId ?? string.Empty);
            if (!known)
            {
                Console.WriteLine($"(notification \"{notification.ContentTitle}\" dropped: no channel \"{notification.ChannelId}\")");
                return;
            }
            lock (Posted) Posted[id] = notification;
            // the phone's heads-up line
            Console.WriteLine($"[notification] {notification.ContentTitle}: {notification.ContentText}");
        }

        public void Cancel(int id) { lock (Posted) Posted.Remove(id); }
    }

    // ---- manifest attributes ----

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
        public string Name { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool Exported { get; set; }
        public bool NoHistory { get; set; }
        public bool Enabled { get; set; } = true;
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
        public string Name { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Label { get; set; }
        public string Name { get; set; }
        public string Permission { get; set; }
        public bool Exported { get; set; }
        public bool Enabled { get; set; } = true;
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string[] DataSchemes { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Resource { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// The system's part for activities and broadcasts: an intent naming an Activity type creates
    /// it and runs OnCreate (or OnNewIntent on a running single-top one); an intent naming a
    /// BroadcastReceiver type is delivered to a new receiver. Hosts may watch or take over starts.
    /// </summary>
    public static class ActivityHost
    {
        private static readonly List<Activity> running = new List<Activity>();

        internal static readonly List<IActivityLifecycleCallbacks> LifecycleCallbacks = new List<IActivityLifecycleCallbacks>();

        /// <summary>Called before an activity start; returning true means the host handled it.</summary>
        public static Func<Context, Intent, bool> Starting { get; set; }

        /// <summary>Told of every intent that no type of this process handles (links, settings screens, ...).</summary>
        public static Action<Intent> ExternalIntent { get; set; } = intent => Console.WriteLine("(intent to another app) " + intent);

        /// <summary>Told when a permission is asked for; the host answers through OnRequestPermissionsResult.</summary>
        public static Action<Activity, string[], int> PermissionRequested { get; set; }

        /// <summary>The activity in front, if any.</summary>
        public static Activity Current { get { lock (running) return running.LastOrDefault(a => !a.IsFinishing); } }

        /// <summary>The app's MainLauncher activity type, found by the host (or on first look-up).</summary>
        public static Type LauncherActivityType { get; set; }

        /// <summary>Told when an activity comes to the front (created, or re-used with a new intent).</summary>
        public static event Action<Activity> Resumed;

        /// <summary>Told when an activity finishes (its result set), before it leaves the screen.</summary>
        public static event Action<Activity> Finishing;

        public static void StartActivity(Context from, Intent intent)
        {
            if (Starting?.Invoke(from, intent) == true)
                return;

            var type = intent?.Component?.Type ?? Resolve(intent);
            if (type == null || !typeof(Activity).IsAssignableFrom(type))
            {
                ExternalIntent?.Invoke(intent);
                return;
            }

            UiLoop.Post(() => Launch(type, intent));
        }

        /// <summary>
        /// An intent with no component goes to the app's activity whose [IntentFilter] takes its action
        /// (any, when the intent has none) and its data's scheme (and host, when the filter names one).
        /// </summary>
        private static Type Resolve(Intent intent)
        {
            if (intent == null || intent.Component != null)
                return null;
            var scheme = intent.Data?.Scheme;
            var host = intent.Data?.Host;
            return AppTypes()
                .Where(t => typeof(Activity).IsAssignableFrom(t))
                .FirstOrDefault(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f =>
                {
                    var schemes = (f.DataSchemes ?? new string[0]).Concat(f.DataScheme == null ? new string[0] : new[] { f.DataScheme }).ToArray();
                    var actionMatches = intent.Action == null ? f.Actions?.Length > 0 : f.Actions?.Contains(intent.Action) == true;
                    var dataMatches = scheme == null ? schemes.Length == 0 : schemes.Contains(scheme) && (f.DataHost == null || f.DataHost == host);
                    return actionMatches && dataMatches;
                }));
        }

        /// <summary>The app's types: those of the assembly that holds its launcher activity (or its application class).</summary>
        internal static IEnumerable<Type> AppTypes()
        {
            var assembly = (LauncherActivityType ?? Application.Context?.GetType())?.Assembly;
            if (assembly == null)
                return Enumerable.Empty<Type>();
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        /// <summary>Creates (or, single-top, re-uses) the activity and runs its start.</summary>
        public static Activity Launch(Type type, Intent intent, Bundle savedInstanceState = null)
        {
            Activity existing;
            var before = Current;
            lock (running)
                existing = running.LastOrDefault(a => !a.IsFinishing && a.GetType() == type);
            var singleTop = intent.Flags.HasFlag(ActivityFlags.SingleTop) || intent.Flags.HasFlag(ActivityFlags.ReorderToFront)
                || type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == Android.Content.PM.LaunchMode.SingleTop;
            Activity activity;
            // When SingleTop is asked for, this stub re-uses an existing instance from anywhere
            // among the running activities and moves it to the front. Android's SingleTop re-uses
            // only the activity already on top and otherwise creates a new one. Bringing an
            // instance forward from further back is what ReorderToFront does there.
            if (existing != null && singleTop)
            {
                // brought to the front of its task
                lock (running)
                {
                    running.Remove(existing);
                    running.Add(existing);
                }
                existing.Intent = intent;
                existing.PerformNewIntent(intent);
                activity = existing;
            }
            else
            {
                activity = (Activity)Activator.CreateInstance(type);
                Attach(activity, intent);
                activity.PerformCreate(savedInstanceState);
            }
            // An activity declared NoHistory finishes once the user leaves it.
            if (before != null && before != activity && !before.IsFinishing && before.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                before.Finish();
            Resumed?.Invoke(activity);
            // its window is shown and takes the focus
            UiLoop.Post(() =>
            {
                if (!activity.IsFinishing)
                    activity.PerformWindowFocusChanged(true);
            });
            return activity;
        }

        /// <summary>Records an activity that the host created itself.</summary>
        public static void Attach(Activity activity, Intent intent)
        {
            activity.Intent = intent;
            lock (running)
                running.Add(activity);
        }

        internal static void Finished(Activity activity)
        {
            Finishing?.Invoke(activity);
            lock (running)
                running.Remove(activity);
            UiLoop.Post(activity.PerformDestroy);
        }

        public static void SendBroadcast(Context from, Intent intent)
        {
            // Only an intent naming a BroadcastReceiver type is delivered, each time to a new
            // receiver instance. An implicit broadcast goes nowhere in this stub, while Android
            // also delivers it to receivers whose filters match and to those registered at run
            // time.
            var type = intent?.Component?.Type;
            if (type == null || !typeof(BroadcastReceiver).IsAssignableFrom(type))
                return;
            UiLoop.Post(() =>
            {
                var receiver = (BroadcastReceiver)Activator.CreateInstance(type);
                receiver.OnReceive(Application.Context, intent);
            });
        }

        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            if (PermissionRequested != null)
            {
                PermissionRequested(activity, permissions, requestCode);
                return;
            }
            // Without a host to ask, the stand-in's user answers the dialog as the phone's state says.
            var results = permissions.Select(p => AndroidX.Core.Content.ContextCompat.CheckSelfPermission(activity, p)).ToArray();
            var refused = permissions.Where((p, i) => results[i] != Android.Content.PM.Permission.Granted).ToArray();
            if (refused.Length > 0)
            {
                Console.WriteLine($"(permission dialog: {string.Join(", ", refused)}: refused)");
                lock (Refused)
                    Refused.UnionWith(refused);
            }
            UiLoop.Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
        }

        /// <summary>The permissions the user has refused in this run.</summary>
        internal static readonly HashSet<string> Refused = new HashSet<string>();
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1,
        GrantWriteUriPermission = 2,
        NoHistory = 1073741824,
        SingleTop = 536870912,
        NewTask = 268435456,
        MultipleTask = 134217728,
        ClearTop = 67108864,
        ForwardResult = 33554432,
        PreviousIsTop = 16777216,
        ExcludeFromRecents = 8388608,
        BroughtToFront = 4194304,
        ResetTaskIfNeeded = 2097152,
        LaunchedFromHistory = 1048576,
        ClearWhenTaskReset = 524288,
        NewDocument = 524288,
        NoUserAction = 262144,
        ReorderToFront = 131072,
        NoAnimation = 65536,
        ClearTask = 32768,
        TaskOnHome = 16384,
    }
}
