namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// Holds a <see cref="TabBar"/>; placed in a ScrollView it lets the bar scroll.
/// </summary>
public class TabBarHolder : ContentView
{
    /// <summary>
    /// A holder for <paramref name="bar"/>: inside a horizontal ScrollView when the bar may not fit
    /// (<paramref name="isScrollable"/>), so it scrolls; the bar takes the binding context of
    /// <paramref name="owner"/>.
    /// </summary>
    public static View CreateContainer(TabBar bar, bool isScrollable, BindableObject owner)
    {
        var holder = new TabBarHolder { Content = bar };
        if (owner != null)
        {
            holder.SetBinding(BindingContextProperty, new Binding(nameof(BindingContext), source: owner));
        }
        if (!isScrollable)
        {
            return holder;
        }
        return new ScrollView
        {
            Orientation = ScrollOrientation.Horizontal,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
            Content = holder,
        };
    }
}
