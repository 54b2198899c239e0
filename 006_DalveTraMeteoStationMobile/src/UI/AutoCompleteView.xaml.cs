/*
 * Turns typed text into autocomplete suggestions inside a Grid. Typing is debounced, the text is
 * sent to an IAutoCompleteSource, and the results appear in a list sized to fit them, or a
 * no-result label that hides itself after a delay. The constructor binds the entry to this view's
 * Text, style and read-only properties. Choosing a list item writes its text back into the entry,
 * collapses the view to its first row and raises ItemSelected. lastQueryTimestamp is shared by
 * overlapping handler runs so that only the newest one updates the UI.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoCompleteView : Grid
    {
        public static BindableProperty TextEntryStyleProperty =
            BindableProperty.Create(
                nameof(TextEntryStyle),
                typeof(Style),
                typeof(AutoCompleteView),
                default(Style),
                BindingMode.OneWay
            );

        public Style TextEntryStyle
        {
            get => (Style)GetValue(TextEntryStyleProperty);
            set => SetValue(TextEntryStyleProperty, value);
        }

        private IAutoCompleteSource source;

        public IAutoCompleteSource AutoCompleteSource
        {
            get => source;
            set => source = value;
        }

        public IDataObject SelectedAutoCompleteItem => list.SelectedItem as IDataObject;

        public string SelectedAutoCompleteItemText => SelectedAutoCompleteItem?.Text;

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public static BindableProperty TextProperty =
            BindableProperty.Create(
                nameof(Text),
                typeof(string),
                typeof(AutoCompleteView),
                string.Empty,
                BindingMode.OneWay);

        public string Placeholder
        {
            get => txtQuery.Placeholder;
            set => txtQuery.Placeholder = value;
        }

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

        /// <summary>
        /// Stamp of the latest text change, which decides whether a pending run may still update
        /// the UI; both delays below are in milliseconds.
        /// </summary>
        private DateTime lastQueryTimestamp;
        private int queryDelay = 500;
        private int noResultHintDelay = 5000;

        public AutoCompleteView()
        {
            InitializeComponent();
            // The bindings below resolve against this view's own properties, not any inherited
            // binding context.
            txtQuery.BindingContext = this;
            txtQuery.SetBinding(StyleProperty, nameof(TextEntryStyle));
            // TwoWay, so typed text flows back into Text and setting Text updates the entry.
            txtQuery.SetBinding(Entry.TextProperty, nameof(Text), BindingMode.TwoWay);
            txtQuery.SetBinding(InputView.IsReadOnlyProperty, nameof(IsReadOnly));
        }

        private async void txtQuery_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!IsEnabled || IsReadOnly)
                return;

            if (source == null)
                return;
            if (e.OldTextValue == e.NewTextValue)
                return;
            // Skips text equal to the selected item, since list_ItemSelected writes that text into
            // the entry and would otherwise start a new query.
            if (e.NewTextValue == SelectedAutoCompleteItemText)
                return;

            // Debounce: each change stamps the shared field, and after queryDelay only the run
            // whose stamp is still the latest goes on. For keys at 0 and 200 ms, the first run
            // wakes at 500 ms, sees a newer stamp and returns, and the second queries at 700 ms.
            var thisQueryTimestamp = DateTime.Now;
            lastQueryTimestamp = thisQueryTimestamp;
            await Task.Delay(queryDelay);

            if (thisQueryTimestamp != lastQueryTimestamp)
                return;

            indicator.IsRunning = true;

            var results = (await source.Query(e.NewTextValue)).ToArray();


            // Checked again after the awaited query so that an older, slower result cannot
            // overwrite a newer one.
            if (thisQueryTimestamp != lastQueryTimestamp)
                return;

            lblDefault.IsVisible = results.Length == 0;

            if (results.Length > 0)
            {
                // One RowHeight per result plus one unit per result, so a RowHeight of 40 with 3
                // results gives 123. The view's height then adds the first row's fixed height.
                list.HeightRequest = (list.RowHeight * results.Length) + results.Length;
                HeightRequest = RowDefinitions[0].Height.Value + list.HeightRequest;
            }
            else
                HeightRequest = RowDefinitions[0].Height.Value + lblDefault.HeightRequest;

            list.IsVisible = results.Length > 0;
            list.ItemsSource = results;

            indicator.IsRunning = false;


            if (lblDefault.IsVisible)
            {
                await ETask.Run(() =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Task.Delay(noResultHintDelay);

                        // After noResultHintDelay, the hint is hidden and the view collapsed only
                        // if the list's current ItemsSource is still empty, so a newer query that
                        // found results is left alone.
                        if (!list.ItemsSource.GetEnumerator().MoveNext())
                        {
                            lblDefault.IsVisible = false;
                            HeightRequest = RowDefinitions[0].Height.Value;
                        }
                    });
                });
            }
        }

        private void list_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Shrinks the view back to the entry row once an item is chosen.
            HeightRequest = RowDefinitions[0].Height.Value;
            txtQuery.Text = SelectedAutoCompleteItemText;
            list.IsVisible = false;
            ItemSelected?.Invoke(this, e);
        }
    }
}
