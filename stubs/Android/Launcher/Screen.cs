// Stand-in for the phone's screen and touch: prints the shown MAUI page and takes typed lines as taps, typing and back.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;

namespace Android.Launcher
{
    /// <summary>
    /// Commands: a button's, list item's or tappable text's words (or its [number]) taps it;
    /// "type &lt;placeholder or number&gt; = text" types into an entry (or picks in a picker);
    /// "back"; "menu" opens/closes a flyout; "show" prints again; "quit". The phone's own screens
    /// (home screen, notifications, the app's native activities) are in HomeScreen.cs and NativeScreen.cs.
    /// </summary>
    sealed partial class Screen
    {
        static readonly TimeSpan Settle = TimeSpan.FromMilliseconds(400);
        static readonly TimeSpan MaxWait = TimeSpan.FromSeconds(10);
        /// <summary>How long a line naming something not (yet) on screen waits for it to appear.</summary>
        static readonly TimeSpan Patience = TimeSpan.FromSeconds(5);

        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        readonly List<(string Text, Action Tap)> targets = new List<(string, Action)>();
        readonly List<(string Name, Action<string> Type)> inputs = new List<(string, Action<string>)>();
        readonly Dictionary<object, View> itemViews = new Dictionary<object, View>();
        readonly StringBuilder text = new StringBuilder();
        readonly List<Dialog> dialogs = new List<Dialog>();
        string shown;
        Page navigatedTo;
        bool answered;
        bool lastTry;
        bool notFound;

        /// <summary>An alert, action sheet or prompt on top of the page.</summary>
        sealed class Dialog
        {
            public string Title;
            public string Message;
            public readonly List<(string Text, Action Choose)> Buttons = new List<(string, Action)>();
            public PromptArguments Prompt;
            public string Value;
            public Action Cancel;
        }

        public Screen()
        {
            // Alerts, action sheets and prompts become dialogs printed as text over the page
            // rather than Android dialogs. Each returned task stays pending until one of the
            // printed buttons is chosen or back cancels the dialog.
            PlatformStandIns.ShowAlert = (page, args) =>
            {
                var result = new TaskCompletionSource<bool>();
                var dialog = new Dialog { Title = args.Title, Message = args.Message, Cancel = () => result.TrySetResult(false) };
                if (args.Accept != null)
                    dialog.Buttons.Add((args.Accept, () => result.TrySetResult(true)));
                if (args.Cancel != null)
                    dialog.Buttons.Add((args.Cancel, () => result.TrySetResult(false)));
                Show(dialog);
                return result.Task;
            };
            PlatformStandIns.ShowActionSheet = (page, args) =>
            {
                var result = new TaskCompletionSource<string>();
                var dialog = new Dialog { Title = args.Title, Cancel = () => result.TrySetResult(args.Cancel) };
                if (args.Destruction != null)
                    dialog.Buttons.Add((args.Destruction, () => result.TrySetResult(args.Destruction)));
                foreach (var button in args.Buttons ?? Enumerable.Empty<string>())
                    dialog.Buttons.Add((button, () => result.TrySetResult(button)));
                if (args.Cancel != null)
                    dialog.Buttons.Add((args.Cancel, () => result.TrySetResult(args.Cancel)));
                Show(dialog);
                return result.Task;
            };
            PlatformStandIns.ShowPrompt = (page, args) =>
            {
                var result = new TaskCompletionSource<string>();
                var dialog = new Dialog { Title = args.Title, Message = args.Message, Prompt = args, Value = args.InitialValue, Cancel = () => result.TrySetResult(null) };
                dialog.Buttons.Add((args.Accept, () => result.TrySetResult(dialog.Value)));
                dialog.Buttons.Add((args.Cancel, () => result.TrySetResult(null)));
                Show(dialog);
                return result.Task;
            };
            StartPhone();
        }

        void Show(Dialog dialog) => UiLoop.Post(() => dialogs.Add(dialog));

        void Close(Dialog dialog, Action then)
        {
            dialogs.Remove(dialog);
            then();
        }

