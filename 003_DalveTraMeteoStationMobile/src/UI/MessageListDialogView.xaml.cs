/*
 * Hosts a message dialog as a StackLayout whose bindable properties hold the item source, item
 * template, title, prompt and a set of options. Setting Options triggers OnOptionsPropertyChanged,
 * which rebuilds the button row so there is one RoundButton per option. OptionItem.Create turns a
 * PromptOption flags value into option items with titles looked up in the localized Common
 * resources.
 */
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Web.Models.Enum;
using System.Collections;

namespace DalveTra.MeteoStation.Mobile.UI;

public partial class MessageListDialogView : StackLayout
{
    /// <summary>
    /// Read once, when the type is first used, so the "colorMessageErrorBackground" key must
    /// already be in the application resources at that point.
    /// </summary>
    private static readonly Color colorMessageErrorBackground = (Color)Application.Current.Resources["colorMessageErrorBackground"];

    public static BindableProperty ItemsSourceProperty = BindableProperty.Create(
        nameof(ItemsSource),
        typeof(IEnumerable),
        typeof(MessageListDialogView));

    public static BindableProperty ItemTemplateProperty = BindableProperty.Create(
        nameof(ItemTemplate),
        typeof(ControlTemplate),
        typeof(MessageListDialogView));

    public static BindableProperty TitleProperty = BindableProperty.Create(
        nameof(Title),
        typeof(string),
        typeof(MessageListDialogView));

    public static BindableProperty PromptProperty = BindableProperty.Create(
        nameof(Prompt),
        typeof(string),
        typeof(MessageListDialogView));

    /// <summary>
    /// Options is the only property here with a change callback; the other properties just store
    /// their values.
    /// </summary>
    public static BindableProperty OptionsProperty = BindableProperty.Create(
        nameof(Options),
        typeof(IEnumerable<OptionItem>),
        typeof(MessageListDialogView),
        propertyChanged: OnOptionsPropertyChanged);

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public ControlTemplate ItemTemplate
    {
        get => (ControlTemplate)GetValue(ItemTemplateProperty);
        set => SetValue(ItemTemplateProperty, value);
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string Prompt
    {
        get => (string)GetValue(PromptProperty);
        set => SetValue(PromptProperty, value);
    }

    public IEnumerable<OptionItem> Options
    {
        get => (IEnumerable<OptionItem>)GetValue(OptionsProperty);
        set => SetValue(OptionsProperty, value);
    }

    public class OptionItem
    {
        public PromptOption Option { get; set; }

        public string Title { get; set; }

        public Command Command { get; set; }

        public object Parameter { get; set; }

        /// <summary>
        /// Create sets only Option and Title, looking up the resource string by the enum member's
        /// name, so Command and Parameter stay null until the caller assigns them.
        /// </summary>
        public static IEnumerable<OptionItem> Create(PromptOption options) => Enum.GetValues(typeof(PromptOption))
                .Cast<PromptOption>()
                .Where(x => x != PromptOption.None)
                .Where(x => x < PromptOption.All || Math.Log((double)x, 2) == Math.Truncate(Math.Log((double)x, 2)))
                .Where(x => options.HasFlag(x))
                .ToArray()
                .Select(x => new OptionItem { Option = x, Title = Localization.Text.Common.ResourceManager.GetString(x.ToString()) });
    }

    public MessageListDialogView()
    {
        InitializeComponent();
    }

    private static void OnOptionsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var view = bindable as MessageListDialogView;

        // This is a reference comparison, so passing a different collection instance always clears
        // the buttons and rebuilds them.
        if (oldValue != newValue)
        {
            view.buttonStack.Children.Clear();

            // A null value leaves the button stack empty after the clear above.
            if (newValue is IEnumerable<OptionItem> options)
            {
                foreach (var option in options)
                {
                    var button = new RoundButton
                    {
                        Text = option.Title,
                        Command = option.Command,
                        CommandParameter = option.Parameter
                    };

                    // Only the Error option gets the error background; other options keep the
                    // button's default color.
                    if (option.Option == PromptOption.Error)
                    {
                        button.BackgroundColor = colorMessageErrorBackground;
                    }

                    view.buttonStack.Children.Add(button);
                }
            }
        }
    }
}
