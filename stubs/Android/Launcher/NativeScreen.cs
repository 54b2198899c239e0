// Stand-in for the phone's screen and touch on Android's own views: an activity that shows Android views (not a MAUI window), and the home screen's widgets, print their texts, buttons, lists and inputs; taps, typing and back reach them as a touch screen would.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.ViewPager.Widget;
using AView = Android.Views.View;
using AButton = Android.Widget.Button;
using ASearchView = AndroidX.AppCompat.Widget.SearchView;

namespace Android.Launcher
{
    sealed partial class Screen
    {
        /// <summary>False while a widget prints: its background pieces stay out, its icons show beside their texts.</summary>
        bool showImages = true;

        /// <summary>The activity in front when it shows Android views rather than a MAUI window.</summary>
        static Activity NativeActivity()
        {
            var activity = ActivityHost.Current;
            return activity == null || activity is Microsoft.Maui.MauiAppCompatActivity ? null : activity;
        }

        void PrintActivity(Activity activity)
        {
            var label = activity.GetType().GetCustomAttribute<ActivityAttribute>()?.Label;
            text.AppendLine($"==== {activity.GetType().Name}{(label != null ? ": " + label : "")}  (back)");
            var content = activity.FindViewById(Android.Resource.Id.Content);
            if (content == null)
                Line(1, "(no content)");
            else
                WalkNative(content, 1);
        }

        static string IdName(AView view) => ResourceIdentifiers.NameOf(view.Id) ?? view.GetType().Name;

        static string ImageName(ImageView image)
        {
            if (image.ImageResource == 0)
                return null;
            var name = ResourceIdentifiers.NameOf(image.ImageResource) ?? "image";
            return image.Drawable is AnimationDrawable animation && animation.IsRunning ? name + ", animated" : name;
        }

        static bool Plain(AView view) =>
            view is ImageView image && !image.HasOnClickListeners && !(image is ImageButton)
            || view is TextView t && !(t is AButton) && !(t is EditText) && !t.HasOnClickListeners;

        /// <summary>A group of plain texts and images only (a sensor, a forecast row) shows as one line.</summary>
        static string LineOf(ViewGroup group)
        {
            var children = group.Children.Where(c => c.Visibility == ViewStates.Visible).ToList();
            if (children.Count < 2 || !children.All(Plain) || group.HasOnClickListeners)
                return null;
            var parts = children.Select(c => c is TextView t ? Clean(t.Text) : ImageName((ImageView)c) is string n ? $"({n})" : null)
                .Where(x => !string.IsNullOrEmpty(x)).ToList();
            return parts.Count == 0 ? null : string.Join(" ", parts);
        }

