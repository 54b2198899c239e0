/*
 * Builds the on-screen frame for one wizard step. The step's content sits in a top row, and below
 * it a row holds the Back, Next, Skip and Finish buttons in the same cell as a busy spinner. A
 * message block lies over everything. Nearly every value is bound to the templated parent step:
 * text, colours, visibility, row heights and padding. The layout never handles navigation itself.
 * Button presses go to the parent step, which must be a StepView or a StepPage.
 */
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.UI.Alarm;

namespace DalveTra.MeteoStation.Mobile.UI;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class StepPageLayout : Grid
{
    public StepPageLayout ()
    {
        // This runs before CreateStepContent because the converter lookups there check this
        // layout's Resources first.
        InitializeComponent();
        Children.Add(CreateStepContent());

        // The step's message over the foot of its content (a tap on the message clears it).
        var message = new MessageBlock { Margin = new Thickness(20, 0, 20, 14), VerticalOptions = LayoutOptions.End };
        // TwoWay, so when the block clears its text, the templated parent's Message is cleared as
        // well.
        message.SetBinding(MessageBlock.TextProperty, new Binding("Message", BindingMode.TwoWay, source: RelativeBindingSource.TemplatedParent));
        message.SetBinding(MessageBlock.IsErrorProperty, new Binding("IsMessageError", source: RelativeBindingSource.TemplatedParent));
        Children.Add(message);
    }

    #region TEMPLATE

    /// <summary>
    /// Returns a two-row grid: row 0 holds the ContentPresenter, and row 1 holds the buttons and
    /// the spinner. The row heights and the grid's vertical alignment come from properties on the
    /// presenter's BindingContext.
    /// </summary>
    private Grid CreateStepContent()
    {
        var contentPresenter = new ContentPresenter();

        var nestedContainer = new Grid
        {
            RowSpacing = 0,
            Padding = new Thickness(0),
            HorizontalOptions = LayoutOptions.Fill
        };
        // The handler is attached before any child is added, so it also runs for the presenter,
        // the button row and the spinner added below.
        nestedContainer.ChildAdded += nestedContainer_ChildAdded;
        nestedContainer.SetBinding(View.VerticalOptionsProperty, new Binding("BindingContext.VerticalOptions", source: contentPresenter));

        var contentRow = new RowDefinition();
        contentRow.SetBinding(RowDefinition.HeightProperty, new Binding("BindingContext.ContentRowHeight", source: contentPresenter));
        nestedContainer.RowDefinitions.Add(contentRow);

        var buttonRow = new RowDefinition();
        buttonRow.SetBinding(RowDefinition.HeightProperty, new Binding("BindingContext.StepButtonRowHeight", source: contentPresenter));
        nestedContainer.RowDefinitions.Add(buttonRow);

        nestedContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

        Grid.SetRow(contentPresenter, 0);
        Grid.SetColumn(contentPresenter, 0);
        contentPresenter.SetBinding(ContentPresenter.PaddingProperty, "ContentPadding");
        contentPresenter.HorizontalOptions = LayoutOptions.Fill;
        contentPresenter.VerticalOptions = LayoutOptions.Start;
        nestedContainer.Children.Add(contentPresenter);

        var buttons = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Spacing = 6
        };
        buttons.ChildAdded += nestedContainer_ChildAdded;
        // The buttons and the spinner bind to the step itself, also where a step sets its own
        // BindingContext to a model.
        buttons.SetBinding(BindableObject.BindingContextProperty, new Binding(".", source: RelativeBindingSource.TemplatedParent));
        Grid.SetRow(buttons, 1);
        Grid.SetColumn(buttons, 0);
        // The buttons are visible only while IsActivityRunning is false, and the spinner only
        // while it is true. Both share row 1, so one replaces the other in the same cell.
        buttons.SetBinding(VisualElement.IsVisibleProperty,
            new Binding("IsActivityRunning", converter: FindStaticResource("booleanNegativeConverter") as IValueConverter));

