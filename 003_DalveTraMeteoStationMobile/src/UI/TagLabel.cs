namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// A label shown as a tag: its text on a background of <see cref="TagColor"/>.
/// </summary>
public class TagLabel : Label
{
    public static readonly BindableProperty TagColorProperty = BindableProperty.Create(nameof(TagColor), typeof(Color), typeof(TagLabel), null,
        propertyChanged: (b, o, n) => ((TagLabel)b).BackgroundColor = (Color)n);

    public Color TagColor { get => (Color)GetValue(TagColorProperty); set => SetValue(TagColorProperty, value); }

    public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(TagLabel), 0d);
    public static readonly BindableProperty TextMarginProperty = BindableProperty.Create(nameof(TextMargin), typeof(Thickness), typeof(TagLabel), new Thickness(6, 2),
        propertyChanged: (b, o, n) => ((TagLabel)b).Padding = (Thickness)n);

    /// <summary>
    /// The corner radius of the tag (drawn by the platform handler).
    /// </summary>
    public double CornerRadius { get => (double)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }

    /// <summary>
    /// The space between the tag's edge and its text.
    /// </summary>
    public Thickness TextMargin { get => (Thickness)GetValue(TextMarginProperty); set => SetValue(TextMarginProperty, value); }

    /// <summary>
    /// The tag was tapped.
    /// </summary>
    public event EventHandler Tapped;

    public TagLabel()
    {
        Padding = new Thickness(6, 2);
        GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Tapped?.Invoke(this, EventArgs.Empty)) });
    }
}
