/*
 * A reusable list row, built on a Grid, whose look comes from bindable properties: image, text,
 * font size, text color, command and a badge template. Changing Image recomputes a read-only
 * ImageColumnWidth, which the XAML can bind to so the image column resizes. The constructor loads
 * the XAML, then stores font size and text color defaults as local values.
 */
namespace DalveTra.MeteoStation.Mobile.UI;

public partial class ListItemView : Grid
{
    /// <summary>
    /// OnImagePropertyChanged runs after each change of Image and keeps ImageColumnWidth in step
    /// with it.
    /// </summary>
    public static BindableProperty ImageProperty =
        BindableProperty.Create(
            nameof(Image), typeof(ImageSource), typeof(ListItemView), default(ImageSource), BindingMode.OneWay, null,
            OnImagePropertyChanged);

    /// <summary>
    /// Column widths used by OnImagePropertyChanged: the first for no image, the second when an
    /// image is set.
    /// </summary>
    internal const double ImageColumnWidthForEmpty = 22;
    internal const double ImageColumnWidthForImage = 64;
    public static BindableProperty FontSizeProperty =
        BindableProperty.Create(nameof(FontSize), typeof(double), typeof(ListItemView), 28.0);

    public static BindableProperty TextColorProperty =
        BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ListItemView), Colors.White);

    public static BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(ListItemView));

    public static BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(Command), typeof(ListItemView));

    /// <summary>
    /// Read-only, so outside code can read ImageColumnWidth but only this class can set it, through
    /// this key. Its default of 22 matches the no-image case before any Image is assigned.
    /// </summary>
    public static readonly BindablePropertyKey ImageColumnWidthPropertyKey =
        BindableProperty.CreateReadOnly(nameof(ImageColumnWidth), typeof(GridLength), typeof(ListItemView),
            new GridLength(ImageColumnWidthForEmpty), BindingMode.OneWayToSource);

    public static readonly BindableProperty ImageColumnWidthProperty = ImageColumnWidthPropertyKey.BindableProperty;

    public static BindableProperty BadgeControlTemplateProperty =
        BindableProperty.Create(nameof(BadgeControlTemplate), typeof(ControlTemplate), typeof(ListItemView));

    public ImageSource Image
    {
        get => (ImageSource)GetValue(ImageProperty);
        set => SetValue(ImageProperty, value);
    }

    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty);
        set => SetValue(FontSizeProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public Command Command
    {
        get => (Command)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public GridLength ImageColumnWidth
    {
        get => (GridLength)GetValue(ImageColumnWidthProperty);
        private set => SetValue(ImageColumnWidthPropertyKey, value);
    }

    public ControlTemplate BadgeControlTemplate
    {
        get => (ControlTemplate)GetValue(BadgeControlTemplateProperty);
        set => SetValue(BadgeControlTemplateProperty, value);
    }

    public ListItemView()
    {
        this.InitializeComponent();

        // Assigning the defaults here stores them as local values rather than leaving the
        // properties at their defaults.
        FontSize = (double)FontSizeProperty.DefaultValue;
        TextColor = (Color)TextColorProperty.DefaultValue;
    }

    private static void OnImagePropertyChanged(BindableObject sender, object oldValue, object newValue)
    {
        if (sender is ListItemView view)
        {
            // Only null counts as empty. Any non-null source gives 64, whether or not it loads,
            // and null gives 22.
            double width = newValue is not null ? ImageColumnWidthForImage : ImageColumnWidthForEmpty;
            view.ImageColumnWidth = new GridLength(width);
        }
    }
}