        /// <summary>Visible views, depth first, as a touch screen shows them.</summary>
        void WalkNative(AView view, int depth)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return;
            switch (view)
            {
                case ViewPager pager:
                    // only the page on screen
                    foreach (var page in pager.Children.Where(c => pager.Adapter?.IsViewFromObject(c, pager.CurrentPage) == true))
                        WalkNative(page, depth);
                    return;
                case ViewFlipper flipper:
                    // one child at a time (a widget's rows: the page shown)
                    var pages = flipper.Children;
                    if (pages.Count > 1)
                        Line(depth, $"(page {flipper.DisplayedChild + 1} of {pages.Count})");
                    if (pages.Count > 0)
                        WalkNative(pages[Math.Clamp(flipper.DisplayedChild, 0, pages.Count - 1)], depth);
                    return;
                case AbsListView list:
                    WalkNativeList(list, depth);
                    return;
                case Spinner spinner:
                    var options = Enumerable.Range(0, spinner.Adapter?.Count ?? 0).Select(i => spinner.Adapter.GetItem(i)?.ToString() ?? "").ToList();
                    var selected = spinner.SelectedItemPosition >= 0 && spinner.SelectedItemPosition < options.Count ? options[spinner.SelectedItemPosition] : "";
                    Input(depth, IdName(spinner), $"picker {IdName(spinner)} = {selected}  ({string.Join(" | ", options)})", s =>
                    {
                        var index = Option(options, s);
                        if (index >= 0)
                            spinner.SetSelection(index);
                    });
                    return;
                case ASearchView search:
                    Input(depth, search.QueryHint ?? "search", $"search \"{search.QueryHint}\" = {search.Query}", s => search.SetQuery(s, false));
                    return;
                case SeekBar seekBar:
                    Input(depth, IdName(seekBar), $"slider {IdName(seekBar)} = {seekBar.Progress}  ({seekBar.Min}-{seekBar.Max})", s =>
                    {
                        if (int.TryParse(s, out var value))
                            seekBar.Progress = value;
                        else
                            Console.WriteLine($"(not a number: \"{s}\")");
                    });
                    return;
                case ProgressBar:
                    // Any other visible ProgressBar prints only as busy, with its progress left
                    // out, though Android draws a determinate bar with its progress.
                    Line(depth, "(busy...)");
                    return;
                case CompoundButton toggle:
                    Target($"switch {(toggle.Checked ? "on" : "off")}{(string.IsNullOrEmpty(toggle.Text) ? "" : " " + Clean(toggle.Text))}", () => toggle.PerformClick(), depth);
                    return;
                case EditText edit:
                    Input(depth, edit.Hint ?? IdName(edit), $"entry \"{edit.Hint}\" = {edit.Text}", s => edit.Text = s);
                    return;
                case AButton button:
                    Target($"{(string.IsNullOrEmpty(button.Text) ? $"({IdName(button)})" : Clean(button.Text))}{(button.Enabled ? "" : " (disabled)")}", () => button.PerformClick(), depth);
                    return;
            }

            if (view.HasOnClickListeners)
            {
                if (view is ViewGroup)
                    Block(depth, () => view.PerformClick(), d => WalkInside(view, d), IdName(view));
                else
                    Target(view is TextView tapText && !string.IsNullOrEmpty(tapText.Text) ? Clean(tapText.Text) : $"({IdName(view)})", () => view.PerformClick(), depth);
                return;
            }

            switch (view)
            {
                case TextView textView:
                    if (!string.IsNullOrWhiteSpace(textView.Text))
                        Line(depth, Clean(textView.Text));
                    return;
                case ImageView image:
                    if (showImages && ImageName(image) is string name)
                        Line(depth, $"({name})");
                    return;
                case ViewGroup group:
                    if (LineOf(group) is string line)
                        Line(depth, line);
                    else
                        WalkInside(group, depth);
                    return;
            }
        }

        void WalkInside(AView view, int depth)
        {
            if (view is ViewGroup group)
                foreach (var child in group.Children)
                    WalkNative(child, depth);
        }

        /// <summary>A list's rows, as its adapter makes them; a tap on a row is the list's item click.</summary>
        void WalkNativeList(AbsListView list, int depth)
        {
            var adapter = list.Adapter;
            for (int i = 0; i < (adapter?.Count ?? 0); i++)
            {
                var position = i;
                // Each row is made fresh from the adapter with no recycled view, so every row of
                // the list prints and can be tapped. Android's ListView, unlike this, only makes
                // views for the rows on screen and reuses them as it scrolls.
                var row = adapter.GetView(i, null, list);
                if (row == null || row.Visibility != ViewStates.Visible)
                    continue;
                var id = adapter.GetItemId(i);
                Row(depth, () => list.PerformItemClick(row, position, id), d => WalkNative(row, d));
            }
        }

        /// <summary>
        /// A tappable group (a widget's row or message): its number and first text come first, the
        /// rest of what it holds follows below it.
        /// </summary>
        void Block(int depth, Action tap, Action<int> walkInner, string name)
        {
            int at = targets.Count;
            targets.Add((null, tap));
            var inner = Printed(walkInner, depth + 1);
            var first = inner.FindIndex(x => !Interactive(x.TrimStart()) && !x.TrimStart().StartsWith("("));
            var label = first >= 0 ? inner[first].Trim() : $"({name})";
            if (first >= 0)
                inner.RemoveAt(first);
            targets[at] = (label, tap);
            Line(depth, $"[{at + 1}] {label}");
            foreach (var x in inner)
                text.AppendLine(x);
        }
    }
}
