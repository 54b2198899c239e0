// Stand-in for AndroidX (AppCompat, Core, Fragment, ViewPager) and Google's Material Snackbar: the members the app calls, doing plain work.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        /// <summary>What the stand-in phone has granted (all but what METEOBOT_DENY lists, comma separated).</summary>
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission)
        {
            var denied = (System.Environment.GetEnvironmentVariable("METEOBOT_DENY") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries);
            return denied.Contains(permission) ? Android.Content.PM.Permission.Denied : Android.Content.PM.Permission.Granted;
        }

        public static Drawable GetDrawable(Context context, int id) => Android.Graphics.Drawables.DrawableFactory.FromResource(id);

        public static Android.Graphics.Color GetColor(Context context, int id) => context.Resources.GetColor(id, null);
    }
}

namespace AndroidX.Core.Content.Resources
{
    public static class ResourcesCompat
    {
        public static Drawable GetDrawable(Android.Content.Res.Resources res, int id, Android.Content.Res.Resources.Theme theme)
            => Android.Graphics.Drawables.DrawableFactory.FromResource(id);
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);

        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => activity.ShouldShowRequestPermissionRationale(permission);
    }

    public class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            private readonly Notification notification = new Notification();

            public Builder(Context context, string channelId) { notification.ChannelId = channelId; }

            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }
            public Builder SetContentTitle(string title) { notification.ContentTitle = title; return this; }
            public Builder SetContentText(string text) { notification.ContentText = text; return this; }
            /// <summary>
            /// The colour and small-icon arguments are ignored and return the builder unchanged, so
            /// the built notification carries neither; the real builder stores both.
            /// </summary>
            public Builder SetColor(int argb) => this;
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Notification Build() => notification;
        }
    }
}

namespace AndroidX.Core.Location
{
    public static class LocationManagerCompat
    {
        public static bool IsLocationEnabled(LocationManager locationManager) => locationManager?.IsLocationEnabled ?? false;
    }
}

namespace AndroidX.Core.View
{
    public interface IOnApplyWindowInsetsListener : Android.Runtime.IJavaObject
    {
        WindowInsetsCompat OnApplyWindowInsets(Android.Views.View v, WindowInsetsCompat insets);
    }

    public class WindowInsetsCompat : Java.Lang.Object
    {
        public static WindowInsetsCompat Consumed { get; } = new WindowInsetsCompat();

        /// <summary>
        /// Every type mask gives zero insets in this stub, unlike AndroidX, which returns the
        /// insets the window actually has for those types.
        /// </summary>
        public AndroidX.Core.Graphics.Insets GetInsets(int typeMask) => AndroidX.Core.Graphics.Insets.None;

        public class Type
        {
            public static int SystemBars() => 519;
            public static int DisplayCutout() => 128;
        }
    }

    public static class ViewCompat
    {
        private static readonly Dictionary<Android.Views.View, IOnApplyWindowInsetsListener> listeners = new Dictionary<Android.Views.View, IOnApplyWindowInsetsListener>();

        /// <summary>The stand-in screen has no system bars: the listener is called once with empty insets.</summary>
        public static void SetOnApplyWindowInsetsListener(Android.Views.View view, IOnApplyWindowInsetsListener listener)
        {
            lock (listeners)
                listeners[view] = listener;
            listener?.OnApplyWindowInsets(view, new WindowInsetsCompat());
        }
    }
}

