/*
 * Any change of Label, Value or Placeholder reruns Update, which rewrites both labels from the
 * current properties. The title colour is read once from the application resources when the cell
 * is built; if that resource is missing or is not a Color, the label keeps its default colour.
 */
namespace DalveTra.MeteoStation.Mobile;

/// <summary>
/// A review row: a label over its value, or over the placeholder while the value is blank.
/// </summary>
public class ReViewCell : ViewCell
{
    public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(ReViewCell), null,
        propertyChanged: (b, o, n) => ((ReViewCell)b).Update());
    public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(ReViewCell), null,
        propertyChanged: (b, o, n) => ((ReViewCell)b).Update());
    public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(ReViewCell), null,
        propertyChanged: (b, o, n) => ((ReViewCell)b).Update());

    public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
    public string Value { get => (string)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }

    readonly Label label = new Label();
    readonly Label value = new Label();

    public ReViewCell()
    {
        if (Application.Current?.Resources.TryGetValue("colorReviewTitle", out var titleColor) == true && titleColor is Color color)
        {
            label.TextColor = color;
        }
        View = new VerticalStackLayout { Padding = new Thickness(20, 8), Children = { label, value } };
    }

    void Update()
    {
        label.Text = Label;
        // Whitespace-only counts as blank, so a Value of " " shows the Placeholder instead.
        var blank = string.IsNullOrWhiteSpace(Value);
        value.Text = blank ? Placeholder : Value;
        if (blank && Application.Current?.Resources.TryGetValue("colorReviewPlaceholder", out var placeholderColor) == true && placeholderColor is Color color)
        {
            value.TextColor = color;
        }
        else
        {
            // Clearing the colour undoes a placeholder colour set by an earlier blank state, so a
            // real value shows in the label's default colour.
            value.ClearValue(Microsoft.Maui.Controls.Label.TextColorProperty);
        }
    }
}
