/*
 * Builds the settings view in code. It creates each control, registers the controls under their
 * field names in the view's name scope, lays them out on a four-column grid and binds them to
 * properties of the binding context. Helper methods place a view in a grid cell, style the switch
 * labels, resolve translated text, and look up resources first in the view and then in the
 * application.
 */
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Alarm;

public partial class SettingsView : ScrollView
{
    /// <summary>
    /// Builds the layout in code. Row indices passed to PlaceInGrid must stay within the 23 entries
    /// of rowHeights. Zero-height rows take up no space but still count toward those indices.
    /// </summary>
    private void InitializeComponent()
    {
        var grid = new Grid();
        var lblIsActive = new Label();
        var lblIsTimed = new Label();
        var lblRepeat = new Label();
        var lblHasDailySchedule = new Label();
        var lblHasWeeklySchedule = new Label();

        settingView = this;
        switchIsActive = new Switch();
        switchIsTimed = new Switch();
        lblStartDate = new Label();
        txtStartDate = new DateEntry();
        lblEndDate = new Label();
        txtEndDate = new DateEntry();
        switchRepeat = new Switch();
        lblThresholds = new Label();
        thresholds = new VerticalStackLayout();
        lblActions = new Label();
        actions = new ActionList();
        switchHasDailySchedule = new Switch();
        scheduleDaily = new ScheduleListSummary();
        switchHasWeeklySchedule = new Switch();
        scheduleWeekly = new ScheduleListSummary();
        btnSave = new RoundButton();
        btnReset = new RoundButton();

        var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);
        AddName(nameScope, "settingView", this);
        AddName(nameScope, "switchIsActive", switchIsActive);
        AddName(nameScope, "switchIsTimed", switchIsTimed);
        AddName(nameScope, "lblStartDate", lblStartDate);
        AddName(nameScope, "txtStartDate", txtStartDate);
        AddName(nameScope, "lblEndDate", lblEndDate);
        AddName(nameScope, "txtEndDate", txtEndDate);
        AddName(nameScope, "switchRepeat", switchRepeat);
        AddName(nameScope, "lblThresholds", lblThresholds);
        AddName(nameScope, "thresholds", thresholds);
        AddName(nameScope, "lblActions", lblActions);
        AddName(nameScope, "actions", actions);
        AddName(nameScope, "switchHasDailySchedule", switchHasDailySchedule);
        AddName(nameScope, "scheduleDaily", scheduleDaily);
        AddName(nameScope, "switchHasWeeklySchedule", switchHasWeeklySchedule);
        AddName(nameScope, "scheduleWeekly", scheduleWeekly);
        AddName(nameScope, "btnSave", btnSave);
        AddName(nameScope, "btnReset", btnReset);

        grid.Margin = new Thickness(16);
        grid.ColumnSpacing = 8;
        grid.RowSpacing = 8;
        grid.HorizontalOptions = LayoutOptions.Fill;
        grid.VerticalOptions = LayoutOptions.Fill;
        for (int i = 0; i < 4; i++)
            grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        var rowHeights = new[]
        {
            new GridLength(42), new GridLength(42), GridLength.Auto, GridLength.Auto,
            new GridLength(0), new GridLength(0), new GridLength(42), new GridLength(0),
            new GridLength(0), new GridLength(0), new GridLength(32), GridLength.Auto,
            new GridLength(32), GridLength.Auto, GridLength.Auto, GridLength.Auto,
            GridLength.Auto, GridLength.Auto, GridLength.Star, new GridLength(12),
            new GridLength(48), new GridLength(0), GridLength.Auto
        };
        foreach (var height in rowHeights)
            grid.RowDefinitions.Add(new RowDefinition(height));

        var switchTextConverter = (IValueConverter)FindStaticResource("switchBooleanTextConverter");
        var negativeConverter = (IValueConverter)FindStaticResource("booleanNegativeConverter");
        var toUpperConverter = (IValueConverter)FindStaticResource("toUpperConverter");