        public int Run()
        {
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Add(line);
                    UiLoop.Wake();
                }
                lines.CompleteAdding();
                UiLoop.Wake();
            }) { IsBackground = true };
            reader.Start();

            var lastWork = DateTime.UtcNow;
            var lastInput = DateTime.UtcNow;
            string pending = null;
            var pendingSince = DateTime.UtcNow;
            while (true)
            {
                if (UiLoop.RunPending())
                    lastWork = DateTime.UtcNow;

                var now = DateTime.UtcNow;
                if (now - lastWork < Settle && now - lastInput < MaxWait)
                {
                    UiLoop.WaitForWork(Settle);
                    continue;
                }

                // Settled: show the page when it changed, then take the next line.
                Print(answered);
                answered = false;
                if (UiLoop.RunPending())
                {
                    lastWork = DateTime.UtcNow;
                    continue;
                }
                if (pending == null && lines.TryTake(out var line))
                {
                    pending = line;
                    pendingSince = now;
                }
                if (pending != null)
                {
                    // A line naming what is not on screen yet waits for it (the app may still be
                    // loading), then says so.
                    lastTry = now - pendingSince > Patience;
                    notFound = false;
                    if (!Handle(pending.Trim()))
                        return 0;
                    if (notFound && !lastTry)
                    {
                        UiLoop.WaitForWork(Settle);
                        continue;
                    }
                    pending = null;
                    lastInput = lastWork = DateTime.UtcNow;
                    answered = true;
                    continue;
                }
                if (lines.IsCompleted)
                    return 0;
                UiLoop.WaitForWork(Settle);
            }
        }

        bool Handle(string line)
        {
            try
            {
                return HandleCore(line);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("!! " + (e is TargetInvocationException t ? t.InnerException : e));
                return true;
            }
        }

        bool HandleCore(string line)
        {
            if (line.Length == 0)
                return true;
            if (HandlePhone(line))
                return true;
            switch (line.ToLowerInvariant())
            {
                case "quit":
                case "exit":
                    return false;
                case "show":
                    return true;
                case "back":
                    Back();
                    return true;
                case "menu":
                    if (FindFlyout(CurrentRoot()) is FlyoutPage flyout)
                        flyout.IsPresented = !flyout.IsPresented;
                    else
                        Console.WriteLine("(no menu here)");
                    return true;
            }

            if (HandleMap(line))
                return true;

            if (line.StartsWith("type ", StringComparison.OrdinalIgnoreCase) && line.Contains('='))
            {
                int eq = line.IndexOf('=');
                var name = line.Substring(5, eq - 5).Trim();
                var value = line.Substring(eq + 1).TrimStart();
                var input = Find(inputs.Select(i => (i.Name, i.Type)).ToList(), name);
                input?.Invoke(value);
                return true;
            }

            var tap = Find(targets, line.StartsWith("tap ", StringComparison.OrdinalIgnoreCase) ? line.Substring(4).Trim() : line);
            tap?.Invoke();
            return true;
        }

        /// <summary>By number, then the whole text, then a part of it (case ignored).</summary>
        T Find<T>(List<(string Text, T Value)> list, string key) where T : class
        {
            key = key.Trim().Trim('[', ']');
            if (int.TryParse(key, out int n))
            {
                if (n >= 1 && n <= list.Count)
                    return list[n - 1].Value;
                return NotFound<T>($"(no number {n} here)");
            }
            var exact = list.Where(x => string.Equals(x.Text.Trim(), key, StringComparison.OrdinalIgnoreCase)).ToList();
            if (exact.Count >= 1)
                return exact[0].Value;
            var part = list.Where(x => x.Text.Contains(key, StringComparison.OrdinalIgnoreCase)).ToList();
            if (part.Count == 1)
                return part[0].Value;
            if (part.Count == 0)
                return NotFound<T>($"(nothing called \"{key}\" here)");
            Console.WriteLine($"(\"{key}\" is ambiguous: {string.Join(", ", part.Select(p => p.Text))})");
            return null;
        }

        T NotFound<T>(string message) where T : class
        {
            notFound = true;
            if (lastTry)
                Console.WriteLine(message);
            return null;
        }

        static Window CurrentWindow() => Microsoft.Maui.Controls.Application.Current?.Windows.FirstOrDefault();

        static Page CurrentRoot()
        {
            var window = CurrentWindow();
            if (window == null)
                return null;
            var modals = window.Navigation.ModalStack;
            return modals.Count > 0 ? modals[modals.Count - 1] : window.Page;
        }

        static FlyoutPage FindFlyout(Page page) => page switch
        {
            FlyoutPage f => f,
            NavigationPage n => FindFlyout(n.CurrentPage),
            _ => null,
        };

        static NavigationPage InnerNavigation(Page page) => page switch
        {
            FlyoutPage f => InnerNavigation(f.Detail),
            NavigationPage n => InnerNavigation(n.CurrentPage) ?? n,
            TabbedPage t => InnerNavigation(t.CurrentPage),
            _ => null,
        };

        /// <summary>The page on screen: through navigation, flyout and tabs.</summary>
        static Page Shown(Page page) => page switch
        {
            FlyoutPage f => f.IsPresented ? Shown(f.Flyout) : Shown(f.Detail),
            NavigationPage n => n.CurrentPage == null ? n : Shown(n.CurrentPage),
            TabbedPage t => t.CurrentPage == null ? t : Shown(t.CurrentPage),
            Shell s => s.CurrentPage ?? s,
            _ => page,
        };

        void Back()
        {
            if (dialogs.Count > 0)
            {
                var dialog = dialogs[dialogs.Count - 1];
                Close(dialog, dialog.Cancel);
                return;
            }
            var root = CurrentRoot();
            if (root == null)
                return;
            if (FindFlyout(root) is FlyoutPage flyout && flyout.IsPresented)
            {
                flyout.IsPresented = false;
                return;
            }
            var window = CurrentWindow();
            if (window.Navigation.ModalStack.Count > 0)
            {
                if (!root.SendBackButtonPressed())
                    window.Navigation.PopModalAsync();
                return;
            }
            // At the root, when no page handles back, only a note prints and the app keeps
            // running, where Android would finish the activity.
            if (!root.SendBackButtonPressed())
                Console.WriteLine("(back: Android would close the app here)");
        }

        // ---- printing -------------------------------------------------------------------------

        void Print(bool always)
        {
            targets.Clear();
            inputs.Clear();
            text.Clear();

            // the home screen, the notifications or a native activity in front
            if (dialogs.Count == 0 && PrintPhone())
            {
                Output(always);
                return;
            }

            var root = CurrentRoot();
            var page = Shown(root);
            // A page on the screen is on the platform: what it left pending (alerts) runs now.
            if (page != null && !page.IsPlatformEnabled)
            {
                page.IsPlatformEnabled = true;
                UiLoop.RunPending();
            }
            // As Android's navigation handler does when a pushed or uncovered page is on screen.
            if (page != navigatedTo && page?.Parent is NavigationPage)
            {
                var args = Activator.CreateInstance(typeof(NavigatedToEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { navigatedTo, NavigationType.Push }, null);
                typeof(Page).GetMethod("SendNavigatedTo", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new[] { args });
                UiLoop.RunPending();
            }
            navigatedTo = page;
            ShowAndroidViews(page);
            if (dialogs.Count > 0)
            {
                var dialog = dialogs[dialogs.Count - 1];
                text.AppendLine($"==== dialog: {Clean(dialog.Title)}  (back: cancel)");
                if (!string.IsNullOrEmpty(dialog.Message))
                    Line(1, Clean(dialog.Message));
                // The typed text is kept as is. The prompt's MaxLength and Keyboard are not
                // applied here, unlike the phone's prompt field, which limits the length and picks
                // the keyboard.
                if (dialog.Prompt != null)
                    Input(1, dialog.Prompt.Placeholder ?? "", $"entry \"{dialog.Prompt.Placeholder}\" = {dialog.Value}", v => dialog.Value = v);
                foreach (var (label, choose) in dialog.Buttons)
                    Target(Clean(label), () => Close(dialog, choose));
            }
            else if (page == null)
            {
                text.AppendLine("(no window yet)");
            }
            else
            {
                var path = new List<string>();
                if (root is FlyoutPage || FindFlyout(root) != null)
                    path.Add("menu");
                if (InnerNavigation(root) is NavigationPage nav && nav.Navigation.NavigationStack.Count > 1)
                    path.Add("back");
                if (CurrentWindow().Navigation.ModalStack.Count > 0)
                    path.Add("modal, back");
                text.AppendLine($"==== {page.GetType().Name}: {Clean(page.Title)}{(path.Count > 0 ? "  (" + string.Join("; ", path) + ")" : "")}");
                // Tabs are listed only when the root is a TabbedPage or a NavigationPage showing
                // one. Tabs under a flyout's detail or in a Shell are not listed, though the phone
                // shows them.
                if (Shown(root) != root && Shown(root) is Page p && (root as TabbedPage ?? (root as NavigationPage)?.CurrentPage as TabbedPage) is TabbedPage tabs)
                {
                    foreach (var tab in tabs.Children)
                        Target($"tab {Clean(tab.Title)}{(tab == tabs.CurrentPage ? " *" : "")}", () => tabs.CurrentPage = tab);
                }
                foreach (var item in page.ToolbarItems)
                {
                    if (item.IsEnabled)
                        Target($"toolbar {Clean(item.Text)}", () => ((IMenuItemController)item).Activate());
                }
                Walk(page, 1);
            }

            Output(always);
        }

        void Output(bool always)
        {
            var now = text.ToString();
            if (always || now != shown)
            {
                shown = now;
                Console.Write(now);
                Console.WriteLine("> ");
            }
        }

        void Line(int depth, string s) => text.Append(' ', depth * 2).AppendLine(s);

        void Target(string label, Action tap, int depth = 1)
        {
            targets.Add((label, tap));
            Line(depth, $"[{targets.Count}] {label}");
        }

        void Input(int depth, string name, string shownValue, Action<string> type)
        {
            inputs.Add((name, type));
            Line(depth, $"<{inputs.Count}> {shownValue}");
        }

        /// <summary>A picker's option by its whole text, else a part of it (case ignored); -1, said, when there is none.</summary>
        static int Option(List<string> options, string s)
        {
            var index = options.FindIndex(o => string.Equals(o, s, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
                index = options.FindIndex(o => o.Contains(s, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
                Console.WriteLine($"(no option \"{s}\")");
            return index;
        }

        /// <summary>Visible elements, depth first.</summary>
        void Walk(Element element, int depth)
        {
            if (element is VisualElement ve && (!ve.IsVisible || ve.Opacity <= 0))
                return;
            if (WalkMap(element, depth))
                return;

            if (element is View view && element is not Button && element is not ImageButton)
            {
                var tapper = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tapper != null)
                {
                    Row(depth, () => Tap(tapper, view), d => WalkChildren(element, d), element is Label l ? LabelText(l) : element is InputView i ? Clean(string.IsNullOrEmpty(i.Text) ? i.Placeholder : i.Text) : null, "", view);
                    return;
                }
            }

            switch (element)
            {
                case Label label:
                    var t = LabelText(label);
                    if (t.Length > 0 && label.TextColor?.Alpha != 0 && !UnderButton(label))
                    {
                        Line(depth, t);
                    }
                    return;
                case Button button:
                    Target($"{ButtonText(button)}{(button.IsEnabled ? "" : " (disabled)")}", () => { if (button.IsEnabled) ((IButton)button).Clicked(); }, depth);
                    return;
                case ImageButton imageButton:
                    Target($"image button {imageButton.Source}", () => ((IButton)imageButton).Clicked(), depth);
                    return;
                case SearchBar searchBar:
                    Input(depth, searchBar.Placeholder ?? "search", $"search \"{searchBar.Placeholder}\" = {searchBar.Text}", s => { searchBar.Text = s; ((ISearchBar)searchBar).SearchButtonPressed(); });
                    return;
                case Entry entry:
                    // Typing sets Text directly, so the entry's MaxLength, IsReadOnly and
                    // IsEnabled are not applied here as they would be to keyboard input on the
                    // phone.
                    Input(depth, entry.Placeholder ?? "", $"entry \"{entry.Placeholder}\" = {(entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? "****" : entry.Text)}", s => entry.Text = s);
                    return;
                case Editor editor:
                    Input(depth, editor.Placeholder ?? "", $"editor \"{editor.Placeholder}\" = {editor.Text}", s => editor.Text = s);
                    return;
                case Picker picker:
                    var options = Enumerable.Range(0, picker.Items.Count).Select(i => picker.Items[i]).ToList();
                    Input(depth, picker.Title ?? "", $"picker \"{picker.Title}\" = {(picker.SelectedIndex >= 0 && picker.SelectedIndex < options.Count ? options[picker.SelectedIndex] : "")}  ({string.Join(" | ", options)})",
                        s =>
                        {
                            var index = Option(options, s);
                            if (index >= 0)
                                picker.SelectedIndex = index;
                        });
                    return;
                case DatePicker datePicker:
                    Input(depth, "date", $"date = {datePicker.Date:yyyy-MM-dd}", s => datePicker.Date = DateTime.Parse(s));
                    return;
                case TimePicker timePicker:
                    Input(depth, "time", $"time = {timePicker.Time}", s => timePicker.Time = TimeSpan.Parse(s));
                    return;
                case Switch toggle:
                    // Switches, checkboxes and radio buttons change when tapped even while
                    // disabled, unlike on the phone, where a disabled control ignores taps.
                    Target($"switch {(toggle.IsToggled ? "on" : "off")}", () => toggle.IsToggled = !toggle.IsToggled, depth);
                    return;
                case CheckBox check:
                    Target($"checkbox {(check.IsChecked ? "[x]" : "[ ]")}", () => check.IsChecked = !check.IsChecked, depth);
                    return;
                case RadioButton radio:
                    Target($"radio {(radio.IsChecked ? "(o)" : "( )")} {radio.Content}", () => radio.IsChecked = true, depth);
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                        Line(depth, "(busy...)");
                    return;
                case WebView web:
                    Line(depth, $"(web {(web.Source as UrlWebViewSource)?.Url})");
                    return;
                case ListView list:
                    WalkListView(list, depth);
                    return;
                case ItemsView items:
                    WalkItemsView(items, depth);
                    return;
                case TableView table:
                    foreach (var section in table.Root)
                    {
                        if (!string.IsNullOrEmpty(section.Title))
                            Line(depth, $"-- {Clean(section.Title)}");
                        foreach (var cell in section)
                            WalkCell(cell, depth, () => TapCell(cell));
                    }
                    return;
            }

            WalkChildren(element, depth);
        }

        void WalkChildren(Element element, int depth)
        {
            if (element is IVisualTreeElement tree)
            {
                foreach (var child in tree.GetVisualChildren().OfType<Element>())
                    Walk(child, depth);
            }
        }

        /// <summary>
        /// A tappable row: its number comes first, its plain texts make its label, and the buttons
        /// and entries inside it follow with their own numbers.
        /// </summary>
        void Row(int depth, Action tap, Action<int> walkInner, string label = null, string suffix = "", Element named = null)
        {
            int at = targets.Count;
            targets.Add((null, tap));
            var inner = Printed(walkInner, depth + 1).Select(x => x.Trim()).ToList();
            var texts = string.Join(" | ", inner.Where(x => !Interactive(x)));
            if (label?.Trim('*', ' ').Length == 0)
                label = texts.Length > 0 ? null : $"({Name(named)}){(label.Length > 0 ? " " + label : "")}";
            if (label == null && texts.Length == 0 && named != null)
                label = $"({Name(named)})";
            label ??= "- " + texts;
            targets[at] = (label, tap);
            Line(depth, $"[{at + 1}] {label}{suffix}");
            foreach (var x in inner.Where(Interactive))
                Line(depth + 1, x);
        }

        /// <summary>The lines that walk prints at the depth, kept out of the screen's text.</summary>
        List<string> Printed(Action<int> walk, int depth)
        {
            var saved = text.ToString();
            text.Clear();
            walk(depth);
            var lines = text.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).ToList();
            text.Clear().Append(saved);
            return lines;
        }

        /// <summary>A printed line that can be tapped or typed into.</summary>
        static bool Interactive(string line) => line.StartsWith("[") || line.StartsWith("<");

        /// <summary>A group's header: its plain texts after "--", its buttons and entries below.</summary>
        void GroupHeader(int depth, View header)
        {
            var inner = Printed(d => Walk(header, d), depth + 1).Select(x => x.Trim()).ToList();
            Line(depth, "-- " + string.Join(" | ", inner.Where(x => !Interactive(x))));
            foreach (var x in inner.Where(Interactive))
                Line(depth + 1, x);
        }

        void WalkListView(ListView list, int depth)
        {
            if (list.Header is View header) Walk(header, depth);
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (int g = 0; g < cells.Count; g++)
                {
                    var group = cells.GetGroup(g);
                    var groupIndex = g;
                    // the group's header template (its buttons can be tapped), else its name
                    if (list.GroupHeaderTemplate != null && group.HeaderContent is ViewCell groupHeader && groupHeader.View != null)
                        GroupHeader(depth, groupHeader.View);
                    else
                        Line(depth, $"-- {Clean(list.GroupDisplayBinding != null ? Convert.ToString(group.Name) : group.Name)}");
                    for (int i = 0; i < group.Count; i++)
                    {
                        var index = i;
                        var cell = group[i];
                        WalkCell(cell, depth, () => list.NotifyRowTapped(groupIndex, index, cell));
                    }
                }
            }
            else
            {
                for (int i = 0; i < cells.Count; i++)
                {
                    var index = i;
                    var cell = cells[i];
                    WalkCell(cell, depth, () => list.NotifyRowTapped(index, cell));
                }
            }
            if (list.Footer is View footer) Walk(footer, depth);
        }

        void WalkCell(Cell cell, int depth, Action tap)
        {
            if (!cell.IsEnabled)
                tap = () => { };
            switch (cell)
            {
                case TextCell textCell:
                    Target("- " + string.Join(" | ", new[] { textCell.Text, textCell.Detail }.Where(s => !string.IsNullOrEmpty(s)).Select(Clean)), tap, depth);
                    return;
                case SwitchCell switchCell:
                    // The switch flips even when the cell is disabled, unlike on the phone, where
                    // a disabled cell's switch ignores taps.
                    Target($"- {Clean(switchCell.Text)}: {(switchCell.On ? "on" : "off")}", () => switchCell.On = !switchCell.On, depth);
                    return;
                case EntryCell entryCell:
                    Input(depth, entryCell.Placeholder ?? entryCell.Label ?? "", $"{Clean(entryCell.Label)} \"{entryCell.Placeholder}\" = {entryCell.Text}", s => entryCell.Text = s);
                    return;
                case ViewCell viewCell when viewCell.View != null:
                    Row(depth, tap, d => Walk(viewCell.View, d));
                    return;
            }
        }

        void WalkItemsView(ItemsView items, int depth)
        {
            if (items is StructuredItemsView structured && structured.Header is View header) Walk(header, depth);
            if (items.ItemsSource == null)
                return;
            var selectable = items as SelectableItemsView;
            int count = 0;
            foreach (var item in items.ItemsSource)
            {
                count++;
                // A view is made for every item in the source, so all items print. Android's
                // CollectionView, by contrast, only realizes the items scrolled into view.
                View view = ItemView(items, item);
                Action tap;
                if (selectable != null && selectable.SelectionMode == SelectionMode.Single)
                    tap = () => selectable.SelectedItem = item;
                else if (selectable != null && selectable.SelectionMode == SelectionMode.Multiple)
                    tap = () => { if (!selectable.SelectedItems.Remove(item)) selectable.SelectedItems.Add(item); };
                else
                {
                    var tapper = view?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    tap = tapper != null ? () => Tap(tapper, view) : () => Console.WriteLine("(this item does nothing when tapped)");
                }

                if (view == null)
                {
                    Target("- " + Clean(Convert.ToString(item)), tap, depth);
                    continue;
                }
                var selected = selectable != null && (Equals(selectable.SelectedItem, item) || selectable.SelectedItems?.Contains(item) == true) ? " *" : "";
                if (view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                    Row(depth, tap, d => WalkChildren(view, d), null, selected);
                else
                    Row(depth, tap, d => Walk(view, d), null, selected);
            }
            // Only a string EmptyView prints here. An EmptyView that is a view or comes from
            // EmptyViewTemplate shows nothing, though the phone would show it.
            if (count == 0 && items.EmptyView is string empty)
                Line(depth, Clean(empty));
            if (items is StructuredItemsView structured2 && structured2.Footer is View footer) Walk(footer, depth);
        }

        /// <summary>An item's view from the items view's template, kept so later taps reach the same view.</summary>
        View ItemView(ItemsView items, object item)
        {
            if (item == null || items.ItemTemplate == null)
                return null;
            if (itemViews.TryGetValue(item, out var view) && view.Parent == items)
                return view;
            var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
            view = template?.CreateContent() as View;
            if (view == null)
                return null;
            view.BindingContext = item;
            view.Parent = items;
            itemViews[item] = view;
            return view;
        }

        static void Tap(TapGestureRecognizer tapper, View view)
        {
            typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(tapper, new object[] { view, null });
        }

        static void TapCell(Cell cell)
        {
            typeof(Cell).GetMethod("OnTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.Invoke(cell, null);
        }

        /// <summary>What an element without text is called: its x:Name, automation id, image or type.</summary>
        static string Name(Element element)
        {
            if (element == null)
                return "item";
            if (!string.IsNullOrEmpty(element.StyleId))
                return element.StyleId;
            if (!string.IsNullOrEmpty(element.AutomationId))
                return element.AutomationId;
            var image = element as Image ?? (element as IVisualTreeElement)?.GetVisualChildren().OfType<Image>().FirstOrDefault();
            if ((image?.Source as FileImageSource)?.File is string file)
                return "image " + file;
            return element.GetType().Name;
        }

        /// <summary>A label that a textless button lies over: the button shows its text.</summary>
        static bool UnderButton(Label label) =>
            (label.Parent as IVisualTreeElement)?.GetVisualChildren().OfType<Button>()
                .Any(b => b.IsVisible && string.IsNullOrEmpty(b.Text) && string.IsNullOrEmpty(b.StyleId) && b.ImageSource == null) == true;

        /// <summary>Its text; an icon-only button shows its name (x:Name) or image instead.</summary>
        static string ButtonText(Button button)
        {
            var t = Clean(button.Text);
            if (t.Trim('*', ' ').Length > 0)
                return t;
            // A button without text laid over a label (a tappable row) takes the label's text.
            var beside = (button.Parent as IVisualTreeElement)?.GetVisualChildren().OfType<Label>()
                .Where(l => l.IsVisible).Select(LabelText).Where(x => x.Trim('*', ' ').Length > 0).ToList();
            if (t.Length == 0 && string.IsNullOrEmpty(button.StyleId) && button.ImageSource == null && beside?.Count > 0)
                return string.Join(" | ", beside);
            var name = !string.IsNullOrEmpty(button.StyleId) ? button.StyleId
                : !string.IsNullOrEmpty(button.AutomationId) ? button.AutomationId
                : (button.ImageSource as FileImageSource)?.File ?? button.GetType().Name;
            return $"({name}){(t.Length > 0 ? " " + t : "")}";
        }

        static string LabelText(Label label)
        {
            if (label.FormattedText != null)
                return Clean(string.Concat(label.FormattedText.Spans.Select(s => s.Text)));
            return Clean(label.Text);
        }

        /// <summary>One line; icon-font glyphs (private use characters) show as "*".</summary>
        static string Clean(string s)
        {
            if (string.IsNullOrEmpty(s))
                return "";
            var sb = new StringBuilder(s.Length);
            foreach (var c in s)
                sb.Append(c >= '\uE000' && c <= '\uF8FF' ? '*' : c == '\n' || c == '\r' ? ' ' : c);
            return sb.ToString().Trim();
        }
    }
}
