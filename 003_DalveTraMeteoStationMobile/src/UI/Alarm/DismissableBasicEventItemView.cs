/*
 * Builds a one-row grid in code. A text label in a star column fills the left, and a right-aligned
 * value label sits in an auto column sized to its content. A tap recognizer covers the whole grid.
 * Each bindable property pushes its new value straight into the matching child through its change
 * callback, so values bound from a list template reach the labels and the tap without any binding
 * inside the view.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Alarm;

/// <summary>
/// An event row that can be dismissed: its text and value, and a tap that runs <see cref="Command"/>.
/// </summary>
public class DismissableBasicEventItemView : Grid
{
    /// <summary>
    /// The callback hands the command to the grid's tap recognizer, so a tap anywhere on the row,
    /// padding included, runs it. A null value leaves the row with no command.
    /// </summary>
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(Command), typeof(DismissableBasicEventItemView), null,
        propertyChanged: (b, o, n) => ((DismissableBasicEventItemView)b).tap.Command = (Command)n);
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(DismissableBasicEventItemView), null,
        propertyChanged: (b, o, n) => ((DismissableBasicEventItemView)b).text.Text = (string)n);
    public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(DismissableBasicEventItemView), null,
        propertyChanged: (b, o, n) => ((DismissableBasicEventItemView)b).value.Text = (string)n);

    public Command Command { get => (Command)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public string Value { get => (string)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

    /// <summary>
    /// These fields are created by their initializers before any bindable property can be set, so
    /// the change callbacks above always find the labels and the recognizer.
    /// </summary>
    readonly Label text = new Label { VerticalTextAlignment = TextAlignment.Center };
    readonly Label value = new Label { VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.End };
    readonly TapGestureRecognizer tap = new TapGestureRecognizer();

    public DismissableBasicEventItemView()
    {
        Padding = new Thickness(20, 8);
        ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
        this.Add(text, 0, 0);
        this.Add(value, 1, 0);
        GestureRecognizers.Add(tap);
    }
}
