/*
 * Builds a tappable tile from three stacked children of one grid: a background box, an overlay box
 * and an input-transparent column holding the name and the state line. Each bindable property's
 * change callback copies its new value straight into the matching child, so the children hold what
 * is displayed and the properties only feed them. Taps anywhere on the tile reach the grid's own
 * recognizer and come out as Click.
 */
namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// A large tile button of the remote control: its name over a state line, on a background of
/// <see cref="Color"/>; a pending request shows as an overlay of <see cref="SecondaryColor"/> whose
/// opacity (<see cref="PendingOpacity"/>) the caller animates.
/// </summary>
public class PushButton : Grid
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(PushButton), null,
        propertyChanged: (b, o, n) => ((PushButton)b).label.Text = (string)n);
    public static readonly BindableProperty SubTextProperty = BindableProperty.Create(nameof(SubText), typeof(string), typeof(PushButton), null,
        propertyChanged: (b, o, n) => ((PushButton)b).UpdateSubText());
    public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(PushButton), null,
        propertyChanged: (b, o, n) => ((PushButton)b).background.Color = (Color)n);
    public static readonly BindableProperty LabelColorProperty = BindableProperty.Create(nameof(LabelColor), typeof(Color), typeof(PushButton), Colors.White,
        propertyChanged: (b, o, n) => ((PushButton)b).UpdateLabelColor());
    public static readonly BindableProperty SecondaryColorProperty = BindableProperty.Create(nameof(SecondaryColor), typeof(Color), typeof(PushButton), null,
        propertyChanged: (b, o, n) => ((PushButton)b).overlay.Color = (Color)n);
    /// <summary>
    /// The default of 0 matches the overlay's starting opacity, so no pending tint shows until a
    /// caller sets a value; a value of 1 shows SecondaryColor fully over Color.
    /// </summary>
    public static readonly BindableProperty PendingOpacityProperty = BindableProperty.Create(nameof(PendingOpacity), typeof(double), typeof(PushButton), 0d,
        propertyChanged: (b, o, n) => ((PushButton)b).overlay.Opacity = (double)n);

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public string SubText { get => (string)GetValue(SubTextProperty); set => SetValue(SubTextProperty, value); }
    public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
    public Color LabelColor { get => (Color)GetValue(LabelColorProperty); set => SetValue(LabelColorProperty, value); }
    public Color SecondaryColor { get => (Color)GetValue(SecondaryColorProperty); set => SetValue(SecondaryColorProperty, value); }
    public double PendingOpacity { get => (double)GetValue(PendingOpacityProperty); set => SetValue(PendingOpacityProperty, value); }

    public event EventHandler Click;

    readonly BoxView background = new BoxView { CornerRadius = 6 };
    /// <summary>
    /// Input-transparent so taps fall through to the grid's tap recognizer instead of stopping at
    /// the overlay.
    /// </summary>
    readonly BoxView overlay = new BoxView { CornerRadius = 6, Opacity = 0, InputTransparent = true };
    readonly Label label = new Label { FontSize = 14, HorizontalTextAlignment = TextAlignment.Center };
    readonly Label subLabel = new Label { FontSize = 11, HorizontalTextAlignment = TextAlignment.Center, IsVisible = false };

    public PushButton()
    {
        Padding = 0;
        // The order of adding sets the drawing order: later children draw over earlier ones, so
        // the overlay tints the background and the text stays on top of both.
        this.Add(background);
        this.Add(overlay);
        this.Add(new VerticalStackLayout
        {
            Spacing = 2,
            Padding = new Thickness(8),
            VerticalOptions = LayoutOptions.Center,
            InputTransparent = true,
            Children = { label, subLabel },
        });
        // Change callbacks do not run for a property's default value, so the White default is
        // pushed into both labels here once.
        UpdateLabelColor();
        // Click passes this tile as sender and EventArgs.Empty, so handlers tell tiles apart only
        // by sender.
        GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Click?.Invoke(this, EventArgs.Empty)) });
    }

    /// <summary>
    /// A tile of the size the control panel lays out, showing the state line under the name.
    /// </summary>
    public static PushButton GenerateStyleWithSubText()
    {
        return new PushButton
        {
            WidthRequest = 100,
            HeightRequest = 80,
            Margin = new Thickness(4),
        };
    }

    void UpdateSubText()
    {
        subLabel.Text = SubText;
        // Null, empty or whitespace-only text hides the state line; for example, a SubText of "  "
        // leaves only the name shown.
        subLabel.IsVisible = !string.IsNullOrWhiteSpace(SubText);
    }

    void UpdateLabelColor()
    {
        label.TextColor = LabelColor;
        subLabel.TextColor = LabelColor;
    }
}