        // Active
        SetupSwitchLabel(lblIsActive, 0);
        lblIsActive.SetBinding(Label.TextProperty, new Binding("IsActive", converter: switchTextConverter, converterParameter: "IsActive"));
        grid.Children.Add(lblIsActive);

        PlaceInGrid(switchIsActive, 0, 3, 1);
        switchIsActive.SetValue(Switch.OnColorProperty, FindStaticResource("colorAccent"));
        switchIsActive.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditAllowed"));
        switchIsActive.SetBinding(Switch.IsToggledProperty, new Binding("IsActive", BindingMode.TwoWay));
        grid.Children.Add(switchIsActive);

        // Time limited
        SetupSwitchLabel(lblIsTimed, 1);
        lblIsTimed.SetBinding(Label.TextProperty, new Binding("IsTimed", converter: switchTextConverter, converterParameter: "IsTimeLimited"));
        grid.Children.Add(lblIsTimed);

        PlaceInGrid(switchIsTimed, 1, 3, 1);
        switchIsTimed.SetValue(Switch.OnColorProperty, FindStaticResource("colorAccent"));
        switchIsTimed.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditAllowed"));
        switchIsTimed.SetBinding(Switch.IsToggledProperty, new Binding("IsTimed", BindingMode.TwoWay));
        grid.Children.Add(switchIsTimed);

        // Start date
        PlaceInGrid(lblStartDate, 2, 0, 2);
        lblStartDate.FontSize = 12;
        lblStartDate.VerticalTextAlignment = TextAlignment.End;
        lblStartDate.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTimed"));
        lblStartDate.SetValue(Label.TextProperty, Translate("StartDate", "Common"));
        grid.Children.Add(lblStartDate);

        PlaceInGrid(txtStartDate, 3, 0, 2);
        txtStartDate.SetValue(VisualElement.StyleProperty, FindStaticResource("dateEntry"));
        txtStartDate.SetBinding(InputView.IsReadOnlyProperty, new Binding("IsEditAllowed", converter: negativeConverter));
        txtStartDate.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTimed"));
        txtStartDate.SetValue(DateEntry.IsTextBoundProperty, false);
        txtStartDate.SetBinding(DateEntry.DateProperty, new Binding("StartDate", BindingMode.TwoWay));
        txtStartDate.SetValue(Entry.PlaceholderProperty, Translate("ChooseDatePrompt"));
        grid.Children.Add(txtStartDate);

        // End date
        PlaceInGrid(lblEndDate, 2, 2, 2);
        lblEndDate.FontSize = 12;
        lblEndDate.VerticalTextAlignment = TextAlignment.End;
        lblEndDate.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTimed"));
        lblEndDate.SetValue(Label.TextProperty, Translate("EndDate", "Common"));
        grid.Children.Add(lblEndDate);

        PlaceInGrid(txtEndDate, 3, 2, 2);
        txtEndDate.SetValue(VisualElement.StyleProperty, FindStaticResource("dateEntry"));
        txtEndDate.SetBinding(InputView.IsReadOnlyProperty, new Binding("IsEditAllowed", converter: negativeConverter));
        txtEndDate.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTimed"));
        txtEndDate.SetValue(DateEntry.IsTextBoundProperty, false);
        txtEndDate.SetBinding(DateEntry.DateProperty, new Binding("EndDate", BindingMode.TwoWay));
        txtEndDate.SetValue(Entry.PlaceholderProperty, Translate("ChooseDatePrompt"));
        grid.Children.Add(txtEndDate);

        // Repeat
        SetupSwitchLabel(lblRepeat, 6);
        lblRepeat.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanRepeat"));
        lblRepeat.SetBinding(Label.TextProperty, new Binding("Repeat", converter: switchTextConverter, converterParameter: "DoesRepeat"));
        grid.Children.Add(lblRepeat);

