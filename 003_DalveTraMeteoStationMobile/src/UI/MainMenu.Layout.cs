/*
 * Builds the main menu page in code: a scroll view holding a stack with a translated header label
 * and one ListItemView per entry. Each entry is bound to a command property of this page and
 * coloured from page or application resources. Five entries start disabled, and eight entries are
 * kept in fields. The alarms entry gets a badge template bound to PendingAlarmsCount, and the
 * language entry gets one built from the flag icon template.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;


namespace DalveTra.MeteoStation.Mobile.UI;

public partial class MainMenu : BaseContentPage
{
	public static readonly BindableProperty PendingAlarmsCountProperty = BindableProperty.Create(nameof(PendingAlarmsCount), typeof(int?), typeof(MainMenu), null);
	public static readonly BindableProperty FlagIconFileNameProperty = BindableProperty.Create(nameof(FlagIconFileName), typeof(string), typeof(MainMenu), null);

	private VerticalStackLayout mainSection;
	private ListItemView MenuNewField;
	private ListItemView MenuMyFields;
	private ListItemView MenuNewShare;
	private ListItemView MenuMyShares;
	private ListItemView MenuExport;
	private ListItemView MenuAlarms;
	private ListItemView MenuSettings;
	private ListItemView MenuAbout;

	/// <summary>
	/// Entries appear top to bottom in the order they are added to mainSection, after the header
	/// label.
	/// </summary>
	private void InitializeComponent()
	{
		Padding = new Thickness(0, 20, 0, 0);

		var scrollView = new ScrollView();
		scrollView.SetValue(VisualElement.BackgroundColorProperty, FindResource("colorDark"));

		mainSection = new VerticalStackLayout
		{
			Spacing = 0,
			HorizontalOptions = LayoutOptions.Fill,
			VerticalOptions = LayoutOptions.Start
		};
		mainSection.SetValue(VisualElement.BackgroundColorProperty, FindResource("colorCommandButtonBackground"));

		var header = new Label
		{
			Padding = new Thickness(48, 0, 0, 0),
			VerticalTextAlignment = TextAlignment.Center,
			FontSize = 14,
			HeightRequest = 44
		};
		header.SetValue(VisualElement.BackgroundColorProperty, FindResource("colorDark"));
		header.SetValue(Label.TextProperty, Translate("Menu"));
		header.SetValue(Label.TextColorProperty, FindResource("colorAccent"));
		mainSection.Children.Add(header);

		mainSection.Children.Add(CreateMenuItem("NewMeteostationCommand", "MenuNewMeteostation"));
		mainSection.Children.Add(CreateMenuItem("MyMeteostationsCommand", "MenuMyMeteostations"));

		MenuNewField = CreateMenuItem("NewFieldCommand", "MenuNewField", false);
		mainSection.Children.Add(MenuNewField);

		MenuMyFields = CreateMenuItem("MyFieldsCommand", "MenuMyFields", false);
		mainSection.Children.Add(MenuMyFields);

		MenuNewShare = CreateMenuItem("NewShareCommand", "MenuNewShare", false);
		mainSection.Children.Add(MenuNewShare);

		MenuMyShares = CreateMenuItem("MySharesCommand", "MenuMyShares", false);
		mainSection.Children.Add(MenuMyShares);

		MenuExport = CreateMenuItem("ExportCommand", "MenuExport", false);
		mainSection.Children.Add(MenuExport);

		MenuAlarms = CreateMenuItem("AlarmsCommand", "MenuAlarms");
		MenuAlarms.SetValue(ListItemView.BadgeControlTemplateProperty, new ControlTemplate(LoadAlarmsBadgeTemplate));
		mainSection.Children.Add(MenuAlarms);

		MenuSettings = CreateMenuItem("SettingsCommand", "MenuSettings");
		mainSection.Children.Add(MenuSettings);

		MenuAbout = CreateMenuItem("AbountCommand", "MenuAbout");
		mainSection.Children.Add(MenuAbout);

		var languageItem = CreateMenuItem("LanguagesCommand", "MenuLanguage");
		languageItem.SetValue(ListItemView.BadgeControlTemplateProperty, new ControlTemplate(LoadLanguageBadgeTemplate));
		mainSection.Children.Add(languageItem);

		scrollView.Content = mainSection;
		Content = scrollView;
	}

	/// <summary>
	/// isEnabled can only switch an entry off; passing true leaves IsEnabled at its default.
	/// </summary>
	private ListItemView CreateMenuItem(string commandPath, string textKey, bool isEnabled = true)
	{
		var item = new ListItemView();
		if (!isEnabled)
			item.IsEnabled = false;
		// Bound to this page, so each entry runs the named command property of MainMenu; a
		// misspelled path leaves the entry without a command and no error is raised.
		item.SetBinding(ListItemView.CommandProperty, new Binding(commandPath, source: this));
		item.SetValue(ListItemView.FontSizeProperty, 14d);
		item.HeightRequest = 44;
		// The half-unit top margin lets the container background show between entries as a thin
		// separator line.
		item.Margin = new Thickness(0, 0.5, 0, 0);
		item.SetValue(VisualElement.BackgroundColorProperty, FindResource("colorDark"));
		item.SetValue(ListItemView.TextProperty, Translate(textKey));
		return item;
	}

	private object FindResource(string key)
	{
		// Page resources win over application resources; a key found in neither yields null, which
		// clears the background or text color.
		if (Resources.TryGetValue(key, out var value))
			return value;
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;
		return null;
	}

	/// <summary>
	/// The alarms entry's badge: the count of pending alarms, hidden while there are none.
	/// </summary>
	private object LoadAlarmsBadgeTemplate()
	{
		// The ControlTemplate runs this method each time it creates content, so each call builds a
		// fresh badge bound to this page.
		var badge = new Badge { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
		badge.SetBinding(Badge.TextProperty, new Binding(nameof(PendingAlarmsCount), source: this));
		badge.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(PendingAlarmsCount), source: this, converter: new Converters.IsGreaterThanZeroConverter()));
		return badge;
	}

	/// <summary>
	/// The language entry's badge: the flag of the current language.
	/// </summary>
	private object LoadLanguageBadgeTemplate()
	{
		return CreateFlagIconTemplate().CreateContent();
	}

	private static object Translate(string key)
	{
		// Runs the translation markup extension from code with no service provider and returns its
		// result as the text value.
		return new TranslateExtension { Text = key }.ProvideValue(null);
	}
}
