/*
 * An autocomplete control that sends debounced queries to the assigned source as the user types.
 * The results fill a list, and the view's height is sized to that list; when nothing is found, a
 * no-result label shows instead and hides itself after a delay. A timestamp field, shared across
 * overlapping runs of the text handler, lets only the latest keystroke apply its results. Picking
 * a list item copies its text into the entry, collapses the list and raises ItemSelected. The
 * constructor binds the style, text and read-only properties onto the entry.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Extensions;
using System.Collections;

namespace DalveTra.MeteoStation.Mobile.UI;

public partial class AutoCompleteView
{
    private IAutoCompleteSource? source;
    /// <summary>
    /// Set at the start of each query; a handler run whose own timestamp no longer matches has been
    /// superseded and drops its work.
    /// </summary>
    private DateTime lastQueryTimestamp;

    public event EventHandler<ICollection>? ListUpdated;

    public event EventHandler<SelectedItemChangedEventArgs>? ItemSelected;

    public static BindableProperty TextEntryStyleProperty =
        BindableProperty.Create(
            nameof(TextEntryStyle),
            typeof(Style),
            typeof(AutoCompleteView));

    public Style? TextEntryStyle
    {
        get => (Style?)GetValue(TextEntryStyleProperty);
        set => SetValue(TextEntryStyleProperty, value);
    }

    public IAutoCompleteSource? AutoCompleteSource
    {
        get => source;
        set => source = value;
    }

    public IDataObject? SelectedAutoCompleteItem => list.SelectedItem as IDataObject;

    public string? SelectedAutoCompleteItemText => SelectedAutoCompleteItem?.Text;

    public string? Placeholder
    {
        get => txtQuery.Placeholder;
        set => txtQuery.Placeholder = value;
    }

    public static BindableProperty TextProperty =
        BindableProperty.Create(
            nameof(Text),
            typeof(string),
            typeof(AutoCompleteView),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay);

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public static BindableProperty IsReadOnlyProperty =
        BindableProperty.Create(
            nameof(IsReadOnly),
            typeof(bool),
            typeof(AutoCompleteView), 
            false,
            BindingMode.OneWay);

    public bool IsReadOnly
    {
        get => (bool)GetValue(IsReadOnlyProperty);
        set => SetValue(IsReadOnlyProperty, value);
    }

    private int queryDelay = 500;

    private int noResultHintDelay = 5000;

    public AutoCompleteView()
    {
        InitializeComponent();
        // The binding context is the view itself, so the bindings below read this control's
        // properties; Text is two-way, so typing updates Text and setting Text updates the entry.
        txtQuery.BindingContext = this;
        txtQuery.SetBinding(
            StyleProperty,
            new Binding(nameof(TextEntryStyle)));
        txtQuery.SetBinding(
            Entry.TextProperty,
            new Binding(nameof(Text), BindingMode.TwoWay));
        txtQuery.SetBinding(
            InputView.IsReadOnlyProperty,
            new Binding(nameof(IsReadOnly)));
    }

    private async void txtQuery_TextChanged(
        object? sender,
        TextChangedEventArgs e)
    {
        if (!IsEnabled || IsReadOnly)
        {
            return;
        }
        if (source == null)
        {
            return;
        }
        if (e.OldTextValue == e.NewTextValue)
        {
            return;
        }
        // Skips the query when the text has just become the selected item's text, as happens after
        // list_ItemSelected writes it, so choosing an item doesn't reopen the list.
        if (e.NewTextValue == SelectedAutoCompleteItemText)
        {
            return;
        }
        var thisQueryTimestamp = DateTime.Now;
        lastQueryTimestamp = thisQueryTimestamp;
        // makes sure any text the person temporarily writes won't trigger the query
        await Task.Delay(queryDelay);
        // For example, with keystrokes at 0 ms and 200 ms, the first run wakes at 500 ms, sees the
        // newer timestamp and returns; only the second run queries.
        if (thisQueryTimestamp != lastQueryTimestamp)
        {
            return;
        }
        indicator.IsRunning = true;
        Array results;
        try
        {
            results = (await source.Query(e.NewTextValue)).ToArray();
        }
        catch (Exception)
        {
            // Stops the spinner only when no newer query is running, since that query still needs
            // it.
            if (thisQueryTimestamp == lastQueryTimestamp)
            {
                indicator.IsRunning = false;
            }
            return;
        }
        // too late
        if (thisQueryTimestamp != lastQueryTimestamp)
        {
            return;
        }
        SetVisibility(lblDefault, results.Length == 0);
        if (results.Length > 0)
        {
            // Adds one unit per row on top of the row heights; for example, 3 results with
            // RowHeight 40 give 123.
            list.HeightRequest = list.RowHeight * results.Length + results.Length;
            HeightRequest = GetBaseHeight() + list.HeightRequest;
        }
        else
        {
            HeightRequest = GetBaseHeight() + lblDefault.HeightRequest;
        }
        SetVisibility(list, results.Length > 0);
        list.ItemsSource = results;
        indicator.IsRunning = false;
        ListUpdated?.Invoke(list, results);
        if (lblDefault.IsVisible)
        {
            await ETask.Run(() =>
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // After the hint delay, the label is hidden and the height reset, unless a
                    // later query has since put items in the list.
                    await Task.Delay(noResultHintDelay);
                    if (list.ItemsSource.GetEnumerator().MoveNext())
                    {
                        return;
                    }
                    SetVisibility(lblDefault, false);
                    HeightRequest = GetBaseHeight();
                });
            });
        }
    }

    private double GetBaseHeight()
    {
        // Rows 0 and 2 have fixed heights; the middle row holds the list or the label, whose
        // height callers add separately.
        return RowDefinitions[0].Height.Value + RowDefinitions[2].Height.Value;
    }

    private void list_ItemSelected(
        object sender, 
        SelectedItemChangedEventArgs e)
    {
        HeightRequest = GetBaseHeight();
        txtQuery.Text = SelectedAutoCompleteItemText;
        SetVisibility(list, false);
        ItemSelected?.Invoke(this, e);
    }

    private void SetVisibility(VisualElement element, bool isVisible)
    {
        element.IsVisible = isVisible;
        // boxGround shows and hides together with the no-result label.
        if (element == lblDefault)
        {
            boxGround.IsVisible = isVisible;
        }
    }
}