        PlaceInGrid(switchRepeat, 6, 3, 1);
        switchRepeat.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditAllowed"));
        switchRepeat.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanRepeat"));
        switchRepeat.SetValue(Switch.OnColorProperty, FindStaticResource("colorAccent"));
        switchRepeat.SetBinding(Switch.IsToggledProperty, new Binding("Repeat", BindingMode.TwoWay));
        grid.Children.Add(switchRepeat);

        // Thresholds
        PlaceInGrid(lblThresholds, 10, 0, 2);
        lblThresholds.FontSize = 12;
        lblThresholds.VerticalTextAlignment = TextAlignment.End;
        lblThresholds.SetValue(Label.TextProperty, Translate("Thresholds", "Common"));
        grid.Children.Add(lblThresholds);

        PlaceInGrid(thresholds, 11, 0, 4);
        thresholds.HorizontalOptions = LayoutOptions.Fill;
        thresholds.VerticalOptions = LayoutOptions.Fill;
        thresholds.Spacing = 10;
        grid.Children.Add(thresholds);

        // Actions
        PlaceInGrid(lblActions, 12, 0, 4);
        lblActions.FontSize = 12;
        lblActions.VerticalTextAlignment = TextAlignment.End;
        lblActions.SetValue(Label.TextProperty, Translate("ActionsForRemoteControl", "Common"));
        grid.Children.Add(lblActions);

        PlaceInGrid(actions, 13, 0, 4);
        actions.VerticalOptions = LayoutOptions.FillAndExpand;
        grid.Children.Add(actions);

        // Daily schedule
        SetupSwitchLabel(lblHasDailySchedule, 14);
        lblHasDailySchedule.SetBinding(VisualElement.IsVisibleProperty, new Binding("AllowDailySchedule"));
        lblHasDailySchedule.SetBinding(Label.TextProperty, new Binding("HasDailySchedule", converter: switchTextConverter, converterParameter: "HasScheduleDaily"));
        grid.Children.Add(lblHasDailySchedule);

        PlaceInGrid(switchHasDailySchedule, 14, 3, 1);
        switchHasDailySchedule.SetValue(Switch.OnColorProperty, FindStaticResource("colorAccent"));
        switchHasDailySchedule.SetBinding(VisualElement.IsVisibleProperty, new Binding("AllowDailySchedule"));
        switchHasDailySchedule.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditAllowed"));
        switchHasDailySchedule.SetBinding(Switch.IsToggledProperty, new Binding("HasDailySchedule", BindingMode.TwoWay));
        grid.Children.Add(switchHasDailySchedule);

        PlaceInGrid(scheduleDaily, 15, 0, 4);
        scheduleDaily.SetValue(SummaryList.TitleProperty, Translate("ScheduleDaily", "Common"));
        scheduleDaily.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.ShowDailySchedule", source: this));
        scheduleDaily.SetBinding(VisualElement.IsEnabledProperty, new Binding("BindingContext.IsEditAllowed", source: this));
        scheduleDaily.SetBinding(BindableObject.BindingContextProperty, new Binding("DailySchedule"));
        scheduleDaily.VerticalOptions = LayoutOptions.FillAndExpand;
        grid.Children.Add(scheduleDaily);

        // Weekly schedule
        SetupSwitchLabel(lblHasWeeklySchedule, 16);
        lblHasWeeklySchedule.SetBinding(VisualElement.IsVisibleProperty, new Binding("AllowWeeklySchedule"));
        lblHasWeeklySchedule.SetBinding(Label.TextProperty, new Binding("HasWeeklySchedule", converter: switchTextConverter, converterParameter: "HasScheduleWeekly"));
        grid.Children.Add(lblHasWeeklySchedule);

