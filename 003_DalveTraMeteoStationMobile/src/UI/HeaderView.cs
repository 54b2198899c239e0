/*
 * Shows a section header as one label. The Text and TextStyle bindable properties copy each new
 * value onto the label in their change callbacks, and the constructor first gives the label the
 * application's "headerLabel" style when such a resource exists.
 */
namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// A section header: one label with the header text and style.
/// </summary>
public class HeaderView : ContentView
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(HeaderView), null,
        propertyChanged: (b, o, n) => ((HeaderView)b).label.Text = (string)n);
    public static readonly BindableProperty TextStyleProperty = BindableProperty.Create(nameof(TextStyle), typeof(Style), typeof(HeaderView), null,
        propertyChanged: (b, o, n) => ((HeaderView)b).label.Style = (Style)n);

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public Style TextStyle { get => (Style)GetValue(TextStyleProperty); set => SetValue(TextStyleProperty, value); }

    readonly Label label = new Label();

    public HeaderView()
    {
        // A TextStyle set later overrides this default style, and setting TextStyle back to null
        // leaves the label with no style at all.
        if (Application.Current?.Resources.TryGetValue("headerLabel", out var style) == true && style is Style headerStyle)
        {
            label.Style = headerStyle;
        }
        Content = label;
    }
}
