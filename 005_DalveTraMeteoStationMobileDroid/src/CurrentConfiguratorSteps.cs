/*
 * Android step fragments for a widget configuration flow. StepFragment inflates a layout, wires
 * the Back and Next buttons, and raises BackStepped or Completed. SelectableListFragment<T> shows
 * a filterable list of switches and limits how many can be selected. StyleFragment edits
 * transparency, wallpaper and scaling on a live widget preview. Both concrete fragments attach to
 * a CurrentConfigurator.ConfigurationModel through their Model setter and react to its page events
 * only when the event's index matches their own. Views are looked up once, kept in fields and
 * reused when the fragment's view is created again.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.OS;
using Android.Animation;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using AndroidX.Fragment.App;
using AndroidX.AppCompat.Widget;

using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Widget;
using DalveTra.MeteoStation.Mobile.UI;
using DalveTra.MeteoStation.Mobile.Droid.Extensions;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.Platform;

using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Droid.UI;
using DalveTra.MeteoStation.Mobile.Models;

using AResource = Android.Resource;
using Resource = _Microsoft.Android.Resource.Designer.Resource;
using SearchView = AndroidX.AppCompat.Widget.SearchView;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace DalveTra.MeteoStation.Mobile.Droid
{
    using Common = DalveTra.MeteoStation.Localization.Text.Common;

    /// <summary>
    /// A list step. It keeps SelectedCount in step with the adapter's items and refuses selections
    /// beyond SelectedCountMax.
    /// </summary>
    class SelectableListFragment<T> : SelectableListFragment, CompoundButton.IOnCheckedChangeListener
    {
        /// <summary>
        /// The page index this fragment answers to. Model events carry a page index, and each
        /// handler below acts only when it equals this value, so one model can drive several step
        /// fragments.
        /// </summary>
        int index;
        CurrentConfigurator.ConfigurationModel model;
        public CurrentConfigurator.ConfigurationModel Model
        {
            get { return model; }
            // Handlers are detached from the previous model before attaching to the new one. The
            // value must not be null, because handlers are attached to it directly.
            set
            {
                if (model != null && model != value)
                {
                    CleanUp();
                }
                model = value;

                model.CallToAction += Model_CallToAction;
                model.PageSelected += Model_PageSelected;
                model.SelectionChanged += Model_SelectionChanged;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Detaching here stops model events raised after destruction from reaching this
            // fragment.
            CleanUp();
        }

        private void CleanUp()
        {
            if (model != null)
            {
                model.CallToAction -= Model_CallToAction;
                model.PageSelected -= Model_PageSelected;
                model.SelectionChanged -= Model_SelectionChanged;
            }
        }

        void Model_SelectionChanged(object sender, int e)
        {
            if (index == e)
            {
                UpdateForSelectionChanged();
            }
        }

        void Model_PageSelected(object sender, int e)
        {
            if (index == e)
            {
                UpdateButtonVisibility();
            }
        }

        void Model_CallToAction(object sender, int e)
        {
            if (index == e)
            {
                RunCalltoAction();
            }
        }

        public FilterableListAdapter<T> Adapter { get; set; }

        public SelectableListFragment(int index)
        {
            this.index = index;
        }
        
        /// <summary>
        /// Clears the items of the old adapter if it is an ArrayAdapter, then swaps in the new one.
        /// If the list view does not exist yet, OnCreateView attaches the adapter later. The
        /// selected count is then recomputed from the new items.
        /// </summary>
        public void Populate(FilterableListAdapter<T> adapter)
        {
            (Adapter as ArrayAdapter)?.Clear();

            Adapter = adapter;
            if (listView != null)
            {
                listView.Adapter = adapter;
            }

            UpdateForSelectionChanged();
        }

        void UpdateForSelectionChanged()
        {
            // Counts over Items rather than FilteredItems, so selected items hidden by the search
            // filter still count toward the limit.
            SelectedCount = Adapter.Items.Count(x => x.IsSelected);

            UpdateButtonVisibility();
        }

        /// <summary>
        /// Scrolls so the selected block is in view: start at the first selected item's position
        /// and add half the selected count, rounded up. Example: first selected at position 4 with
        /// SelectedCount 3 gives 4 + ceil(1.5) = 6. The non-smooth path scrolls by 60 pixels per
        /// row, so 6 * 60 = 360. With nothing selected, nothing happens.
        /// </summary>
        public override void RunCalltoAction(bool smooth = true)
        {
            var firstSelected = Adapter.Items.FirstOrDefault(x => x.IsSelected);
            if (firstSelected != null)
            {
                var position = Adapter.GetPosition(firstSelected);
                position += (int)Math.Ceiling(SelectedCount / 2f);
                if (smooth)
                {
                    listView.SmoothScrollToPosition(position);
                }
                else
                {
                    listView.ScrollTo(0, position * 60);
                }
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View root = base.OnCreateView(inflater, container, savedInstanceState);

            // The search view is set up only on the first creation, so AllowFilter must be set
            // before the view is first created. Without filtering, the search box is hidden.
            if (searchView == null)
            {
                searchView = root.FindViewById<SearchView>(Resource.Id.appwidget_search);
                if (searchView != null)
                {
                    if (AllowFilter)
                    {
                        searchView.QueryHint = AppResources.SearchHerePrompt;
                        searchView.QueryTextChange += SearchView_QueryTextChange;
                    }
                    else
                    {
                        searchView.Visibility = ViewStates.Gone;
                    }
                }
            }
            if (listView == null)
            {
                listView = root.FindViewById<ListView>(Resource.Id.appwidget_list);
                listView.Clickable = true;
                // Adapter may still be null here if Populate has not run yet; Populate attaches it
                // later.
                listView.Adapter = Adapter;
                
                listView.ItemClick += ListView_ItemClick;
            }

            // Runs now because the base call has only just found buttonNext, and earlier count
            // updates could not reach it.
            UpdateButtonVisibility();
            
            return root;
        }

        /// <summary>
        /// Going back discards the list contents. Populate is expected to supply fresh items when
        /// the step is shown again.
        /// </summary>
        protected override void OnBack()
        {
            (Adapter as ArrayAdapter)?.Clear();
        }

        void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            // Each keystroke reruns the adapter's filter with the full current query text.
            Adapter.Filter.InvokeFilter(e.NewText);
        }

        /// <summary>
        /// Tapping a row flips that row's switch. The ?. skips rows that have no switch with that
        /// id.
        /// </summary>
        void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            (e.View.FindViewById<Switch>(Resource.Id.appwidget_listitem_switch))?.Toggle();
        }
        
        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            // We have the selected index on the tag
            // Get the selected item to update count properly.
            var position = (int)buttonView.Tag;
            // The position indexes FilteredItems, matching the list as currently shown, not the
            // unfiltered Items.
            var item = Adapter.FilteredItems[position];

            SetSelected(item, buttonView, isChecked);
        }

        /// <summary>
        /// Example with SelectedCountMax 3. At count 3, checking a fourth switch reverts it and
        /// shows the warning while the count stays 3. At count 2, checking one raises the count to
        /// 3 and warns only the first time. With SelectedCountMax 0, every check is reverted.
        /// </summary>
        void SetSelected(SelectableListItem item, CompoundButton view, bool selected)
        {
            var isAddingOneOutsideRange = false;

            // if adding one over the max allowed selected, undo the check 
            if (selected && SelectedCount >= SelectedCountMax)
            {
                isAddingOneOutsideRange = true;

                // ignore changed listener while adjusting check
                view.SetOnCheckedChangeListener(null);
                // The listener is removed while the check is undone, so this reset does not
                // re-enter OnCheckedChanged as a deselection and lower the count.
                view.Checked = false;
                view.SetOnCheckedChangeListener(this);
            }
            else
            {
                item.IsSelected = selected;
                if (view != null)
                {
                    view.Checked = selected;
                }

                // The count changes by one instead of being recounted. This relies on each call
                // reporting a real state change.
                SelectedCount += selected ? 1 : -1;
                UpdateButtonVisibility();
            }

            if (selected && SelectedCount >= SelectedCountMax)
            {
                // After the first warning, simply reaching the limit stays silent; only attempts
                // to go past it warn again.
                if (isAddingOneOutsideRange || !sawSelectionWarning)
                {
                    sawSelectionWarning = true;
                    Toast.MakeText(Context, string.Format(Common.ValidationSelectionCountUpTo, SelectedCountMax), ToastLength.Short).Show();
                }
            }
        }
    }

    /// <summary>
    /// The non-generic part of the list step: views, the selection count and limit, the layout id
    /// and the Next visibility rule.
    /// </summary>
    abstract class SelectableListFragment : StepFragment
    {
        protected SearchView searchView;
        protected ListView listView;
        protected bool sawSelectionWarning;

        public int SelectedCount { get; protected set; }
        public int SelectedCountMax { get; set; }
        public bool AllowFilter { get; set; }

        protected override int RootLayoutResourceId
        {
            get
            {
                return Resource.Layout.widget_current_configure_selection;
            }
        }

        /// <summary>
        /// Next is shown only while at least one item is selected. Before the view exists, this
        /// does nothing.
        /// </summary>
        public void UpdateButtonVisibility()
        {
            if (buttonNext != null)
            {
                buttonNext.Visibility = (SelectedCount > 0) ? ViewStates.Visible : ViewStates.Gone;
            }
        }
    }

    /// <summary>
    /// Base for each configuration step. Subclasses supply the layout id and a call-to-action hook,
    /// and override OnBack or OnNext to react after listeners are notified.
    /// </summary>
    abstract class StepFragment : Fragment
    {
        public event EventHandler BackStepped;
        public event EventHandler Completed;

        /// <summary>
        /// Both button texts are applied in OnCreateView, so changes made after the view exists
        /// take effect only when it is created again.
        /// </summary>
        public string BackButtonText { get; set; } = Common.BackStepButton.ToUpper();
        public string NextButtonText { get; set; } = Common.NextStepButton.ToUpper();

        public bool AllowBack { get; set; }
        public string Prompt { get; set; }
        protected View root;
        protected Button buttonBack;
        protected Button buttonNext;
        protected abstract int RootLayoutResourceId { get; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The root is inflated once and reused when the fragment's view is recreated, so the
            // click handlers are attached only once.
            if (root == null)
            {
                root = inflater.Inflate(RootLayoutResourceId, container, false);

                buttonNext = root.FindViewById<Button>(Resource.Id.appwidget_button_next);
                buttonNext.Click += ButtonNext_Click;
                buttonBack = root.FindViewById<Button>(Resource.Id.appwidget_button_back);
                buttonBack.Click += ButtonBack_Click;
            }

            // The prompt and button texts are set on every creation, so the current property
            // values always show.
            var promptView = root.FindViewById<TextView>(Resource.Id.appwidget_prompt);
            promptView.Text = Prompt;

            buttonNext.Text = NextButtonText;
            buttonBack.Text = BackButtonText;

            // This only makes Back visible; otherwise the button keeps the layout's own
            // visibility.
            if (AllowBack)
            {
                buttonBack.Visibility = ViewStates.Visible;
            }

            return root;
        }

        protected virtual void OnBack() { }

        protected virtual void OnNext() { }

        void ButtonNext_Click(object sender, EventArgs e)
        {
            // Next hides itself before Completed is raised, which prevents a second tap while
            // listeners move to another step. Listeners run before the subclass's OnNext hook.
            buttonNext.Visibility = ViewStates.Gone;
            Completed?.Invoke(this, EventArgs.Empty);

            OnNext();
        }

        void ButtonBack_Click(object sender, EventArgs e)
        {
            // BackStepped listeners run before OnBack, which for list steps clears the adapter.
            BackStepped?.Invoke(this, EventArgs.Empty);

            OnBack();
        }

        public abstract void RunCalltoAction(bool smooth = true);
    }

    /// <summary>
    /// The style step. It changes transparency, wallpaper and scaling in Model.Setting.Style and
    /// mirrors each change on a RemoteViews preview.
    /// </summary>
    class StyleFragment : StepFragment, ValueAnimator.IAnimatorUpdateListener
    {
        /// <summary>
        /// These positions match the order in which OnCreateView adds items to the scaling and
        /// background spinners.
        /// </summary>
        const int scaleSystemPosition = 0;
        const int scaleOptimizePosition = 1;
        const int noWallpaperPosition = 0;
        const int useWallpaperPosition = 1;

        AppCompatSpinner spinnerBackground;
        AppCompatSpinner spinnerScaling;
        SeekBar seekBar;
        FrameLayout previewContainer;
        View previewContent;
        /// <summary>
        /// Built once by CurrentItemBuilder and updated afterwards. It is applied into
        /// previewContent, the one child view of previewContainer.
        /// </summary>
        RemoteViews widgetPreview;
        
        int index;
        CurrentConfigurator.ConfigurationModel model;
        /// <summary>
        /// The seek bar demo animation, kept so CleanUp can cancel it.
        /// </summary>
        AnimatorSet animatorSet;
        public CurrentConfigurator.ConfigurationModel Model
        {
            get { return model; }
            set
            {
                // Unlike the list step, the Preview event rebuilds the preview for any page index,
                // not only this fragment's.
                if (model != null && model != value)
                {
                    CleanUp();
                }
                model = value;

                model.CallToAction += Model_CallToAction;
                model.Preview += Model_Preview;
            }
        }
        
        public override void OnDestroy()
        {
            base.OnDestroy();

            CleanUp();
        }

        private void CleanUp()
        {
            if (model != null)
            {
                model.CallToAction -= Model_CallToAction;
                model.Preview -= Model_Preview;
            }

            // Cancelling stops the animation from moving the seek bar, and with it the stored
            // transparency, after teardown.
            animatorSet?.Cancel();
            animatorSet = null;
        }

        void Model_CallToAction(object sender, int e)
        {
            if (index == e)
            {
                RunCalltoAction();
            }
        }

        void Model_Preview(object sender, EventArgs e)
        {
            Preview();
        }

        protected override int RootLayoutResourceId
        {
            get
            {
                return Resource.Layout.widget_current_configure_style;
            }
        }

        public StyleFragment(int index)
        {
            this.index = index;
            
            // The style step can always go back, and its Next button reads Done.
            AllowBack = true;
            Prompt = AppResources.WidgetStylePrompt;

            NextButtonText = Common.DoneButton.ToUpper();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View root = base.OnCreateView(inflater, container, savedInstanceState);

            // Next is always visible on this step, unlike list steps, which require a selection.
            buttonNext.Visibility = ViewStates.Visible;
            root.FindViewById<TextView>(Resource.Id.appwidget_label_transparency)?.SetText(AppResources.WidgetStyleTransparency, null);

            if (seekBar == null)
            {
                seekBar = root.FindViewById<SeekBar>(Resource.Id.appwidget_slider_transparency);
                if (seekBar != null)
                {
                    int min = 0;
                    int max = seekBar.Max;
                    // Model must be set and Transparency must have a value, or .Value throws. The
                    // stored value is clamped into 0..Max, so with Max 100 a stored 120 shows as
                    // 100 and -5 shows as 0.
                    seekBar.Progress = Math.Max(min, Math.Min(Model.Setting.Style.Transparency.Value, max));
                    // Attached after the initial Progress is set, so that first assignment does
                    // not reach the handler.
                    seekBar.ProgressChanged += SeekBar_ProgressChanged;
                }
            }
            var backgroundLabel = root.FindViewById<TextView>(Resource.Id.appwidget_label_background);
            if (backgroundLabel != null)
            {
                backgroundLabel.Visibility = ViewStates.Visible;
                backgroundLabel.Text = AppResources.WidgetStyleWallpaper;
            }
            if (spinnerBackground == null)
            {
                spinnerBackground = root.FindViewById<AppCompatSpinner>(Resource.Id.appwidget_spinner_background);
                if (spinnerBackground != null)
                {
                    spinnerBackground.Visibility = ViewStates.Visible;

                    var textColor = Resources.GetColor(Resource.Color.colorBright, Context.Theme);
                    var adapterBackground = new DropDownArrayAdapter(Context.ApplicationContext, Android.Resource.Layout.SimpleSpinnerItem)
                    {
                        Typeface = ETypeface.CreateFromAsset(Context, "OpenSans-Regular"),
                        FontSize = 13,
                        TextColor = textColor,
                    };
                    adapterBackground.AddAll(new string[]
                    {
                        AppResources.WidgetStyleWallpaperUseNot,
                        AppResources.WidgetStyleWallpaperUse,
                    });
                    adapterBackground.SetDropDownViewResource(AResource.Layout.SimpleSpinnerDropDownItem);
                    spinnerBackground.Adapter = adapterBackground;

                    // A stored wallpaper index selects the use-wallpaper item; a null index
                    // selects no wallpaper.
                    spinnerBackground.SetSelection(Model.Setting?.Style?.Wallpaper.HasValue == true ? useWallpaperPosition : noWallpaperPosition);

                    spinnerBackground.ItemSelected += SpinnerBackground_ItemSelected;
                }
            }

            var scalingLabel = root.FindViewById<TextView>(Resource.Id.appwidget_label_scaling);
            if (scalingLabel != null)
            {
                scalingLabel.Visibility = ViewStates.Visible;
                scalingLabel.Text = AppResources.WidgetStyleScaling;
            }
            if (spinnerScaling == null)
            {
                spinnerScaling = root.FindViewById<AppCompatSpinner>(Resource.Id.appwidget_spinner_scaling);
                if (spinnerScaling != null)
                {
                    spinnerScaling.Visibility = ViewStates.Visible;

                    var textColor = Resources.GetColor(Resource.Color.colorBright, Context.Theme);
                    var adapterScaling = new DropDownArrayAdapter(Context.ApplicationContext, Android.Resource.Layout.SimpleSpinnerItem)
                    {
                        Typeface = ETypeface.CreateFromAsset(Context, "OpenSans-Regular"),
                        FontSize = 13,
                        TextColor = textColor,
                    };
                    adapterScaling.AddAll(new string[]
                    {
                        AppResources.WidgetStyleScalingSystem,
                        AppResources.WidgetStyleScalingOptimize,
                    });
                    adapterScaling.SetDropDownViewResource(AResource.Layout.SimpleSpinnerDropDownItem);
                    spinnerScaling.Adapter = adapterScaling;
                    
                    // ?? binds tighter than ?:, so a missing OptimizeScale counts as true and
                    // selects the optimize item.
                    spinnerScaling.SetSelection(Model.Setting?.Style?.OptimizeScale ?? true ? scaleOptimizePosition : scaleSystemPosition);

                    spinnerScaling.ItemSelected += SpinnerScaling_ItemSelected;
                }
            }


            if (previewContainer == null)
            {
                previewContainer = root.FindViewById<FrameLayout>(Resource.Id.appwidget_preview_container);
            }

            // Preview needs previewContainer; without that view it does nothing.
            Preview();

            return root;
        }

        /// <summary>
        /// Asks for storage permission, captures the preview, then tries each folder in order. It
        /// stops at the first successful save and waits one second after each failure.
        /// </summary>
        async void PreviewContainer_Click(object sender, EventArgs e)
        {
            var service = new PermissionService();
            if (service.Request(Permissions.Storage, Activity))
            {
                var bitmap = CaptureView(previewContainer);

                string[] paths = new string[] {
                    Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).AbsolutePath,
                    "/sdcard/Android/data/" + Context.PackageName,
                };

                foreach (var path in paths)
                {
                    if (await TrySave(bitmap, path))
                    {
                        break;
                    }

                    await Task.Delay(1000);
                }
            }
        }

        private async Task<bool> TrySave(Bitmap bitmap, string path)
        {
            // The file name is the current tick count plus .png, so saves made at different
            // moments do not overwrite each other.
            string file = System.IO.Path.Combine(path, DateTime.Now.Ticks + ".png");
            try
            {
                using (var stream = new System.IO.StreamWriter(file))
                {
                    await bitmap.CompressAsync(Bitmap.CompressFormat.Png, 100, stream.BaseStream);
                }
                Android.Widget.Toast.MakeText(Context, file, Android.Widget.ToastLength.Short).Show();
                return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debugger.Break();
                // On failure the exception text appears as a toast and false tells the caller to
                // try the next folder.
                Android.Widget.Toast.MakeText(Context, ex.ToString(), Android.Widget.ToastLength.Short).Show();
                return false;
            }
        }

        private static Bitmap CaptureView(View view)
        {
            // The view must already be laid out with a nonzero width and height, which become the
            // bitmap size. The background is drawn before the view itself.
            Bitmap screenshot = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(screenshot);
            Android.Graphics.Drawables.Drawable bgDrawable = view.Background;
            if (bgDrawable != null)
                bgDrawable.Draw(canvas);
            else
                canvas.DrawColor(Color.Transparent);
            view.Draw(canvas);
            return screenshot;
        }

        void SeekBar_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            // Until the first Preview has built widgetPreview, control changes are ignored.
            if (widgetPreview != null)
            {
                ApplyTransparency(e.Progress);
            }
        }

        void SpinnerBackground_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (widgetPreview != null)
            {
                // Choosing to use a wallpaper keeps the stored index when there is one, otherwise
                // it takes BackgroundImage.RollTheDiceSecond(). Choosing none stores null, so the
                // next switch back asks for a new index.
                int? index = e.Position == useWallpaperPosition
                    ? Model.Setting?.Style?.Wallpaper ?? BackgroundImage.RollTheDiceSecond()
                    : (int?)null;
                ApplyWallpaper(index);
            }
        }

        void SpinnerScaling_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (widgetPreview != null)
            {
                ApplyScale(e.Position == scaleOptimizePosition);
            }
        }
        
        public void Preview()
        {
            if (previewContainer != null)
            {
                float scale = 1;
                if (View != null)
                {
                    // The scale comes from the view width in scaled-density units minus 44.
                    // Example: 1080 px at ScaledDensity 3 gives 360 - 44 = 316 for GetScale.
                    // Before the view exists the scale stays 1.
                    scale = CurrentItemBuilder.GetScale((View.Width / Context.Resources.DisplayMetrics.ScaledDensity) - 44);
                }

                if (widgetPreview == null)
                {
                    // The first build also sets one forecast row; later calls update the same
                    // RemoteViews.
                    widgetPreview = CurrentItemBuilder.CreateAndPopulateRemoteViews(Context.ApplicationContext, Model.Setting, Model.PreviewItem, 0, Model.PreviewPageCount, scale, false);
                    widgetPreview = CurrentItemBuilder.SetForecastRows(Context.ApplicationContext, widgetPreview, 1);
                }
                else
                {
                    CurrentItemBuilder.UpdateRemoteViews(widgetPreview, Context.ApplicationContext, Model.Setting, Model.PreviewItem, 0, Model.PreviewPageCount, scale, false);
                }
                ApplyPreview();
                // The stored transparency and wallpaper are written onto the rebuilt views, so the
                // preview matches the current settings.
                ApplyTransparency(Model.Setting.Style.Transparency.Value);
                ApplyWallpaper(Model.Setting.Style.Wallpaper);
            }
        }

        void ApplyPreview()
        {
            // The first call inflates the preview into the container; later calls reapply changes
            // to that same view, so only one preview child is ever added.
            if (previewContent == null)
            {
                previewContent = widgetPreview.Apply(Context.ApplicationContext, previewContainer);
                previewContainer.AddView(previewContent);
            }
            else
            {
                widgetPreview.Reapply(Context.ApplicationContext, previewContent);
            }
        }

        void ApplyScale(bool fill)
        {
            // Scaling changes the layout, so the whole preview is rebuilt; transparency and
            // wallpaper only patch the existing views.
            Model.Setting.Style.OptimizeScale = fill;

            Preview();
        }

        void ApplyTransparency(int transparencyPercent)
        {
            // The model's setting is changed directly, so every seek bar move, including the
            // animated ones, changes the stored value.
            Model.Setting.Style.Transparency = transparencyPercent;
            CurrentItemBuilder.SetTransparency(Context.ApplicationContext, widgetPreview, Model.Setting?.Style);

            ApplyPreview();
        }

        void ApplyWallpaper(int? wallpaper)
        {
            Model.Setting.Style.Wallpaper = wallpaper;
            CurrentItemBuilder.UseWallpaper(widgetPreview, wallpaper);

            ApplyPreview();
        }

        /// <summary>
        /// Runs only for a new configuration once the seek bar exists. The smooth flag is ignored.
        /// </summary>
        public override void RunCalltoAction(bool smooth = true)
        {
            if (seekBar != null && Model.IsNew)
            {
                RunCallToActionViaSeekbar();
            }
        }

        void RunCallToActionViaSeekbar()
        {
            // Live preview
            int target = (Model.Setting.Style.Transparency.Value < 45)
                ? 90
                : 0;

            animatorSet = new AnimatorSet();
            animatorSet.PlaySequentially(
                GetAnimatorForSeekBar(Model.Setting.Style.Transparency.Value, target),
                GetAnimatorForSeekBar(target, Model.Setting.Style.Transparency.Value));
            animatorSet.Start();
        }

        ObjectAnimator GetAnimatorForSeekBar(int from, int to)
        {
            // The animator sets the seek bar's Progress property, one second per leg, easing in
            // and out. Each change passes through ProgressChanged to ApplyTransparency.
            var animator = ObjectAnimator.OfInt(this.seekBar, "Progress", from, to);
            animator.SetInterpolator(new AccelerateDecelerateInterpolator());
            animator.SetDuration(1000);
            return animator;
        }

        public void OnAnimationUpdate(ValueAnimator animation)
        {
            // AnimatedValue is cast to int because the animators here are built with OfInt.
            ApplyTransparency((int)animation.AnimatedValue);
        }
    }
}