        // If the key is missing, the lookup yields null and `as` leaves the converter null. The
        // button text then binds without upper-casing.
        var toUpperConverter = FindStaticResource("toUpperConverter") as IValueConverter;
        buttons.Children.Add(CreateStepButton("BackButtonText", "BackButtonColor", "BackButtonStyle", "AllowBack", toUpperConverter, BtnBack_Clicked));
        buttons.Children.Add(CreateStepButton("NextButtonText", "NextButtonColor", "NextButtonStyle", "AllowNext", toUpperConverter, BtnNext_Clicked));
        buttons.Children.Add(CreateStepButton("SkipButtonText", "SkipButtonColor", "SkipButtonStyle", "AllowSkip", toUpperConverter, BtnSkip_Clicked));
        buttons.Children.Add(CreateStepButton("FinishButtonText", "FinishButtonColor", "FinishButtonStyle", "AllowFinish", toUpperConverter, BtnFinish_Clicked));
        nestedContainer.Children.Add(buttons);

        var indicator = new ActivityIndicator
        {
            HeightRequest = 28,
            Margin = new Thickness(0),
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        indicator.SetBinding(BindableObject.BindingContextProperty, new Binding(".", source: RelativeBindingSource.TemplatedParent));
        Grid.SetRow(indicator, 1);
        Grid.SetColumn(indicator, 0);
        indicator.SetBinding(VisualElement.IsVisibleProperty, "IsActivityRunning");
        indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsActivityRunning");
        nestedContainer.Children.Add(indicator);

        return nestedContainer;
    }

    /// <summary>
    /// Each path is resolved against the button's BindingContext, which it inherits from the button
    /// row, meaning the step itself. IsInputEnabled enables or disables all four buttons together,
    /// while each button's own Allow… path controls whether it is shown.
    /// </summary>
    private static RoundButton CreateStepButton(string textPath, string colorPath, string stylePath, string visiblePath,
        IValueConverter textConverter, EventHandler clicked)
    {
        var button = new RoundButton();
        button.SetBinding(VisualElement.IsEnabledProperty, "IsInputEnabled");
        button.SetBinding(Button.TextProperty, new Binding(textPath, converter: textConverter));
        button.SetBinding(VisualElement.BackgroundColorProperty, colorPath);
        button.SetBinding(VisualElement.StyleProperty, stylePath);
        button.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
        button.Clicked += clicked;
        return button;
    }

    /// <summary>
    /// Looks first in this layout's own Resources, then in the application's resources. It returns
    /// null if the key is in neither, or if Application.Current is null.
    /// </summary>
    private object FindStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
        {
            return value;
        }

        return null;
    }

    #endregion

    #region EVENTS

    /// <summary>
    /// Handles children added to the content grid and to the button row. Views are stretched
    /// horizontally. Labels keep their layout options and only get centred text, while other views
    /// are centred vertically. Elements that are not Views are skipped.
    /// </summary>
    private void nestedContainer_ChildAdded(object sender, ElementEventArgs e)
    {
        if (e.Element is not View element)
        {
            return;
        }

        element.HorizontalOptions = LayoutOptions.Fill;
        if (element is Label label)
        {
            label.VerticalTextAlignment = TextAlignment.Center;
        }
        else
        {
            element.VerticalOptions = LayoutOptions.Center;
            element.HorizontalOptions = LayoutOptions.Fill;
        }
    }

/// <summary>
/// Presses are forwarded only when the direct parent is a step (a StepView, or a StepPage whose
/// template this is); otherwise they are ignored.
/// </summary>
private void BtnBack_Clicked (object sender, EventArgs e)
   {
       (Parent as StepView)?.OnBackButtonClick(sender, e);
       (Parent as StepPage)?.InvokeBack();
   }

   /// <summary>
   /// Next, Skip and Finish follow the same pattern as Back. A StepView parent receives the sender
   /// and event args, while a StepPage parent gets a call with no arguments.
   /// </summary>
   private void BtnNext_Clicked (object sender, EventArgs e)
   {
       (Parent as StepView)?.OnNextButtonClick(sender, e);
       (Parent as StepPage)?.InvokeNext();
   }

   private void BtnSkip_Clicked (object sender, EventArgs e)
   {
       (Parent as StepView)?.OnSkipButtonClick(sender, e);
       (Parent as StepPage)?.InvokeSkip();
   }

   private void BtnFinish_Clicked (object sender, EventArgs e)
   {
       (Parent as StepView)?.OnFinishButtonClick(sender, e);
       (Parent as StepPage)?.InvokeFinish();
   }

   #endregion
}