        PlaceInGrid(switchHasWeeklySchedule, 16, 3, 1);
        switchHasWeeklySchedule.SetValue(Switch.OnColorProperty, FindStaticResource("colorAccent"));
        switchHasWeeklySchedule.SetBinding(VisualElement.IsVisibleProperty, new Binding("AllowWeeklySchedule"));
        switchHasWeeklySchedule.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditAllowed"));
        switchHasWeeklySchedule.SetBinding(Switch.IsToggledProperty, new Binding("HasWeeklySchedule", BindingMode.TwoWay));
        grid.Children.Add(switchHasWeeklySchedule);

        PlaceInGrid(scheduleWeekly, 17, 0, 4);
        scheduleWeekly.SetValue(SummaryList.TitleProperty, Translate("ScheduleWeekly", "Common"));
        scheduleWeekly.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.ShowWeeklySchedule", source: this));
        scheduleWeekly.SetBinding(VisualElement.IsEnabledProperty, new Binding("BindingContext.IsEditAllowed", source: this));
        scheduleWeekly.SetBinding(BindableObject.BindingContextProperty, new Binding("WeeklySchedule"));
        scheduleWeekly.VerticalOptions = LayoutOptions.FillAndExpand;
        grid.Children.Add(scheduleWeekly);

        // Buttons
        PlaceInGrid(btnSave, 20, 0, 4);
        btnSave.HorizontalOptions = LayoutOptions.FillAndExpand;
        btnSave.VerticalOptions = LayoutOptions.Center;
        btnSave.Clicked += btnSave_Clicked;
        btnSave.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEditAllowed"));
        btnSave.SetValue(Button.TextProperty, Translate("Save", converter: toUpperConverter));
        grid.Children.Add(btnSave);

        PlaceInGrid(btnReset, 22, 0, 4);
        btnReset.HorizontalOptions = LayoutOptions.FillAndExpand;
        btnReset.VerticalOptions = LayoutOptions.Center;
        btnReset.SetValue(VisualElement.BackgroundColorProperty, FindStaticResource("colorMessageErrorBackground"));
        btnReset.Clicked += btnReset_Clicked;
        btnReset.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsResetAllowed"));
        btnReset.SetValue(Button.TextProperty, Translate("ResetSettings", converter: toUpperConverter));
        grid.Children.Add(btnReset);

        Content = grid;
    }

    private static void AddName(INameScope nameScope, string name, Element element)
    {
        nameScope.RegisterName(name, element);
        // Keeps any StyleId that is already set and only falls back to the registered name.
        if (element.StyleId == null)
            element.StyleId = name;
    }

    private static void PlaceInGrid(BindableObject view, int row, int column, int columnSpan)
    {
        view.SetValue(Grid.RowProperty, row);
        view.SetValue(Grid.ColumnProperty, column);
        view.SetValue(Grid.ColumnSpanProperty, columnSpan);
    }

    /// <summary>
    /// Switch labels span columns 0 to 2, which leaves column 3 of the four for the switch placed
    /// on the same row.
    /// </summary>
    private static void SetupSwitchLabel(Label label, int row)
    {
        PlaceInGrid(label, row, 0, 3);
        label.Margin = new Thickness(0);
        label.FontSize = 12;
        label.VerticalTextAlignment = TextAlignment.Center;
    }

    /// <summary>
    /// Builds a TranslateExtension in code and calls ProvideValue with no service provider; Class
    /// and Converter are set only when given, so otherwise the extension keeps its own defaults.
    /// </summary>
    private static object Translate(string text, string className = null, IValueConverter converter = null)
    {
        var extension = new TranslateExtension();
        if (className != null)
            extension.Class = className;
        if (converter != null)
            extension.Converter = converter;
        extension.Text = text;
        return extension.ProvideValue(null);
    }

    private object FindStaticResource(string key)
    {
        // The view's own resources are checked before application resources, so a local key
        // overrides a global one.
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;
        // Application.Current is checked for null, so with no current application the lookup goes
        // straight on to the exception.
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        // Throws rather than returning null, so a missing key fails here instead of at the
        // converter cast.
        throw new KeyNotFoundException($"StaticResource not found for key {key}");
    }
}
