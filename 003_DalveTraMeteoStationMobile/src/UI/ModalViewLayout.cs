namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// An overlay over a page's content: a dark translucent background holding a view made from a
/// template type (the help template by default). <see cref="Show"/> binds and shows it,
/// <see cref="Dismiss"/> (or, when allowed, a tap on the background) hides it.
/// </summary>
public class ModalViewLayout : ContentView
{
    public static readonly BindableProperty ContentPaddingProperty = BindableProperty.Create(nameof(ContentPadding), typeof(Thickness), typeof(ModalViewLayout), new Thickness(20),
        propertyChanged: (b, o, n) => ((ModalViewLayout)b).Padding = (Thickness)n);

    public Thickness ContentPadding { get => (Thickness)GetValue(ContentPaddingProperty); set => SetValue(ContentPaddingProperty, value); }

    /// <summary>
    /// Runs each time the overlay is shown.
    /// </summary>
    public Action OnShowAction { get; set; }

    /// <summary>
    /// Runs each time the overlay is dismissed.
    /// </summary>
    public Action OnDismissAction { get; set; }

    public bool DismissOnTap { get; }

    public ModalViewLayout(View content, bool dismissOnTap)
    {
        DismissOnTap = dismissOnTap;
        IsVisible = false;
        Padding = ContentPadding;
        HorizontalOptions = LayoutOptions.Fill;
        VerticalOptions = LayoutOptions.Fill;
        BackgroundColor = Application.Current?.Resources.TryGetValue("colorDarkSemiTransparentContainerDarkest", out var color) == true && color is Color background
            ? background
            : Colors.Black.WithAlpha(0.9f);
        Content = content;

        if (dismissOnTap)
        {
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(Dismiss) });
        }
    }

    /// <summary>
    /// A help overlay showing <see cref="ModalHelpTemplate"/>.
    /// </summary>
    public static ModalViewLayout CreateModalHelp(bool dismissOnTap)
        => CreateModalHelp(typeof(ModalHelpTemplate), dismissOnTap);

    /// <summary>
    /// An overlay showing a new view of <paramref name="templateType"/>.
    /// </summary>
    public static ModalViewLayout CreateModalHelp(Type templateType, bool dismissOnTap)
        => new ModalViewLayout((View)Activator.CreateInstance(templateType), dismissOnTap);

    public void Show(object bindingContext)
    {
        BindingContext = bindingContext;
        IsVisible = true;
        OnShowAction?.Invoke();
    }

    public void Dismiss()
    {
        if (IsVisible)
        {
            IsVisible = false;
            OnDismissAction?.Invoke();
        }
    }
}
