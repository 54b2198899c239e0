/*
 * Extends the Picker so that a bound value, not only an item, can drive and follow the selection.
 * When the picker's index changes, the value of the chosen item is written to SelectedValue and
 * SelectedItemChanged is raised. When SelectedValue is set, or the items arrive after it, the
 * index of the matching item is selected. Each direction writes only when the value or index
 * actually differs, which stops the two from feeding each other in a loop.
 */
using DalveTra.MeteoStation.Mobile.Models;

namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// A picker of <see cref="DropDownListItem"/>s (or other items, shown by their text); the value of the
/// chosen option is also kept in <see cref="SelectedValue"/>.
/// </summary>
public class DropDownList : Picker
{
    public static readonly BindableProperty SelectedValueProperty = BindableProperty.Create(nameof(SelectedValue), typeof(object), typeof(DropDownList), null, BindingMode.TwoWay,
        propertyChanged: (b, o, n) => ((DropDownList)b).SelectByValue(n));

    public object SelectedValue { get => GetValue(SelectedValueProperty); set => SetValue(SelectedValueProperty, value); }

    public static readonly BindableProperty ItemColorProperty = BindableProperty.Create(nameof(ItemColor), typeof(Color), typeof(DropDownList), null);
    public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(DropDownList), null);
    public static readonly BindableProperty BorderRadiusProperty = BindableProperty.Create(nameof(BorderRadius), typeof(double), typeof(DropDownList), 0d);
    public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(DropDownList), 0d);

    /// <summary>
    /// The background of the options list (drawn by the platform handler, as the border).
    /// </summary>
    public Color ItemColor { get => (Color)GetValue(ItemColorProperty); set => SetValue(ItemColorProperty, value); }
    public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
    public double BorderRadius { get => (double)GetValue(BorderRadiusProperty); set => SetValue(BorderRadiusProperty, value); }
    public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }

    /// <summary>
    /// Hides the base SelectedItem: the getter returns null when the chosen item is not a
    /// DropDownListItem, although base.SelectedItem still holds that item.
    /// </summary>
    public new DropDownListItem SelectedItem
    {
        get => base.SelectedItem as DropDownListItem;
        set => base.SelectedItem = value;
    }

    public event EventHandler<SelectedItemChangedEventArgs> SelectedItemChanged;

    public DropDownList()
    {
        SelectedIndexChanged += DropDownList_SelectedIndexChanged;
    }

    /// <summary>
    /// A DropDownListItem stands for its Value string; any other item stands for itself, so a plain
    /// list of strings or numbers also works.
    /// </summary>
    static object ValueOf(object item) => item is DropDownListItem listItem ? listItem.Value : item;

    void DropDownList_SelectedIndexChanged(object sender, EventArgs e)
    {
        var item = base.SelectedItem;
        if (!Equals(ValueOf(item), SelectedValue))
        {
            SelectedValue = ValueOf(item);
        }
        SelectedItemChanged?.Invoke(this, new SelectedItemChangedEventArgs(item, SelectedIndex));
    }

    void SelectByValue(object value)
    {
        if (ItemsSource == null)
        {
            return;
        }
        int index = 0;
        foreach (var item in ItemsSource)
        {
            // Matching by string form lets a value of another type find its item. For example, an
            // int 3 matches an item whose Value is "3", because both convert to "3". A null value
            // converts to an empty string, so it matches an item whose value is null or empty. The
            // first match wins, and with no match the selection is left unchanged.
            if (Equals(ValueOf(item), value) || Equals(Convert.ToString(ValueOf(item)), Convert.ToString(value)))
            {
                if (SelectedIndex != index)
                {
                    SelectedIndex = index;
                }
                return;
            }
            index++;
        }
    }

    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        // Items may come after the value (both are bound): select the value once they are there.
        if (propertyName == ItemsSourceProperty.PropertyName && SelectedValue != null)
        {
            SelectByValue(SelectedValue);
        }
    }
}
