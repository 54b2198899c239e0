/*
 * Makes a tab button out of a two-row grid. The inner Button and the badge share the top row, with
 * the badge over the button's top-right corner, and a 2-unit underline fills the bottom row. Each
 * bindable property either copies its value straight to the inner Button or calls one of three
 * update methods. These methods recompute the text and font size, the badge, or the selection
 * colours from all the related properties together, so the order in which those properties are set
 * does not matter. Taps on the inner button are passed on as Clicked, with the tab as sender.
 */
namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// A tab button: an inner <see cref="Button"/> (image over text, or a text label) with a badge in its
/// corner; the selected tab shows its text and underline in the <see cref="Accent"/> colour.
/// </summary>
public class FormattedTabButton : Grid, ISelectableTabButton
{
    public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(FormattedTabButton), null,
        propertyChanged: (b, o, n) => ((FormattedTabButton)b).UpdateText());
    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(FormattedTabButton), null,
        propertyChanged: (b, o, n) => ((FormattedTabButton)b).UpdateText());
    public static readonly BindableProperty BadgeTextProperty = BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(FormattedTabButton), null,
        propertyChanged: (b, o, n) => ((FormattedTabButton)b).UpdateBadge());
    /// <summary>
    /// ImageSource, LineBreakMode, ContentLayout, ContentPadding, CommandParameter and FontFamily
    /// are passed straight to the inner button.
    /// </summary>
    public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(FormattedTabButton), null,
        propertyChanged: (b, o, n) => ((FormattedTabButton)b).Button.ImageSource = (ImageSource)n);
    public static readonly BindableProperty LineBreakModeProperty = BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(FormattedTabButton), LineBreakMode.NoWrap,
        propertyChanged: (b, o, n) => ((FormattedTabButton)b).Button.LineBreakMode = (LineBreakMode)n);
    public static readonly BindableProperty ContentLayoutProperty = BindableProperty.Create(nameof(ContentLayout), typeof(Button.ButtonContentLayout), typeof(FormattedTabButton), null,
        propertyChanged: (b, o, n) => ((FormattedTabButton)b).Button.ContentLayout = (Button.ButtonContentLayout)n);
    public static readonly BindableProperty ContentPaddingProperty = BindableProperty.Create(nameof(ContentPadding), typeof(Thickness), typeof(FormattedTabButton), default(Thickness),
        propertyChanged: (b, o, n) => ((FormattedTabButton)b).Button.Padding = (Thickness)n);
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(FormattedTabButton), null,
        propertyChanged: (b, o, n) => ((FormattedTabButton)b).Button.CommandParameter = n);
    /// <summary>
    /// Both font sizes go through UpdateText rather than to the button directly, because which size
    /// applies depends on which text is shown.
    /// </summary>
    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(FormattedTabButton), 12d,
        propertyChanged: (b, o, n) => ((FormattedTabButton)b).UpdateText());
    public static readonly BindableProperty FormattedFontSizeProperty = BindableProperty.Create(nameof(FormattedFontSize), typeof(double), typeof(FormattedTabButton), 12d,
        propertyChanged: (b, o, n) => ((FormattedTabButton)b).UpdateText());
    public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(FormattedTabButton), null,
        propertyChanged: (b, o, n) => ((FormattedTabButton)b).Button.FontFamily = (string)n);
    /// <summary>
    /// TextColor, Accent and IsSelected all call UpdateSelection, so changing any of them
    /// recomputes both the underline and the text colour.
    /// </summary>
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(FormattedTabButton), null,
        propertyChanged: (b, o, n) => ((FormattedTabButton)b).UpdateSelection());
    public static readonly BindableProperty AccentProperty = BindableProperty.Create(nameof(Accent), typeof(Color), typeof(FormattedTabButton), null,
        propertyChanged: (b, o, n) => ((FormattedTabButton)b).UpdateSelection());
    public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(FormattedTabButton), false,
        propertyChanged: (b, o, n) => ((FormattedTabButton)b).UpdateSelection());

    public string ButtonText { get => (string)GetValue(ButtonTextProperty); set => SetValue(ButtonTextProperty, value); }
    public string LabelText { get => (string)GetValue(LabelTextProperty); set => SetValue(LabelTextProperty, value); }
    public string BadgeText { get => (string)GetValue(BadgeTextProperty); set => SetValue(BadgeTextProperty, value); }
    public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
    public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }
    public Button.ButtonContentLayout ContentLayout { get => (Button.ButtonContentLayout)GetValue(ContentLayoutProperty); set => SetValue(ContentLayoutProperty, value); }
    public Thickness ContentPadding { get => (Thickness)GetValue(ContentPaddingProperty); set => SetValue(ContentPaddingProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
    /// <summary>
    /// The font size of a text-only tab (<see cref="LabelText"/>).
    /// </summary>
    public double FormattedFontSize { get => (double)GetValue(FormattedFontSizeProperty); set => SetValue(FormattedFontSizeProperty, value); }
    public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
    /// <summary>
    /// The text colour of an unselected tab.
    /// </summary>
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    public Color Accent { get => (Color)GetValue(AccentProperty); set => SetValue(AccentProperty, value); }
    public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }

    /// <summary>
    /// The button inside the tab, which takes the taps.
    /// </summary>
    public Button Button { get; } = new Button
    {
        BackgroundColor = Colors.Transparent,
        LineBreakMode = LineBreakMode.NoWrap,
    };

    public event EventHandler Clicked;

    /// <summary>
    /// InputTransparent, so taps on the badge reach the button underneath; the badge stays hidden
    /// until BadgeText has visible text.
    /// </summary>
    readonly Label badge = new Label
    {
        IsVisible = false,
        FontSize = 10,
        Padding = new Thickness(4, 0),
        HorizontalOptions = LayoutOptions.End,
        VerticalOptions = LayoutOptions.Start,
        BackgroundColor = Colors.Red,
        TextColor = Colors.White,
        InputTransparent = true,
    };
    /// <summary>
    /// Starts transparent; the row keeps its 2 units whether or not the tab is selected, and only
    /// the colour changes.
    /// </summary>
    readonly BoxView underline = new BoxView { Color = Colors.Transparent, HeightRequest = 2 };

    public FormattedTabButton()
    {
        RowDefinitions.Add(new RowDefinition(GridLength.Star));
        RowDefinitions.Add(new RowDefinition(new GridLength(2)));

        // The FontSize callback does not run for the default of 12, so the button is given that
        // size here.
        Button.FontSize = FontSize;
        Button.Clicked += (s, e) => Clicked?.Invoke(this, e);

        // Button, badge and underline are added in that order, so the badge is drawn above the
        // button in the shared cell.
        this.Add(Button, 0, 0);
        this.Add(badge, 0, 0);
        this.Add(underline, 0, 1);
    }

    /// <summary>
    /// ButtonText wins whenever it is set, and LabelText is used only when ButtonText is null and
    /// LabelText is not. For example, ButtonText null and LabelText "Map" shows "Map" at
    /// FormattedFontSize. With both null, the button text is cleared and FontSize is used.
    /// </summary>
    void UpdateText()
    {
        if (ButtonText != null || LabelText == null)
        {
            Button.Text = ButtonText;
            Button.FontSize = FontSize;
        }
        else
        {
            Button.Text = LabelText;
            Button.FontSize = FormattedFontSize;
        }
    }

    void UpdateBadge()
    {
        badge.Text = BadgeText;
        // Whitespace-only text is still assigned but keeps the badge hidden; for example, " "
        // hides it while "3" shows it.
        badge.IsVisible = !string.IsNullOrWhiteSpace(BadgeText);
    }

    /// <summary>
    /// The underline is coloured only when the tab is selected and has an Accent; otherwise it is
    /// transparent. The text colour falls back from Accent (when selected) to TextColor, and then
    /// to the button's own value, which ClearValue restores instead of keeping the last colour set.
    /// A selected tab with a null Accent therefore looks unselected.
    /// </summary>
    void UpdateSelection()
    {
        var accent = IsSelected ? Accent : null;
        underline.Color = accent ?? Colors.Transparent;
        if (accent != null)
        {
            Button.TextColor = accent;
        }
        else if (TextColor != null)
        {
            Button.TextColor = TextColor;
        }
        else
        {
            Button.ClearValue(Button.TextColorProperty);
        }
    }
}
