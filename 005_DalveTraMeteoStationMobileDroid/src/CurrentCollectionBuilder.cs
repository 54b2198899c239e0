/*
 * Builds Android RemoteViews for the current-conditions home-screen widget and pushes them through
 * AppWidgetManager. Callers chain the fluent setters to record what should change, then call
 * Build, BuildAndUpdatePartial or BuildAndUpdateComplete. Build picks a layout from Template and,
 * for the collection layout, applies only the nullable settings that were given. This lets a
 * partial update touch just the paging, refresh or pager state. The complete update always rebinds
 * the collection adapter and the next, previous and refresh click intents before pushing views and
 * notifying the data change.
 */
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Localization.Text;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.Droid
{
    using Common = DalveTra.MeteoStation.Localization.Text.Common;

    /// <summary>
    /// Holds one pending widget update as settable state. Each setter returns this so calls can be
    /// chained before Build.
    /// </summary>
    class CurrentCollectionBuilder
    {
        #region Properties

        public int AppWidgetId { get; set; }
        public Android.OS.Bundle Options { get; private set; }
        /// <summary>
        /// Defaults to the collection layout, so Build produces the flipper unless another template
        /// is set.
        /// </summary>
        public TemplateType Template { get; private set; } = TemplateType.Collection;
        public bool IsConfirmedAccount { get; private set; }
        public bool InitializeCollection { get; private set; }
        /// <summary>
        /// The nullable members below mean "leave as is" when null: Build skips them, and a partial
        /// update then keeps what the widget already shows.
        /// </summary>
        public int? Direction { get; private set; }
        public int? Page { get; private set; }
        public int? PageCount { get; private set; }
        public int? RowCount { get; private set; }
        public bool IsOffline { get; private set; }
        public bool? IsRefreshing { get; private set; }

        #endregion

        #region Methods

        public CurrentCollectionBuilder SetOptions(Android.OS.Bundle options)
        {
            Options = options;

            return this;
        }

        public CurrentCollectionBuilder SetTemplate(TemplateType template)
        {
            Template = template;

            return this;
        }

        public CurrentCollectionBuilder SetConfirmedAccount(bool isConfirmedAccount)
        {
            IsConfirmedAccount = isConfirmedAccount;

            return this;
        }

        /// <summary>
        /// Binding the remote adapter is needed only when the collection is first attached or fully
        /// rebuilt, so it is opt-in. BuildAndUpdateComplete always sets it.
        /// </summary>
        public CurrentCollectionBuilder InitializeCollectionView(int appWidgetId)
        {
            AppWidgetId = appWidgetId;
            InitializeCollection = true;

            return this;
        }

        /// <summary>
        /// Only the sign matters: positive shows the next child, negative the previous one, and
        /// zero changes nothing.
        /// </summary>
        public CurrentCollectionBuilder MovePage(int direction)
        {
            Direction = direction;

            return this;
        }

        public CurrentCollectionBuilder SetOffline(bool isOffline)
        {
            IsOffline = isOffline;

            return this;
        }

        public CurrentCollectionBuilder SetPage(int page)
        {
            Page = page;

            return this;
        }

        public CurrentCollectionBuilder SetPager(int pageCount, int rowCount)
        {
            PageCount = pageCount;
            RowCount = rowCount;

            return this;
        }

        public CurrentCollectionBuilder SetRefreshing(bool isRefreshing)
        {
            IsRefreshing = isRefreshing;

            return this;
        }

        /// <summary>
        /// Uses Invisible rather than Gone so the hidden view keeps its space and the header does
        /// not shift when the refresh state toggles.
        /// </summary>
        static ViewStates GetRefreshVisibility(bool isRefreshing)
        {
            return isRefreshing
                ? ViewStates.Visible
                : ViewStates.Invisible;
        }

        /// <summary>
        /// Shows the pager or the bottom filler depending on page and row counts. Values are
        /// converted from dp to pixels for the current density. For example, at density 2 with
        /// itemCount 3 and rowCount 5, left is 102 px and rowHeight is 24 px × 3 = 72 px of bottom
        /// padding on the filler. With itemCount 1 or less, both pager views are hidden.
        /// </summary>
        static void SetupPagerView(Context context, RemoteViews views, int itemCount, int rowCount)
        {
            var left = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 51, context.Resources.DisplayMetrics);
            var rowHeight = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 12, context.Resources.DisplayMetrics);

            if (itemCount > 1)
            {
                if (rowCount > 0)
                {
                    // The padding grows with itemCount; rowCount only decides which branch runs.
                    rowHeight *= itemCount;
                    views.SetViewPadding(_Microsoft.Android.Resource.Designer.Resource.Id.appwidget_pager_filler, left, 0, 0, rowHeight);
                    views.SetViewVisibility(_Microsoft.Android.Resource.Designer.Resource.Id.appwidget_pager, ViewStates.Visible);
                    views.SetViewVisibility(_Microsoft.Android.Resource.Designer.Resource.Id.appwidget_pager_down_fill, ViewStates.Gone);
                }
                else
                {
                    views.SetViewVisibility(_Microsoft.Android.Resource.Designer.Resource.Id.appwidget_pager, ViewStates.Gone);
                    views.SetViewVisibility(_Microsoft.Android.Resource.Designer.Resource.Id.appwidget_pager_down_fill, ViewStates.Visible);
                }
            }
            else
            {
                views.SetViewVisibility(_Microsoft.Android.Resource.Designer.Resource.Id.appwidget_pager, ViewStates.Gone);
                views.SetViewVisibility(_Microsoft.Android.Resource.Designer.Resource.Id.appwidget_pager_down_fill, ViewStates.Gone);
            }
        }

        /// <summary>
        /// Keeps the two views mutually exclusive: the refresh button shows only while idle and the
        /// progress indicator only while refreshing.
        /// </summary>
        internal static void SetRefreshProgress(RemoteViews remoteViews, bool isRefreshing)
        {
            remoteViews.SetViewVisibility(_Microsoft.Android.Resource.Designer.Resource.Id.button_refresh, GetRefreshVisibility(!isRefreshing));
            remoteViews.SetViewVisibility(_Microsoft.Android.Resource.Designer.Resource.Id.widget_refresh_indicator, GetRefreshVisibility(isRefreshing));
        }

        internal static void SetupIntentNext(Context context, int appWidgetId, RemoteViews views)
        {
            // The widget id is used as the request code, so each widget gets its own
            // PendingIntent. With UpdateCurrent, rebuilding replaces the extras instead of keeping
            // stale ones.
            var intent = CurrentWidget.CreateIntent(context, appWidgetId, "biz.dalvetra.meteobot.next");
            const PendingIntentFlags flags = ImmutableIntentFlags;
            var pendingIntent = PendingIntent.GetBroadcast(context, appWidgetId, intent, flags);
            views.SetOnClickPendingIntent(_Microsoft.Android.Resource.Designer.Resource.Id.appwidget_pager_down, pendingIntent);
            // The down-fill view shares the next intent, so tapping it pages forward just like the
            // down arrow.
            views.SetOnClickPendingIntent(_Microsoft.Android.Resource.Designer.Resource.Id.appwidget_pager_down_fill, pendingIntent);

            // This has the same request code as next but a different action, so Android treats it
            // as a separate PendingIntent and does not overwrite next.
            var prevIntent = CurrentWidget.CreateIntent(context, appWidgetId, "biz.dalvetra.meteobot.prev");
            var prevPendingIntent = PendingIntent.GetBroadcast(context, appWidgetId, prevIntent, flags);
            views.SetOnClickPendingIntent(_Microsoft.Android.Resource.Designer.Resource.Id.appwidget_pager_up, prevPendingIntent);

        }

        internal static void SetupIntentRefresh(Context context, int appWidgetId, RemoteViews views)
        {
            var intent = CurrentWidget.CreateIntent(context, appWidgetId, "biz.dalvetra.meteobot.refresh");
            const PendingIntentFlags flags = ImmutableIntentFlags;
            var pendingIntent = PendingIntent.GetBroadcast(context, appWidgetId, intent, flags);
            views.SetOnClickPendingIntent(_Microsoft.Android.Resource.Designer.Resource.Id.button_refresh, pendingIntent);
        }

        internal static void SetupIntentCollection(Context context, int appWidgetId, RemoteViews views, int collectionViewId)
        {
            // The remote adapter intent targets CurrentService, which supplies the collection
            // items. The empty view is shown while the adapter has no rows.
            var intent = CurrentWidget.CreateIntent(context, typeof(CurrentService), appWidgetId);
            views.SetRemoteAdapter(collectionViewId, intent);
            views.SetEmptyView(collectionViewId, _Microsoft.Android.Resource.Designer.Resource.Id.widget_collection_empty);

            var templateIntent = CurrentWidget.CreateIntent(context, appWidgetId, null);
            // The template must be mutable because each item's fill-in intent is merged into it
            // when tapped. An immutable template would drop those extras.
            const PendingIntentFlags flags = MutableIntentFlags;
            var templatePendingIntent = PendingIntent.GetBroadcast(context, appWidgetId, templateIntent, flags);
            views.SetPendingIntentTemplate(collectionViewId, templatePendingIntent);
        }

        internal const PendingIntentFlags ImmutableIntentFlags = PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent;

        internal const PendingIntentFlags MutableIntentFlags = PendingIntentFlags.Mutable | PendingIntentFlags.UpdateCurrent;

        /// <summary>
        /// Parallel arrays indexed together: entry i of the layouts matches entry i of the view
        /// ids.
        /// </summary>
        static readonly int[] collectionLayoutIds = {
            _Microsoft.Android.Resource.Designer.Resource.Layout.flipper_07,
            _Microsoft.Android.Resource.Designer.Resource.Layout.flipper_08,
            _Microsoft.Android.Resource.Designer.Resource.Layout.flipper_09,
            _Microsoft.Android.Resource.Designer.Resource.Layout.flipper_10,
            _Microsoft.Android.Resource.Designer.Resource.Layout.flipper_11,
            _Microsoft.Android.Resource.Designer.Resource.Layout.flipper_12
        };

        static readonly int[] collectionViewIds = {
            _Microsoft.Android.Resource.Designer.Resource.Id.widget_collection_07,
            _Microsoft.Android.Resource.Designer.Resource.Id.widget_collection_08,
            _Microsoft.Android.Resource.Designer.Resource.Id.widget_collection_09,
            _Microsoft.Android.Resource.Designer.Resource.Id.widget_collection_10,
            _Microsoft.Android.Resource.Designer.Resource.Id.widget_collection_11,
            _Microsoft.Android.Resource.Designer.Resource.Id.widget_collection_12
        };

        /// <summary>
        /// Build always uses this index, so the first collection view id is the one bound and
        /// reported.
        /// </summary>
        const int defaultCollectionIndex = 0;

        /// <summary>
        /// Reads the size options AppWidgetManager reports in dp, pairing minimum width with
        /// maximum height. A missing key reads as 0.
        /// </summary>
        internal static Microsoft.Maui.Graphics.Size GetSize(Android.OS.Bundle options)
        {
            var width = (float)options.GetInt(AppWidgetManager.OptionAppwidgetMinWidth);
            var maxHeight = (float)options.GetInt(AppWidgetManager.OptionAppwidgetMaxHeight);

            return new Microsoft.Maui.Graphics.Size(width, maxHeight);
        }

        public RemoteViews Build(Context context)
        {
            // Convenience overload for callers that do not need the collection view id.
            return Build(context, out int _);
        }

        public RemoteViews Build(Context context, out int collectionViewId)
        {
            // This stays 0 unless the collection template is built, so callers see 0 for the
            // placeholder and empty layouts.
            collectionViewId = 0;

            // Logs the options before building so each update can be traced per widget.
            CurrentWidget.TraceOptions("Build", Options, AppWidgetId);

            int layoutResourceId;

            switch (Template)
            {
                case TemplateType.Placeholder:
                    // The placeholder layout gets no bindings, because the second switch has no
                    // case for it.
                    layoutResourceId = _Microsoft.Android.Resource.Designer.Resource.Layout.widget_current_layout_v4;
                    break;

                case TemplateType.Empty:
                    layoutResourceId = _Microsoft.Android.Resource.Designer.Resource.Layout.widget_current_empty;
                    break;

                default:
                    layoutResourceId = _Microsoft.Android.Resource.Designer.Resource.Layout.widget_current_flipper;
                    break;
            }

            var views = new RemoteViews(context.PackageName, layoutResourceId);

            switch (Template)
            {
                case TemplateType.Empty:
                    // An account that is not yet confirmed sees the welcome label and a register
                    // action. A confirmed one is prompted to pick a device and gets the configure
                    // action.
                    var message = IsConfirmedAccount
                        ? AppResources.WidgetDeviceSelectPrompt
                        : Common.WelcomeLabel;
                    views.SetTextViewText(_Microsoft.Android.Resource.Designer.Resource.Id.appwidget_message, message);
                    var action = IsConfirmedAccount
                        ? "biz.dalvetra.meteobot.configure"
                        : "biz.dalvetra.meteobot.register";
                    var intent = CurrentWidget.CreateIntent(context, AppWidgetId, action);
                    // This uses the mutable flags, unlike the next and refresh intents.
                    const PendingIntentFlags flags = MutableIntentFlags;
                    var pendingIntent = PendingIntent.GetBroadcast(context, AppWidgetId, intent, flags);
                    views.SetOnClickPendingIntent(_Microsoft.Android.Resource.Designer.Resource.Id.appwidget_message_container, pendingIntent);
                    break;

                case TemplateType.Collection:
                    collectionViewId = collectionViewIds[defaultCollectionIndex];

                    if (InitializeCollection)
                        SetupIntentCollection(context, AppWidgetId, views, collectionViewId);

                    // Paging by direction runs before SetDisplayedChild, so when both are set, the
                    // explicit page wins.
                    if (Direction != null)
                    {
                        if (Direction > 0)
                            views.ShowNext(collectionViewId);
                        else if (Direction < 0)
                            views.ShowPrevious(collectionViewId);
                    }

                    // Page is a zero-based child index inside the flipper.
                    if (Page != null)
                        views.SetDisplayedChild(collectionViewId, (int)Page);

                    if (IsRefreshing != null)
                        SetRefreshProgress(views, (bool)IsRefreshing);

                    // The pager is laid out only when both counts were supplied through SetPager.
                    if (PageCount != null && RowCount != null)
                        SetupPagerView(context, views, (int)PageCount, (int)RowCount);

                    break;
            }
            return views;
        }

        /// <summary>
        /// Only Empty and Collection get view bindings in Build. Placeholder just inflates its
        /// layout.
        /// </summary>
        public enum TemplateType
        {
            Placeholder = -1,
            Empty = 0,
            Collection = 1
        }

        /// <summary>
        /// Reads the widget id from the intent and fetches that widget's current options.
        /// PartiallyUpdateAppWidget then merges only the recorded changes into the existing views.
        /// No click intents are rebound here, so the ones set by a complete update stay in effect.
        /// </summary>
        public void BuildAndUpdatePartial(Context context, Intent intent)
        {
            var appWidgetId = CurrentWidget.GetAppWidgetId(intent);
            var appWidgetManager = AppWidgetManager.GetInstance(context);
            var options = appWidgetManager.GetAppWidgetOptions(appWidgetId);
            SetOptions(options);

            var views = Build(context);
            appWidgetManager.PartiallyUpdateAppWidget(appWidgetId, views);
        }

        /// <summary>
        /// Used for a full redraw. It forces adapter binding, then adds next, previous and refresh
        /// click intents on top of whatever Build produced.
        /// </summary>
        public void BuildAndUpdateComplete(string caller, Context context, AppWidgetManager appWidgetManager, int appWidgetId, Android.OS.Bundle options)
        {
            SetOptions(options);
            InitializeCollectionView(appWidgetId);

            var views = Build(context, out int collectionViewId);

            SetupIntentNext(context, appWidgetId, views);
            SetupIntentRefresh(context, appWidgetId, views);

            // The views must be pushed before the data-changed notification, so the adapter
            // binding exists when the collection reloads. The collection view id is 0 when a
            // non-collection template was built.
            CurrentWidget.UpdateAppWidget(caller, appWidgetManager, appWidgetId, views);
            CurrentWidget.NotifyAppWidgetViewDataChanged(caller, IsOffline, appWidgetManager, appWidgetId, collectionViewId);
        }

        #endregion
    }
}
