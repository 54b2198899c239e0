/*
 * Lays out a three-column grid with a stretching title, a value entry and a unit, and mirrors each
 * bindable property onto its child control through change callbacks. Edits in the entry flow back
 * through Value, whose two-way binding pushes them into the ItemModel given as BindingContext.
 * ItemModel raises PropertyChanged for each property it exposes to the cell, so values changed in
 * code reach the cell the same way.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// A labelled measure input: title, an editable value and its unit in one row.
/// </summary>
public class MeasureCell : Grid
{
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(MeasureCell), null,
        propertyChanged: (b, o, n) => ((MeasureCell)b).title.Text = (string)n);
    public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(MeasureCell), null, BindingMode.TwoWay,
        propertyChanged: (b, o, n) => ((MeasureCell)b).value.Text = (string)n);
    public static readonly BindableProperty UnitProperty = BindableProperty.Create(nameof(Unit), typeof(string), typeof(MeasureCell), null,
        propertyChanged: (b, o, n) => ((MeasureCell)b).unit.Text = (string)n);
    public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(MeasureCell), false,
        propertyChanged: (b, o, n) => ((MeasureCell)b).value.IsReadOnly = (bool)n);

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public string Value { get => (string)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    public string Unit { get => (string)GetValue(UnitProperty); set => SetValue(UnitProperty, value); }
    public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }

    readonly Label title = new Label { VerticalTextAlignment = TextAlignment.Center };
    /// <summary>
    /// The numeric keyboard only shapes input; Value stays a string and the cell does not parse it.
    /// </summary>
    readonly TextEntry value = new TextEntry { Keyboard = Keyboard.Numeric, HorizontalTextAlignment = TextAlignment.End, WidthRequest = 100 };
    readonly Label unit = new Label { VerticalTextAlignment = TextAlignment.Center, WidthRequest = 40 };

    public MeasureCell()
    {
        ColumnSpacing = 8;
        // The star column lets the title take whatever width remains after the auto columns, which
        // size to the entry's 100 and the unit's 40 requested widths.
        ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
        ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
        this.Add(title, 0, 0);
        this.Add(value, 1, 0);
        this.Add(unit, 2, 0);
        // The round trip ends after one pass: Value's callback sets the entry to the text it
        // already holds, which changes nothing and raises no further TextChanged.
        value.TextChanged += (s, e) => Value = e.NewTextValue;

        // Without explicit bindings the cell shows the ItemModel it is given as BindingContext.
        this.SetBinding(TitleProperty, nameof(ItemModel<object>.Title));
        // Typed text reaches ItemModel.Value through this binding, and the PropertyChanged it then
        // raises carries the same text back, so nothing changes further.
        this.SetBinding(ValueProperty, new Binding(nameof(ItemModel<object>.Value), BindingMode.TwoWay));
        this.SetBinding(UnitProperty, nameof(ItemModel<object>.Unit));
        this.SetBinding(IsReadOnlyProperty, nameof(ItemModel<object>.IsReadOnly));
    }

    /// <summary>
    /// One measure row: what it stands for (<see cref="Key"/>), its title, value and unit.
    /// </summary>
    public class ItemModel<TKey> : INotifyPropertyChanged
    {
        string title;
        string value;
        string unit;
        bool isReadOnly;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Key raises no PropertyChanged, and the cell binds nothing to it.
        /// </summary>
        public TKey Key { get; set; }
        public string Title { get => title; set { title = value; OnPropertyChanged(); } }
        public string Value { get => value; set { this.value = value; OnPropertyChanged(); } }
        public string Unit { get => unit; set { unit = value; OnPropertyChanged(); } }
        public bool IsReadOnly { get => isReadOnly; set { isReadOnly = value; OnPropertyChanged(); } }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, which is the path the cell's
        /// bindings listen for.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
