/*
 * Wraps BindableLayout in a VerticalStackLayout so the items source and item template can be set
 * as ordinary bindable properties. Each property's change callback forwards the new value to the
 * matching BindableLayout attached property on this same layout.
 */
namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// A vertical stack that repeats <see cref="ItemTemplate"/> for each item of <see cref="ItemsSource"/>.
/// </summary>
public class StackLayoutRepeater : VerticalStackLayout
{
    /// <summary>
    /// The callback fires only when the value really changes, so assigning the same collection
    /// again does not forward it a second time.
    /// </summary>
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(System.Collections.IEnumerable), typeof(StackLayoutRepeater), null,
        propertyChanged: (b, o, n) => BindableLayout.SetItemsSource(b, (System.Collections.IEnumerable)n));
    public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(StackLayoutRepeater), null,
        propertyChanged: (b, o, n) => BindableLayout.SetItemTemplate(b, (DataTemplate)n));

    public System.Collections.IEnumerable ItemsSource { get => (System.Collections.IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
}
