/*
 * Builds the detail layout in code, with each label bound to a property of the event that is set
 * as binding context. The page also shows a position line that it computes itself. It holds no
 * list: Previous and Next only raise events, so whoever opened it must assign the new Event and
 * Ordinal to move. Close pops the page off the modal stack.
 */
using Text = DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Models.Alarm;

namespace DalveTra.MeteoStation.Mobile.UI.Alarm;

/// <summary>
/// One alarm event in full (opened over the event list): the alarm, the station, when it happened,
/// the value measured; Previous and Next ask the list for the neighbouring event, Close leaves.
/// </summary>
public class EventDetailsPage : ContentPage
{
    private GroupItemModel @event;
    private int ordinal;
    private int total;
    private readonly Label lblPosition;

    public event EventHandler Previous;
    public event EventHandler Next;

    /// <summary>
    /// The list's first row is a summary, not an event, and is not counted.
    /// </summary>
    public bool SkipFirstItem { get; set; }

    /// <summary>
    /// Total and Ordinal each refresh the position line when set, so they can be assigned in either
    /// order and the text ends up consistent.
    /// </summary>
    public int Total
    {
        get => total;
        set { total = value; UpdatePosition(); }
    }

    public int Ordinal
    {
        get => ordinal;
        set { ordinal = value; UpdatePosition(); }
    }

    public GroupItemModel Event
    {
        get => @event;
        // Making the event the binding context switches all bound labels to the new event at once.
        set { @event = value; BindingContext = value; UpdatePosition(); }
    }

    public EventDetailsPage()
    {
        // The app's colorDark resource becomes the background only when it exists and is a Color;
        // otherwise the default background stays.
        if (Application.Current?.Resources.TryGetValue("colorDark", out var dark) == true && dark is Color background)
        {
            BackgroundColor = background;
        }

        var image = new Image { HeightRequest = 64, WidthRequest = 64, HorizontalOptions = LayoutOptions.Center };
        image.SetBinding(Image.SourceProperty, nameof(GroupItemModel.Image));
        var description = new Label { FontSize = 18, HorizontalTextAlignment = TextAlignment.Center };
        description.SetBinding(Label.TextProperty, nameof(GroupItemModel.Description));
        var source = new Label { HorizontalTextAlignment = TextAlignment.Center };
        source.SetBinding(Label.TextProperty, nameof(GroupItemModel.SourceTitle));
        var time = new Label { HorizontalTextAlignment = TextAlignment.Center };
        time.SetBinding(Label.TextProperty, nameof(GroupItemModel.DateTimeShort));
        var value = new Label { FontSize = 32, HorizontalTextAlignment = TextAlignment.Center };
        value.SetBinding(Label.TextProperty, nameof(GroupItemModel.ValueText));
        value.SetBinding(Label.TextColorProperty, nameof(GroupItemModel.AlertLevelColor));
        var unit = new Label { HorizontalTextAlignment = TextAlignment.Center };
        unit.SetBinding(Label.TextProperty, nameof(GroupItemModel.MeasureUnit));
        lblPosition = new Label { HorizontalTextAlignment = TextAlignment.Center, FontSize = 12 };

        var btnPrevious = new Button { Text = "<" };
        btnPrevious.Clicked += (s, e) => Previous?.Invoke(this, EventArgs.Empty);
        var btnNext = new Button { Text = ">" };
        btnNext.Clicked += (s, e) => Next?.Invoke(this, EventArgs.Empty);
        var btnClose = new Button { Text = Text.Common.DoneButton };
        // PopModalAsync assumes the page was pushed modally.
        btnClose.Clicked += async (s, e) => await Navigation.PopModalAsync();

        Content = new ScrollView
        {
            Content = new VerticalStackLayout
            {
                Padding = new Thickness(20),
                Spacing = 12,
                Children =
                {
                    image, description, source, time, value, unit, lblPosition,
                    new HorizontalStackLayout { HorizontalOptions = LayoutOptions.Center, Spacing = 12, Children = { btnPrevious, btnClose, btnNext } },
                },
            },
        };
    }

    /// <summary>
    /// "n / total", counting events only.
    /// </summary>
    void UpdatePosition()
    {
        if (lblPosition == null)
        {
            return;
        }
        var skip = SkipFirstItem ? 1 : 0;
        // Ordinal is zero-based over the whole list, summary row included. With SkipFirstItem set,
        // Total 6 and Ordinal 1 show "1 / 5". When Total is not above the skipped count, the line
        // gets no text.
        lblPosition.Text = Total > skip ? $"{Ordinal + 1 - skip} / {Total - skip}" : null;
    }
}
