// Stand-in for Android.Widget: text views, images, lists, adapters, spinners and toasts keep what is set; RemoteViews records its actions and applies them to inflated views.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        private string text = string.Empty;

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected TextView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual string Text
        {
            get => text;
            set
            {
                var before = text;
                text = value ?? string.Empty;
                // The event fires only when the text differs; Android's TextView reports a change
                // on every setText, even with the same text.
                if (before != text)
                    TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(text));
            }
        }

        public Java.Lang.ICharSequence TextFormatted
        {
            // The text is kept as a plain string, so any spans set through TextFormatted are lost,
            // where Android keeps them.
            get => new Java.Lang.String(Text);
            set => Text = value?.ToString();
        }

        public string Hint { get; set; }
        public Typeface Typeface { get; set; }
        public float TextSize { get; set; } = 14f;
        public int MaxLines { get; private set; } = int.MaxValue;
        public GravityFlags Gravity { get; set; }
        public Android.Content.Res.ColorStateList TextColors { get; private set; }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

        public void SetText(string text, BufferType type) => Text = text;
        public void SetText(Java.Lang.ICharSequence text, BufferType type) => Text = text?.ToString();
        public void SetText(int resid) => Text = Context.GetString(resid);
        public void SetTextColor(Color color) => TextColors = Android.Content.Res.ColorStateList.ValueOf(color);
        public void SetTextColor(Android.Content.Res.ColorStateList colors) => TextColors = colors;
        /// <summary>
        /// The unit is ignored and the size is stored as given. Android converts it to pixels with
        /// the display metrics, so its TextSize reads in pixels.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
        public void SetMaxLines(int maxLines) => MaxLines = maxLines;
        /// <summary>
        /// Does nothing; Android draws a shadow behind the text.
        /// </summary>
        public void SetShadowLayer(float radius, float dx, float dy, Color color) { }

        public override string ToString() => $"{GetType().Name}(\"{Text}\")";

        public sealed class BufferType : Java.Lang.Object
        {
            private BufferType(string name) { Name = name; }
            public string Name { get; }
            public static BufferType Normal { get; } = new BufferType("NORMAL");
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected EditText(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }
        public void SetSelection(int index) { SelectionStart = SelectionEnd = index; }
        public void SetSelection(int start, int stop) { SelectionStart = start; SelectionEnd = stop; }
        /// <summary>
        /// Copy, paste and every other menu id do nothing here but still return true; Android's
        /// EditText carries out the action on its text.
        /// </summary>
        public virtual bool OnTextContextMenuItem(int id) => true;
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Clickable = true; }
    }

    public abstract class CompoundButton : Button
    {
        private bool isChecked;
        private IOnCheckedChangeListener listener;

        protected CompoundButton(Context context) : base(context) { }
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                listener?.OnCheckedChanged(this, value);
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => this.listener = listener;

        public void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        public interface IOnCheckedChangeListener : Android.Runtime.IJavaObject
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public Drawable Drawable { get; private set; }
        /// <summary>The drawable resource last set (0 = none).</summary>
        public int ImageResource { get; private set; }
        public int ImageAlpha { get; set; } = 255;
        public ScaleType ScaleType { get; set; }

        public void SetImageResource(int resId)
        {
            ImageResource = resId;
            Drawable = resId == 0 ? null : Android.Graphics.Drawables.DrawableFactory.FromResource(resId);
        }
    }

    public enum ScaleType { Matrix, FitXy, FitStart, FitCenter, FitEnd, Center, CenterCrop, CenterInside }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { Clickable = true; }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Orientation Orientation { get; set; }

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public float Weight { get; set; }
        }
    }

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ViewFlipper : FrameLayout
    {
        public ViewFlipper(Context context) : base(context) { }
        public ViewFlipper(Context context, IAttributeSet attrs) : base(context, attrs) { }
        private int displayedChild;

        /// <summary>As Android's ViewAnimator: past the last child wraps to the first, before the first to the last.</summary>
        public int DisplayedChild
        {
            get => displayedChild;
            set => displayedChild = ChildCount == 0 ? 0 : value >= ChildCount ? 0 : value < 0 ? ChildCount - 1 : value;
        }
        public void ShowNext() => DisplayedChild = DisplayedChild + 1;
        public void ShowPrevious() => DisplayedChild = DisplayedChild - 1;
    }

    public class AdapterViewFlipper : ViewFlipper
    {
        public AdapterViewFlipper(Context context) : base(context) { }
        public AdapterViewFlipper(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        private int progress;
        /// <summary>
        /// Lowering Max leaves a larger Progress as it was; Android clamps the current progress
        /// down to the new maximum.
        /// </summary>
        public int Max { get; set; } = 100;
        public int Min { get; set; }

        public virtual int Progress
        {
            get => progress;
            set
            {
                var clamped = Math.Max(Min, Math.Min(Max, value));
                if (clamped == progress)
                    return;
                progress = clamped;
                OnProgressChanged(progress);
            }
        }

        protected virtual void OnProgressChanged(int value) { }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        protected override void OnProgressChanged(int value) => ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, value, false));

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser) { SeekBar = seekBar; Progress = progress; FromUser = fromUser; }
            public SeekBar SeekBar { get; }
            public int Progress { get; }
            public bool FromUser { get; }
        }
    }

    // ---- adapters and adapter views ----

    public interface IAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public interface IFilterable : Android.Runtime.IJavaObject
    {
        Filter Filter { get; }
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        public event EventHandler DataSetChanged;

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public virtual long GetItemId(int position) => position;
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        public virtual int ViewTypeCount => 1;
        public virtual int GetItemViewType(int position) => 0;
        public virtual void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => JavaObjectExtensions.Box(this[position]);
    }

    /// <summary>A list of objects shown one a row; each row's TextView shows the object's text.</summary>
    public class ArrayAdapter : BaseAdapter, IFilterable
    {
        private readonly List<object> objects;
        private int dropDownResource;

        public ArrayAdapter(Context context, int resource) : this(context, resource, new List<object>()) { }
        public ArrayAdapter(Context context, int resource, System.Collections.IList objects)
        {
            Context = context;
            Resource = resource;
            dropDownResource = resource;
            // The items are copied, so later changes to the caller's list are not seen; Android's
            // ArrayAdapter keeps and works on the very list it is given.
            this.objects = objects.Cast<object>().ToList();
        }

        protected ArrayAdapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : this(Android.App.Application.Context, 0) { }

        public Context Context { get; }
        protected int Resource { get; }

        public override int Count { get { lock (objects) return objects.Count; } }

        /// <summary>
        /// A position out of range gives null here; Android's ArrayAdapter throws
        /// IndexOutOfBoundsException.
        /// </summary>
        internal object RawItem(int position) { lock (objects) return position >= 0 && position < objects.Count ? objects[position] : null; }

        public override Java.Lang.Object GetItem(int position) => JavaObjectExtensions.Box(RawItem(position));

        /// <summary>
        /// No filter is offered; Android's ArrayAdapter returns a filter over its items' text.
        /// </summary>
        public virtual Filter Filter => null;

        public void Add(Java.Lang.Object item) { lock (objects) objects.Add(item); NotifyDataSetChanged(); }
        public void Remove(Java.Lang.Object item) { lock (objects) objects.Remove(item); NotifyDataSetChanged(); }
        public void AddAll(System.Collections.ICollection collection) { lock (objects) objects.AddRange(collection.Cast<object>()); NotifyDataSetChanged(); }
        public void AddAll(params Java.Lang.Object[] items) { lock (objects) objects.AddRange(items); NotifyDataSetChanged(); }
        public void Clear() { lock (objects) objects.Clear(); NotifyDataSetChanged(); }

        public void SetDropDownViewResource(int resource) => dropDownResource = resource;

        public override View GetView(int position, View convertView, ViewGroup parent) => CreateViewFromResource(position, convertView, parent, Resource);

        public override View GetDropDownView(int position, View convertView, ViewGroup parent) => CreateViewFromResource(position, convertView, parent, dropDownResource);

        private View CreateViewFromResource(int position, View convertView, ViewGroup parent, int resource)
        {
            var view = convertView ?? LayoutInflater.From(Context).Inflate(resource, parent, false);
            var text = view as TextView ?? view.FindViewById<TextView>(Android.Resource.Id.Text1);
            // A row layout with no TextView is left unfilled here; Android's ArrayAdapter throws
            // IllegalStateException when it finds no TextView.
            if (text != null)
                text.Text = RawItem(position)?.ToString();
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId) : base(context, textViewResourceId) { }
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId, objects.ToList()) { }
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : base(context, textViewResourceId, objects) { }

        public new T GetItem(int position) => (T)RawItem(position);
        public void Add(T item) => base.Add(JavaObjectExtensions.Box(item));
    }

    public class FilterResults : Java.Lang.Object
    {
        public Java.Lang.Object Values { get; set; }
        public int Count { get; set; }
    }

    /// <summary>Filters run where they are invoked and publish at once (no worker thread).</summary>
    public abstract class Filter : Java.Lang.Object
    {
        protected abstract FilterResults PerformFiltering(Java.Lang.ICharSequence constraint);
        protected abstract void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results);

        public void InvokeFilter(string constraint) => InvokeFilter(constraint == null ? null : new Java.Lang.String(constraint));

        public void InvokeFilter(Java.Lang.ICharSequence constraint)
        {
            var results = PerformFiltering(constraint == null ? null : new Java.Lang.String(constraint.ToString()));
            PublishResults(constraint == null ? null : new Java.Lang.String(constraint.ToString()), results);
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public int SelectedItemPosition { get; private set; } = -1;

        public abstract IAdapter RawAdapter { get; }

        public Java.Lang.Object SelectedItem => SelectedItemPosition < 0 ? null : RawAdapter?.GetItem(SelectedItemPosition);

        public virtual void SetSelection(int position)
        {
            if (position == SelectedItemPosition)
                return;
            SelectedItemPosition = position;
            // Fires at once, with no row view and the position as the id. Android reports a
            // selection later, after layout, with the row's view and the adapter's item id.
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, null, position, position));
        }

        /// <summary>A tap on a row, as the touch screen delivers it.</summary>
        public bool PerformItemClick(View view, int position, long id)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return ItemClick != null;
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual T Adapter { get; set; }

        public override IAdapter RawAdapter => Adapter;
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        protected AbsListView(Context context) : base(context) { }
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int FirstVisiblePosition { get; private set; }

        /// <summary>
        /// The position becomes the first visible one at once, with no animation and no check
        /// against the item count; Android scrolls smoothly toward it.
        /// </summary>
        public void SmoothScrollToPosition(int position) => FirstVisiblePosition = Math.Max(0, position);

        /// <summary>
        /// Does nothing; Android moves the view's scroll offset.
        /// </summary>
        public void ScrollTo(int x, int y) { }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
        public GridView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public enum SpinnerMode { Dialog = 0, Dropdown = 1 }

    public class Spinner : AdapterView<ISpinnerAdapter>
    {
        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, SpinnerMode mode) : base(context) { Mode = mode; }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected Spinner(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Android.App.Application.Context) { }

        public SpinnerMode Mode { get; }
        public string Prompt { get; set; }

        public override ISpinnerAdapter Adapter
        {
            get => base.Adapter;
            set
            {
                base.Adapter = value;
                if (value != null && value.Count > 0 && SelectedItemPosition < 0)
                    SetSelection(0);
            }
        }

        public void SetSelection(int position, bool animate) => SetSelection(position);
    }

    public enum ToastLength { Short = 0, Long = 1 }

    /// <summary>A toast: shown by writing its text to the standard output (the stand-in screen).</summary>
    public class Toast : Java.Lang.Object
    {
        private readonly string text;

        private Toast(string text) { this.text = text; }

        public static Action<string> Shown { get; set; } = text => Console.WriteLine("[toast] " + text);

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.GetString(resId));

        public void Show() => Shown?.Invoke(text);
    }

    // ---- app widgets' remote views ----

    /// <summary>
    /// A layout and the changes to make to it: every call is kept and replayed on the views that
    /// Apply inflates (so a host, or a test, can read what the widget shows). Taps are wired as
    /// Android wires them: a click pending intent is sent; a fill-in intent is merged into the
    /// pending intent template of the collection view that holds the tapped row.
    /// </summary>
    public class RemoteViews : Java.Lang.Object, IParcelable
    {
        private readonly List<Action<View, Context>> actions = new List<Action<View, Context>>();

        public RemoteViews(string packageName, int layoutId)
        {
            Package = packageName;
            LayoutId = layoutId;
        }

        /// <summary>A copy, as a RemoteViews is copied when it is handed to the widget host.</summary>
        public RemoteViews(RemoteViews original) : this(original.Package, original.LayoutId)
        {
            Merge(original);
        }

        public string Package { get; }
        public int LayoutId { get; }

        /// <summary>What the views show after the actions: id to text.</summary>
        public IDictionary<int, string> Texts { get; } = new Dictionary<int, string>();
        public IDictionary<int, int> EmptyViews { get; } = new Dictionary<int, int>();

        /// <summary>Adds another's actions after these (what a partial widget update does).</summary>
        internal void Merge(RemoteViews other)
        {
            lock (other.actions)
                lock (actions)
                    actions.AddRange(other.actions);
            foreach (var p in other.Texts) Texts[p.Key] = p.Value;
            foreach (var p in other.RemoteAdapters) RemoteAdapters[p.Key] = p.Value;
            foreach (var p in other.EmptyViews) EmptyViews[p.Key] = p.Value;
        }

        private void Add(int viewId, Action<View> action)
        {
            lock (actions)
                actions.Add((root, context) =>
                {
                    var view = root.Id == viewId ? root : root.FindViewById(viewId);
                    if (view != null)
                        action(view);
                });
        }

        public void SetTextViewText(int viewId, string text) { Texts[viewId] = text; Add(viewId, v => ((TextView)v).Text = text); }
        public void SetTextViewText(int viewId, Java.Lang.ICharSequence text) => SetTextViewText(viewId, text?.ToString());
        public void SetTextColor(int viewId, Color color) => Add(viewId, v => ((TextView)v).SetTextColor(color));
        public void SetViewVisibility(int viewId, ViewStates visibility) => Add(viewId, v => v.Visibility = visibility);
        public void SetImageViewResource(int viewId, int srcId) => Add(viewId, v => ((ImageView)v).SetImageResource(srcId));
        public void SetViewPadding(int viewId, int left, int top, int right, int bottom) => Add(viewId, v => v.SetPadding(left, top, right, bottom));
        public void SetDisplayedChild(int viewId, int childIndex) => Add(viewId, v => ((ViewFlipper)v).DisplayedChild = childIndex);
        public void ShowNext(int viewId) => Add(viewId, v => ((ViewFlipper)v).ShowNext());
        public void ShowPrevious(int viewId) => Add(viewId, v => ((ViewFlipper)v).ShowPrevious());
        /// <summary>
        /// Only recorded in EmptyViews, with no action replayed by Apply, whereas Android sets the
        /// empty view on the collection view when the views are applied.
        /// </summary>
        public void SetEmptyView(int viewId, int emptyViewId) => EmptyViews[viewId] = emptyViewId;
        /// <summary>The collection's rows come from the RemoteViewsService that the intent names (the host binds it).</summary>
        public void SetRemoteAdapter(int viewId, Intent intent) => RemoteAdapters[viewId] = intent;
        public IDictionary<int, Intent> RemoteAdapters { get; } = new Dictionary<int, Intent>();
        public void SetPendingIntentTemplate(int viewId, PendingIntent pendingIntentTemplate) => Add(viewId, v => v.PendingIntentTemplate = pendingIntentTemplate);
        public void SetOnClickPendingIntent(int viewId, PendingIntent pendingIntent) => Add(viewId, v => v.SetOnClickListener(new SendOnClick(pendingIntent, null)));
        public void SetOnClickFillInIntent(int viewId, Intent fillInIntent) => Add(viewId, v => v.SetOnClickListener(new SendOnClick(null, fillInIntent)));

        /// <summary>Sends the pending intent, or the template of the collection above the view filled in with the intent.</summary>
        private sealed class SendOnClick : Java.Lang.Object, View.IOnClickListener
        {
            private readonly PendingIntent pendingIntent;
            private readonly Intent fillIn;

            public SendOnClick(PendingIntent pendingIntent, Intent fillIn) { this.pendingIntent = pendingIntent; this.fillIn = fillIn; }

            public void OnClick(View v)
            {
                if (pendingIntent != null)
                {
                    pendingIntent.Send(v.Context, Result.Ok, null);
                    return;
                }
                View holder = v;
                while (holder != null && holder.PendingIntentTemplate == null)
                    holder = holder.Parent;
                holder?.PendingIntentTemplate.Send(v.Context, Result.Ok, fillIn);
            }
        }

        /// <summary>Calls a one-int setter by its Java name (setImageAlpha, setBackgroundColor, ...).</summary>
        public void SetInt(int viewId, string methodName, int value)
        {
            Add(viewId, v =>
            {
                // Only these four method names are known here; Android calls any remotable one-int
                // setter found by its name.
                switch (methodName)
                {
                    case "setImageAlpha": ((ImageView)v).ImageAlpha = value; break;
                    case "setBackgroundColor": v.SetBackgroundColor(new Color(value)); break;
                    case "setBackgroundResource": v.SetBackgroundResource(value); break;
                    case "setVisibility": v.Visibility = (ViewStates)value; break;
                    default: throw new Java.Lang.RuntimeException("RemoteViews: no method " + methodName + "(int)");
                }
            });
        }

        public void AddView(int viewId, RemoteViews nestedView) => Add(viewId, v => ((ViewGroup)v).AddView(nestedView.Apply(v.Context, (ViewGroup)v)));

        public void RemoveAllViews(int viewId) => Add(viewId, v => ((ViewGroup)v).RemoveAllViews());

        /// <summary>Inflates the layout and replays every action on it.</summary>
        public View Apply(Context context, ViewGroup parent)
        {
            var view = LayoutInflater.From(context).Inflate(LayoutId, parent, false);
            Reapply(context, view);
            return view;
        }

        public void Reapply(Context context, View v)
        {
            Action<View, Context>[] list;
            lock (actions)
                list = actions.ToArray();
            foreach (var action in list)
                action(v, context);
        }
    }

    public abstract class RemoteViewsService : Service
    {
        public abstract IRemoteViewsFactory OnGetViewFactory(Intent intent);

        public interface IRemoteViewsFactory : Android.Runtime.IJavaObject
        {
            int Count { get; }
            bool HasStableIds { get; }
            RemoteViews LoadingView { get; }
            int ViewTypeCount { get; }
            long GetItemId(int position);
            RemoteViews GetViewAt(int position);
            void OnCreate();
            void OnDataSetChanged();
            void OnDestroy();
        }
    }

    public static class JavaObjectExtensions
    {
        internal static Java.Lang.Object Box(object value) => value switch
        {
            null => null,
            Java.Lang.Object o => o,
            string s => s,
            int i => i,
            long l => l,
            bool b => b,
            double d => d,
            float f => f,
            _ => new Java.Lang.ValueObject<object>(value),
        };
    }
}
