/*
 * Builds the commands behind the title bar's fixed buttons and exposes bindable flags, commands
 * and views that a page layout sets and the control template reads. Menu, home and back are
 * created once in the constructor and act through shared static state: the default
 * WeakReferenceMessenger for the menu, MainPage.CurrentMainPage for home and
 * MainPage.ContentNavigation for back. Info and refresh commands come from outside through
 * bindable properties instead.
 */
using CommunityToolkit.Mvvm.Messaging;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models.Messages;

namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// The title bar of <see cref="CommonContentPageLayout"/>, drawn by <see cref="TitleBarViewTemplate"/>:
/// menu, home or back on the left, refresh or info beside it, the logo and the page's corner views.
/// </summary>
public class TitleBarViewControl : ContentView
{
    /// <summary>
    /// Every visibility flag defaults to false, so each button stays hidden until the owning page
    /// turns it on; commands and views default to null.
    /// </summary>
    public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(TitleBarViewControl), false);
    public static readonly BindableProperty BackCommandIsVisibleProperty = BindableProperty.Create(nameof(BackCommandIsVisible), typeof(bool), typeof(TitleBarViewControl), false);
    public static readonly BindableProperty HomeCommandIsAllowedProperty = BindableProperty.Create(nameof(HomeCommandIsAllowed), typeof(bool), typeof(TitleBarViewControl), false);
    public static readonly BindableProperty HomeCommandIsVisibleProperty = BindableProperty.Create(nameof(HomeCommandIsVisible), typeof(bool), typeof(TitleBarViewControl), false);
    public static readonly BindableProperty MenuCommandIsVisibleProperty = BindableProperty.Create(nameof(MenuCommandIsVisible), typeof(bool), typeof(TitleBarViewControl), false);
    public static readonly BindableProperty InfoCommandProperty = BindableProperty.Create(nameof(InfoCommand), typeof(Command), typeof(TitleBarViewControl));
    public static readonly BindableProperty InfoCommandIsVisibleProperty = BindableProperty.Create(nameof(InfoCommandIsVisible), typeof(bool), typeof(TitleBarViewControl), false);
    public static readonly BindableProperty InfoCommandImageProperty = BindableProperty.Create(nameof(InfoCommandImage), typeof(ImageSource), typeof(TitleBarViewControl));
    public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create(nameof(RefreshCommand), typeof(Command), typeof(TitleBarViewControl));
    public static readonly BindableProperty RefreshCommandIsVisibleProperty = BindableProperty.Create(nameof(RefreshCommandIsVisible), typeof(bool), typeof(TitleBarViewControl), false);
    public static readonly BindableProperty EndLogoViewProperty = BindableProperty.Create(nameof(EndLogoView), typeof(View), typeof(TitleBarViewControl));
    public static readonly BindableProperty EndCornerViewProperty = BindableProperty.Create(nameof(EndCornerView), typeof(View), typeof(TitleBarViewControl));

    /// <summary>
    /// These wrappers only forward to GetValue and SetValue; bindings, styles and templates set the
    /// bindable properties directly, so logic placed in a setter here would be skipped.
    /// </summary>
    public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
    public bool BackCommandIsVisible { get => (bool)GetValue(BackCommandIsVisibleProperty); set => SetValue(BackCommandIsVisibleProperty, value); }
    public bool HomeCommandIsAllowed { get => (bool)GetValue(HomeCommandIsAllowedProperty); set => SetValue(HomeCommandIsAllowedProperty, value); }
    public bool HomeCommandIsVisible { get => (bool)GetValue(HomeCommandIsVisibleProperty); set => SetValue(HomeCommandIsVisibleProperty, value); }
    public bool MenuCommandIsVisible { get => (bool)GetValue(MenuCommandIsVisibleProperty); set => SetValue(MenuCommandIsVisibleProperty, value); }
    public Command InfoCommand { get => (Command)GetValue(InfoCommandProperty); set => SetValue(InfoCommandProperty, value); }
    public bool InfoCommandIsVisible { get => (bool)GetValue(InfoCommandIsVisibleProperty); set => SetValue(InfoCommandIsVisibleProperty, value); }
    public ImageSource InfoCommandImage { get => (ImageSource)GetValue(InfoCommandImageProperty); set => SetValue(InfoCommandImageProperty, value); }
    public Command RefreshCommand { get => (Command)GetValue(RefreshCommandProperty); set => SetValue(RefreshCommandProperty, value); }
    public bool RefreshCommandIsVisible { get => (bool)GetValue(RefreshCommandIsVisibleProperty); set => SetValue(RefreshCommandIsVisibleProperty, value); }
    public View EndLogoView { get => (View)GetValue(EndLogoViewProperty); set => SetValue(EndLogoViewProperty, value); }
    public View EndCornerView { get => (View)GetValue(EndCornerViewProperty); set => SetValue(EndCornerViewProperty, value); }

    /// <summary>
    /// Opens the main menu (whoever receives <see cref="MenuMessage"/> shows it).
    /// </summary>
    public Command MenuCommand { get; }

    /// <summary>
    /// Replaces the main content with the default page; only while <see cref="HomeCommandIsAllowed"/>.
    /// </summary>
    public Command HomeCommand { get; }

    /// <summary>
    /// Hands the back press to the top page of the content navigation, which pops unless the page handles it.
    /// </summary>
    public Command BackCommand { get; }

    /// <summary>
    /// The commands have no can-execute predicate, so they always report as enabled; whether a
    /// button shows is governed only by the matching visibility flags.
    /// </summary>
    public TitleBarViewControl()
    {
        // Sending with no registered recipient does nothing, and the messenger holds recipients
        // weakly, so a menu host must register itself and stay alive to react.
        MenuCommand = new Command(() => WeakReferenceMessenger.Default.Send(new MenuMessage(true)));
        HomeCommand = new Command(() =>
        {
            // The rule is checked when the command runs, not as its can-execute state, so a tap
            // while home is disallowed is simply ignored.
            if (HomeCommandIsAllowed)
            {
                // With no current main page, the null-conditional call skips the whole expression,
                // including building the default page.
                MainPage.CurrentMainPage?.SetContentPage(MainPage.CreateDefaultMainPage());
            }
        });
        BackCommand = new Command(async () =>
        {
            var navigation = MainPage.ContentNavigation;
            // A missing navigation or an empty stack leaves the back press unhandled and nothing
            // happens.
            if (navigation != null && navigation.NavigationStack.Any())
            {
                var lastNav = navigation.NavigationStack.Last();
                // The top page gets first refusal: a true result means it handled the press, and
                // only false leads to a pop.
                if (!lastNav.SendBackButtonPressed())
                    await navigation.TPopAsync();
            }
        });

        HorizontalOptions = LayoutOptions.Fill;
        // The commands are assigned before the template is applied, because as plain get-only
        // properties they raise no change notification that a template reading them later could
        // follow.
        ControlTemplate = new ControlTemplate(typeof(TitleBarViewTemplate));
    }
}
