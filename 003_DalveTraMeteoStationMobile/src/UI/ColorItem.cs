namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// A colour swatch.
/// </summary>
public class ColorItem : BoxView
{
    public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(ColorItem), false,
        propertyChanged: (b, o, n) => ((ColorItem)b).Scale = (bool)n ? 1.2 : 1);

    /// <summary>
    /// The chosen colour of a palette is drawn larger.
    /// </summary>
    public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }

    /// <summary>
    /// The swatch was tapped.
    /// </summary>
    public event EventHandler Tapped;

    public ColorItem()
    {
        CornerRadius = 4;
        GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Tapped?.Invoke(this, EventArgs.Empty)) });
    }
}
