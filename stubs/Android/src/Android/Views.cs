// Stand-in for Android.Views: views keep what is set (id, text, visibility, tag, children), the inflater builds them from the app's layout XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum WindowFeatures
    {
        OptionsPanel = 0,
        NoTitle = 1,
        Progress = 2,
        ActionBar = 8,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 128,
        Fullscreen = 1024,
        TranslucentStatus = 67108864,
        DrawsSystemBarBackgrounds = -2147483648,
    }

    public enum GravityFlags
    {
        NoGravity = 0,
        Left = 3,
        Right = 5,
        Top = 48,
        Bottom = 80,
        Center = 17,
        CenterVertical = 16,
        CenterHorizontal = 1,
        Start = 8388611,
        End = 8388613,
        FillHorizontal = 7,
        FillVertical = 112,
        Fill = 119,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Pointer1Down = 5,
        Pointer1Up = 6,
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action, float x, float y) { Action = action; X = x; Y = y; }
        public MotionEventActions Action { get; }
        public MotionEventActions ActionMasked => Action;
        public float X { get; }
        public float Y { get; }
        public float GetX() => X;
        public float GetY() => Y;
        /// <summary>
        /// The pointer index is ignored and the event's single point is returned; Android gives
        /// each pointer of a multi-touch event its own coordinates.
        /// </summary>
        public float GetX(int pointerIndex) => X;
        public float GetY(int pointerIndex) => Y;
    }

    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() { }
        /// <summary>
        /// The theme resource id is ignored; Android's ContextThemeWrapper applies that theme to
        /// the context.
        /// </summary>
        public ContextThemeWrapper(Context baseContext, int themeResId) : base(baseContext) { }
    }

    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
    }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object
    {
        /// <summary>
        /// Every display reports the same fixed DisplayMetrics.Default here, where Android fills in
        /// the real screen's size and density.
        /// </summary>
        public void GetMetrics(DisplayMetrics outMetrics) => outMetrics.SetTo(DisplayMetrics.Default);
    }

    public class View : Java.Lang.Object
    {
        private ViewStates visibility = ViewStates.Visible;
        private readonly Dictionary<int, Java.Lang.Object> keyedTags = new Dictionary<int, Java.Lang.Object>();

        public View(Context context) { Context = context; }
        /// <summary>
        /// The attribute set is ignored here. On Android the View constructor reads id, visibility
        /// and other XML attributes from it, while here LayoutInflater's ApplyAttributes sets a few
        /// of them after construction.
        /// </summary>
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
        protected View(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { Context = Android.App.Application.Context; }

        public Context Context { get; }
        public int Id { get; set; } = -1;
        public Java.Lang.Object Tag { get; set; }
        public ViewGroup Parent { get; internal set; }
        public View RootView { get { View v = this; while (v.Parent != null) v = v.Parent; return v; } }
        public Android.Content.Res.Resources Resources => Context?.Resources ?? Android.Content.Res.Resources.System;

        public virtual ViewStates Visibility
        {
            get => visibility;
            set => visibility = value;
        }

        public bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public Drawable Background { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int Right => Left + Width;
        public int Bottom => Top + Height;
        public bool IsAttachedToWindow { get; private set; }

        public event EventHandler Click;
        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        private IOnClickListener clickListener;

        public void SetOnClickListener(IOnClickListener listener) { clickListener = listener; Clickable = listener != null; }

        public bool HasOnClickListeners => clickListener != null || Click != null;

        /// <summary>The pending intent that a collection's rows fill in (RemoteViews.SetPendingIntentTemplate).</summary>
        internal Android.App.PendingIntent PendingIntentTemplate { get; set; }

        /// <summary>A tap, as the touch screen would deliver it.</summary>
        public virtual bool PerformClick()
        {
            if (!Enabled)
                return false;
            clickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return clickListener != null || Click != null;
        }

        /// <summary>
        /// Always false, and no click is performed; Android's View.onTouchEvent consumes touches on
        /// clickable views and calls PerformClick when the finger lifts.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom;
        }

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public void SetBackgroundResource(int resid) => Background = resid == 0 ? null : new BitmapDrawable(resid);
        public void SetBackground(Drawable d) => Background = d;
        /// <summary>
        /// These two do nothing; Android keeps the minimum size and honours it when the view is
        /// measured.
        /// </summary>
        public void SetMinimumHeight(int minHeight) { }
        public void SetMinimumWidth(int minWidth) { }

        /// <summary>Places the view (the stand-in's layout pass).</summary>
        private int laidOutWidth, laidOutHeight;

        /// <summary>As Android's layout pass does, a new size is reported to <see cref="OnSizeChanged"/>.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            var changed = l != Left || t != Top || r - l != Width || b - t != Height;
            Left = l; Top = t; Width = r - l; Height = b - t;
            if (Width != laidOutWidth || Height != laidOutHeight)
            {
                int oldWidth = laidOutWidth, oldHeight = laidOutHeight;
                laidOutWidth = Width;
                laidOutHeight = Height;
                OnSizeChanged(Width, Height, oldWidth, oldHeight);
            }
            OnLayout(changed, l, t, r, b);
            if (changed)
                LayoutChange?.Invoke(this, new LayoutChangeEventArgs(l, t, r, b));
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        /// <summary>
        /// Writes Width and Height at once. On Android it sets only the measured size, and Width
        /// and Height change only when Layout places the view.
        /// </summary>
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { Width = measuredWidth; Height = measuredHeight; }
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        protected virtual void OnDraw(Canvas canvas) { }
        public virtual void Draw(Canvas canvas) { Background?.Draw(canvas); OnDraw(canvas); }
        /// <summary>
        /// No redraw follows; on Android Invalidate leads to a later Draw of the view.
        /// </summary>
        public void Invalidate() { }

        protected virtual void OnAttachedToWindow() { }
        protected virtual void OnDetachedFromWindow() { }

        internal virtual void DispatchAttachedToWindow()
        {
            if (IsAttachedToWindow)
                return;
            IsAttachedToWindow = true;
            OnAttachedToWindow();
        }

        internal virtual void DispatchDetachedFromWindow()
        {
            if (!IsAttachedToWindow)
                return;
            IsAttachedToWindow = false;
            OnDetachedFromWindow();
        }

        public View FindViewById(int id) => id == -1 ? null : FindViewTraversal(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public interface IOnClickListener : Android.Runtime.IJavaObject
        {
            void OnClick(View v);
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool handled, bool hasFocus) { Handled = handled; HasFocus = hasFocus; }
            public bool Handled { get; set; }
            public bool HasFocus { get; }
        }

        public class LayoutChangeEventArgs : EventArgs
        {
            public LayoutChangeEventArgs(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
            public int Left { get; }
            public int Top { get; }
            public int Right { get; }
            public int Bottom { get; }
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ViewGroup(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ChildCount { get { lock (children) return children.Count; } }

        public IReadOnlyList<View> Children { get { lock (children) return children.ToList(); } }

        public virtual void AddView(View child) => AddView(child, -1);

        public virtual void AddView(View child, int index)
        {
            if (child == null)
                throw new ArgumentNullException(nameof(child));
            if (child.Parent != null)
                throw new Java.Lang.RuntimeException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            lock (children)
            {
                if (index < 0 || index > children.Count)
                    children.Add(child);
                else
                    children.Insert(index, child);
            }
            child.Parent = this;
            if (IsAttachedToWindow)
                child.DispatchAttachedToWindow();
        }

        public virtual void AddView(View child, LayoutParams @params)
        {
            child.LayoutParameters = @params;
            AddView(child);
        }

        public virtual void AddView(View child, int width, int height) => AddView(child, new LayoutParams(width, height));

        public virtual void RemoveView(View view)
        {
            bool removed;
            lock (children)
                removed = children.Remove(view);
            if (removed)
            {
                view.Parent = null;
                view.DispatchDetachedFromWindow();
            }
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in Children)
                RemoveView(child);
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
                return this;
            foreach (var child in Children)
            {
                var found = child.FindViewTraversal(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        internal override void DispatchAttachedToWindow()
        {
            base.DispatchAttachedToWindow();
            foreach (var child in Children)
                child.DispatchAttachedToWindow();
        }

        internal override void DispatchDetachedFromWindow()
        {
            foreach (var child in Children)
                child.DispatchDetachedFromWindow();
            base.DispatchDetachedFromWindow();
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        /// <summary>
        /// Does nothing; on Android it stops ancestor groups from intercepting the rest of the
        /// current gesture.
        /// </summary>
        public void RequestDisallowInterceptTouchEvent(bool disallowIntercept) { }

        public class LayoutParams : Java.Lang.Object
        {
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) : this(source.Width, source.Height) { }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source) { }
        }
    }

    /// <summary>
    /// Builds views from the app's layout XML: Resources/layout/NAME.xml beside the app (the
    /// Android project copies its Resources folder to its output). Element names are widget class
    /// names (TextView, LinearLayout, androidx.appcompat.widget.SearchView, or an app class by its
    /// .NET or [Register] name); android:id="@+id/x" gives the view the designer's id for x.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        public LayoutInflater(Context context) { Context = context; }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public static LayoutInflater FromContext(Context context) => From(context);

        public static string LayoutDirectory
        {
            get
            {
                var dir = System.Environment.GetEnvironmentVariable("METEOBOT_RESOURCES_DIR");
                return System.IO.Path.Combine(string.IsNullOrWhiteSpace(dir) ? System.IO.Path.Combine(AppContext.BaseDirectory, "Resources") : dir, "layout");
            }
        }

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var name = Android.Content.Res.ResourceIdentifiers.NameOf(resource) ?? Android.Resource.LayoutName(resource);
            var view = Build(name);
            // With attachToRoot false, root is not used at all here, whereas Android asks root for
            // layout parameters to give the inflated view.
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        private View Build(string layoutName)
        {
            // A resource id that names no layout gives an empty holder group here; Android throws
            // Resources.NotFoundException.
            if (layoutName == null)
                return new FrameLayoutHolder(Context);
            var builtIn = Android.Resource.CreateLayout(layoutName, Context);
            if (builtIn != null)
                return builtIn;
            var path = System.IO.Path.Combine(LayoutDirectory, layoutName + ".xml");
            if (!File.Exists(path))
                throw new Android.Views.InflateException("Layout not found: " + path);
            return Build(XDocument.Load(path).Root);
        }

        private static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        private View Build(XElement element)
        {
            if (element.Name.LocalName == "include")
            {
                var layout = (string)element.Attribute("layout");
                var included = Build(layout?.Substring(layout.IndexOf('/') + 1));
                ApplyAttributes(included, element);
                return included;
            }

            View view;
            // A merge root becomes its own holder group with the children inside. Android adds a
            // merge's children straight to the root and throws InflateException unless a root is
            // given with attachToRoot true.
            if (element.Name.LocalName == "merge")
                view = new FrameLayoutHolder(Context);
            else
                view = Create(element.Name.LocalName, new AttributeSet(element));
            ApplyAttributes(view, element);

            if (view is ViewGroup group)
                foreach (var child in element.Elements())
                    group.AddView(Build(child));
            return view;
        }

        /// <summary>
        /// Only id, visibility, text, hint, src and max are read here; every other attribute,
        /// layout_width and layout_height included, is dropped, while Android applies them all.
        /// </summary>
        private static void ApplyAttributes(View view, XElement element)
        {
            var id = (string)element.Attribute(android + "id");
            if (id != null)
            {
                var idName = id.Substring(id.IndexOf('/') + 1);
                view.Id = id.StartsWith("@android:") ? Android.Resource.IdOf(idName) : Android.Content.Res.ResourceIdentifiers.Find(idName, "id");
            }
            var visibility = (string)element.Attribute(android + "visibility");
            if (visibility == "gone")
                view.Visibility = ViewStates.Gone;
            else if (visibility == "invisible")
                view.Visibility = ViewStates.Invisible;
            var text = (string)element.Attribute(android + "text");
            if (text != null && view is Android.Widget.TextView textView)
                textView.Text = ResolveString(text);
            var hint = (string)element.Attribute(android + "hint");
            if (hint != null && view is Android.Widget.TextView hinted)
                hinted.Hint = ResolveString(hint);
            var src = (string)element.Attribute(android + "src");
            if (src != null && view is Android.Widget.ImageView image)
                image.SetImageResource(Android.Content.Res.ResourceIdentifiers.Find(src.Substring(src.IndexOf('/') + 1), src.Contains("mipmap") ? "mipmap" : "drawable"));
            var max = (string)element.Attribute(android + "max");
            if (max != null && view is Android.Widget.ProgressBar progress && int.TryParse(max, out var m))
                progress.Max = m;
        }

        private static string ResolveString(string value)
        {
            if (!value.StartsWith("@string/"))
                return value;
            var id = Android.Content.Res.ResourceIdentifiers.Find(value.Substring(8), "string");
            try { return Android.Content.Res.ResourceIdentifiers.GetString(id); }
            catch (Android.Content.Res.NotFoundException) { return value; }
        }

        private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        private View Create(string name, IAttributeSet attrs)
        {
            var type = FindType(name);
            if (type == null)
                throw new InflateException("Binary XML file: Error inflating class " + name);
            var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (ctor != null)
                return (View)ctor.Invoke(new object[] { Context, attrs });
            // Falls back to a Context-only constructor; Android's inflater needs the (Context,
            // AttributeSet) constructor and fails without it.
            return (View)Activator.CreateInstance(type, Context);
        }

        private static Type FindType(string name)
        {
            lock (typeCache)
            {
                if (typeCache.TryGetValue(name, out var cached))
                    return cached;
                Type found = null;
                var simple = name.Substring(name.LastIndexOf('.') + 1);
                var candidates = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                    .Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract)
                    .ToList();
                if (name.Contains('.'))
                {
                    found = candidates.FirstOrDefault(t => t.FullName == name)
                        ?? candidates.FirstOrDefault(t => string.Equals(t.GetCustomAttribute<Android.Runtime.RegisterAttribute>()?.Name?.Replace('/', '.'), name, StringComparison.Ordinal))
                        ?? candidates.FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase));
                    // androidx.appcompat.widget.SearchView -> AndroidX.AppCompat.Widget.SearchView
                    found ??= candidates.FirstOrDefault(t => t.Name == simple && t.Namespace != null
                        && string.Equals(t.Namespace.Replace(".", ""), name.Substring(0, name.LastIndexOf('.')).Replace(".", "").Replace("android", "Android"), StringComparison.OrdinalIgnoreCase));
                }
                // A name without a dot can match any non-abstract View type in any loaded assembly
                // once the widget and view namespaces give none, whereas Android only tries a
                // fixed set of framework package prefixes for such names.
                found ??= candidates.FirstOrDefault(t => t.Namespace == "Android.Widget" && t.Name == simple)
                    ?? candidates.FirstOrDefault(t => t.Namespace == "Android.Views" && t.Name == simple)
                    ?? candidates.FirstOrDefault(t => t.Name == simple);
                typeCache[name] = found;
                return found;
            }
        }

        private sealed class FrameLayoutHolder : ViewGroup
        {
            public FrameLayoutHolder(Context context) : base(context) { }
        }
    }

    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message) { }
    }

    internal sealed class AttributeSet : Java.Lang.Object, IAttributeSet
    {
        private readonly XElement element;
        public AttributeSet(XElement element) { this.element = element; }
        public int AttributeCount => element.Attributes().Count();
        public string GetAttributeValue(string ns, string name) => (string)element.Attribute(XName.Get(name, ns ?? string.Empty));
    }

    public class ActionMode : Java.Lang.Object
    {
        public interface ICallback : Android.Runtime.IJavaObject
        {
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);
            bool OnCreateActionMode(ActionMode mode, IMenu menu);
            void OnDestroyActionMode(ActionMode mode);
            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
        }
    }

    public interface IMenu : Android.Runtime.IJavaObject { }

    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }
    }
}

namespace Android.Views.Animations
{
    public interface IInterpolator : Android.Runtime.IJavaObject
    {
        float GetInterpolation(float input);
    }

    public class AccelerateDecelerateInterpolator : Java.Lang.Object, IInterpolator, Android.Animation.ITimeInterpolator
    {
        public float GetInterpolation(float input) => (float)(Math.Cos((input + 1) * Math.PI) / 2.0 + 0.5);
    }
}