namespace AndroidX.Core.Graphics
{
    public sealed class Insets : Java.Lang.Object
    {
        private Insets(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public static Insets None { get; } = new Insets(0, 0, 0, 0);
        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        /// <summary>
        /// This stub always answers true and applies nothing, whereas AppCompat applies the feature
        /// and reports whether it was accepted.
        /// </summary>
        public bool SupportRequestWindowFeature(int featureId) => true;
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class AppCompatTextView : TextView
    {
        public AppCompatTextView(Context context) : base(context) { }
        public AppCompatTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class AppCompatEditText : EditText
    {
        public AppCompatEditText(Context context) : base(context) { }
        public AppCompatEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class AppCompatSpinner : Spinner
    {
        public AppCompatSpinner(Context context) : base(context) { }
        public AppCompatSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public string Title { get; set; }
    }

    public class SearchView : LinearLayout
    {
        private string query = string.Empty;

        public SearchView(Context context) : base(context) { }
        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string QueryHint { get; set; }

        public string Query => query;

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;

        /// <summary>Typing into the search box (submit = pressing search).</summary>
        public void SetQuery(string text, bool submit)
        {
            query = text ?? string.Empty;
            QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(true, query));
            if (submit)
                QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(true, query));
        }

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(bool handled, string newText) { Handled = handled; NewText = newText; }
            public bool Handled { get; set; }
            public string NewText { get; }
        }

        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(bool handled, string query) { Handled = handled; Query = query; }
            public bool Handled { get; set; }
            public string Query { get; }
        }
    }
}

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : Activity
    {
        private FragmentManager fragmentManager;

        public FragmentActivity() { }

        public FragmentManager SupportFragmentManager => fragmentManager ??= new FragmentManager(this);
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager(FragmentActivity host) { Host = host; }
        internal FragmentActivity Host { get; }
        public IList<Fragment> Fragments { get; } = new List<Fragment>();
    }

    public class Fragment : Java.Lang.Object
    {
        public Fragment() { }

        public Activity Activity { get; internal set; }
        public Context Context => Activity;
        public Android.Views.View View { get; private set; }
        public Android.Content.Res.Resources Resources => Context?.Resources ?? Android.Content.Res.Resources.System;
        public LayoutInflater LayoutInflater => new LayoutInflater(Activity);

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnDestroy() { }
        public virtual void OnResume() { }

        /// <summary>Attaches the fragment to its activity and builds its view (what the fragment manager does).</summary>
        internal Android.Views.View Create(FragmentActivity activity, ViewGroup container)
        {
            Activity = activity;
            // This stub runs only OnCreate (with no saved state) and OnCreateView; OnResume and
            // the other lifecycle steps a real fragment manager drives are never called from here.
            OnCreate(null);
            View = OnCreateView(new LayoutInflater(activity), container, null);
            return View;
        }
    }

    public abstract class FragmentPagerAdapterBase : AndroidX.ViewPager.Widget.PagerAdapter
    {
        private readonly Dictionary<int, Fragment> fragments = new Dictionary<int, Fragment>();

        protected FragmentPagerAdapterBase(FragmentManager fm) { FragmentManager = fm; }

        public FragmentManager FragmentManager { get; }

        public abstract Fragment GetItem(int position);

        /// <summary>
        /// Fragments are made once per position and then kept and reused for good; the real state
        /// pager adapter destroys pages that leave the off-screen range and recreates them later.
        /// </summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            if (!fragments.TryGetValue(position, out var fragment))
            {
                fragment = GetItem(position);
                fragments[position] = fragment;
                FragmentManager.Fragments.Add(fragment);
                var view = fragment.Create(FragmentManager.Host, container);
                if (view != null && view.Parent == null)
                    container.AddView(view);
            }
            return fragment;
        }

        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object) => (@object as Fragment)?.View == view;
    }

    public abstract class FragmentStatePagerAdapter : FragmentPagerAdapterBase
    {
        protected FragmentStatePagerAdapter(FragmentManager fm) : base(fm) { }
    }
}

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public abstract Java.Lang.Object InstantiateItem(ViewGroup container, int position);
        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);
        /// <summary>
        /// This stub does nothing on NotifyDataSetChanged, unlike AndroidX, where the pager
        /// re-reads Count and rebuilds its pages.
        /// </summary>
        public virtual void NotifyDataSetChanged() { }
    }

    /// <summary>
    /// Pages made by the adapter as Android's ViewPager makes them: the shown page, then the one
    /// before and the one after it (the default off-screen limit of one); CurrentItem is the page
    /// on screen.
    /// </summary>
    public class ViewPager : ViewGroup
    {
        private const int OffscreenPageLimit = 1;
        private PagerAdapter adapter;
        private int currentItem;

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                currentItem = 0;
                if (adapter != null && adapter.Count > 0)
                    Populate();
            }
        }

        private void Populate()
        {
            CurrentPage = adapter.InstantiateItem(this, currentItem);
            for (int i = currentItem - 1; i >= Math.Max(0, currentItem - OffscreenPageLimit); i--)
                adapter.InstantiateItem(this, i);
            for (int i = currentItem + 1; i <= Math.Min(adapter.Count - 1, currentItem + OffscreenPageLimit); i++)
                adapter.InstantiateItem(this, i);
        }

        /// <summary>The object (fragment) that the adapter made for the current page.</summary>
        public Java.Lang.Object CurrentPage { get; private set; }

        public int CurrentItem
        {
            get => currentItem;
            set => SetCurrentItem(value, false);
        }

        public virtual void SetCurrentItem(int item, bool smoothScroll)
        {
            // A position outside 0 to Count minus 1 is ignored here, while the real ViewPager
            // clamps it to the nearest valid page and moves there.
            if (adapter == null || item < 0 || item >= adapter.Count)
                return;
            var changed = item != currentItem;
            currentItem = item;
            Populate();
            if (changed)
                PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        /// <summary>
        /// Touches are neither intercepted nor handled, so pages cannot be swiped and only
        /// SetCurrentItem or CurrentItem changes the page; the real ViewPager pages on horizontal
        /// drags.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev) => false;

        public override bool OnTouchEvent(MotionEvent e) => false;

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }
}

namespace Google.Android.Material.Snackbar
{
    /// <summary>A snackbar: shown by writing its text (and action) to the standard output; Tap runs the action.</summary>
    public class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;

        private readonly string text;
        private string actionText;
        private Action<global::Android.Views.View> action;

        private Snackbar(global::Android.Views.View parent, string text)
        {
            this.text = text;
            var context = parent?.Context ?? global::Android.App.Application.Context;
            var layout = new LinearLayout(context);
            layout.AddView(new TextView(context) { Id = SnackbarTextId, Text = text });
            View = layout;
        }

        /// <summary>The id of the snackbar's message view (the designer's snackbar_text).</summary>
        public static int SnackbarTextId => global::Android.Content.Res.ResourceIdentifiers.Find("snackbar_text", "id");

        public static Snackbar Last { get; private set; }

        public global::Android.Views.View View { get; }

        /// <summary>
        /// The duration is ignored and nothing appears on screen, unlike Material, where the
        /// duration sets how long the bar stays visible.
        /// </summary>
        public static Snackbar Make(global::Android.Views.View view, string text, int duration) => new Snackbar(view, text);

        public Snackbar SetAction(string text, Action<global::Android.Views.View> listener)
        {
            actionText = text;
            action = listener;
            return this;
        }

        public void Show()
        {
            Last = this;
            Console.WriteLine("[snackbar] " + text + (actionText == null ? string.Empty : " [" + actionText + "]"));
        }
    }
}

namespace Microsoft.Maui.Controls.Compatibility.Platform.Android
{
    /// <summary>MAUI Compatibility's Android entry box (an AppCompat EditText).</summary>
    public class FormsEditText : AndroidX.AppCompat.Widget.AppCompatEditText
    {
        public FormsEditText(Context context) : base(context) { }
        public virtual bool IsSuggestionsEnabled => true;
    }
}

namespace Android.Text
{
    /// <summary>The clipboard (text only), shared by the process.</summary>
    public class ClipboardManager : Java.Lang.Object
    {
        private static readonly ClipboardManager instance = new ClipboardManager();
        public static ClipboardManager FromContext(Context context) => instance;
        public string Text { get; set; }
        public bool HasText => !string.IsNullOrEmpty(Text);
    }
}
