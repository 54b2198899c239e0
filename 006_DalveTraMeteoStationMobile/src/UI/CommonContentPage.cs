/*
 * Serves as a base page that wraps its content in a CommonContentPageLayout template and exposes
 * bindable options that the template's title bar binds to. Once the template is applied, the title
 * bar receives the page itself as its binding context. Whenever the page's binding context
 * changes, the title bar also receives it as a StatusModel. While the page is on screen it listens
 * for Notification messages and passes them on to subscribers, but only when it is the current
 * page. Pages built with refresh support get info and refresh commands. Refresh runs the
 * overridable QueryData, replaces the binding context with the result and then calls RefreshUI.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;
using CommunityToolkit.Mvvm.Messaging;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Localization;
using Text = DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.Resources;

namespace DalveTra.MeteoStation.Mobile.UI
{
    /// <summary>
    /// Base for pages that show a title bar over status data. Derived pages supply data through
    /// QueryData, update their views in RefreshUI and release resources in CleanUp.
    /// </summary>
    public class CommonContentPage : BaseContentPage
    {
        #region Secret

        /// <summary>
        /// Raised only through InvokeSecret, which is internal, so only code inside this assembly
        /// can fire it.
        /// </summary>
        public event EventHandler Secret;

        #endregion
        #region Options

        /// <summary>
        /// Defaults to true and has no change callback, so it has an effect only where other code
        /// reads its value.
        /// </summary>
        public bool AutoNavigationOptions
        {
            get { return (bool)GetValue(AutoNavigationOptionsProperty); }
            set { SetValue(AutoNavigationOptionsProperty, value); }
        }
        public static readonly BindableProperty AutoNavigationOptionsProperty =
            BindableProperty.Create("AutoNavigationOptions", typeof(bool), typeof(CommonContentPage), true, propertyChanged: null);

        /// <summary>
        /// Defaults to true and is a separate property from TitleBarIsVisible; setting one does not
        /// change the other.
        /// </summary>
        public bool ShowTitleBar
        {
            get { return (bool)GetValue(ShowTitleBarProperty); }
            set { SetValue(ShowTitleBarProperty, value); }
        }
        public static readonly BindableProperty ShowTitleBarProperty =
            BindableProperty.Create("ShowTitleBar", typeof(bool), typeof(CommonContentPage), true, propertyChanged: null);

        /// <summary>
        /// The title bar offers the main menu (bound by CommonContentPageLayout).
        /// </summary>
        public bool MenuCommandIsVisible
        {
            get { return (bool)GetValue(MenuCommandIsVisibleProperty); }
            set { SetValue(MenuCommandIsVisibleProperty, value); }
        }
        public static readonly BindableProperty MenuCommandIsVisibleProperty =
            BindableProperty.Create("MenuCommandIsVisible", typeof(bool), typeof(CommonContentPage), true, propertyChanged: null);

        /// <summary>
        /// The page shows its title bar (bound by CommonContentPageLayout).
        /// </summary>
        public bool TitleBarIsVisible
        {
            get { return (bool)GetValue(TitleBarIsVisibleProperty); }
            set { SetValue(TitleBarIsVisibleProperty, value); }
        }
        public static readonly BindableProperty TitleBarIsVisibleProperty =
            BindableProperty.Create("TitleBarIsVisible", typeof(bool), typeof(CommonContentPage), true, propertyChanged: null);

        /// <summary>
        /// The title bar offers going back.
        /// </summary>
        public bool BackCommandIsVisible
        {
            get { return (bool)GetValue(BackCommandIsVisibleProperty); }
            set { SetValue(BackCommandIsVisibleProperty, value); }
        }
        public static readonly BindableProperty BackCommandIsVisibleProperty =
            BindableProperty.Create("BackCommandIsVisible", typeof(bool), typeof(CommonContentPage), false, propertyChanged: null);

        /// <summary>
        /// The title bar offers going to the start page.
        /// </summary>
        public bool HomeCommandIsVisible
        {
            get { return (bool)GetValue(HomeCommandIsVisibleProperty); }
            set { SetValue(HomeCommandIsVisibleProperty, value); }
        }
        public static readonly BindableProperty HomeCommandIsVisibleProperty =
            BindableProperty.Create("HomeCommandIsVisible", typeof(bool), typeof(CommonContentPage), false, propertyChanged: null);

        /// <summary>
        /// Going to the start page is allowed from this page.
        /// </summary>
        public bool HomeCommandIsAllowed
        {
            get { return (bool)GetValue(HomeCommandIsAllowedProperty); }
            set { SetValue(HomeCommandIsAllowedProperty, value); }
        }
        public static readonly BindableProperty HomeCommandIsAllowedProperty =
            BindableProperty.Create("HomeCommandIsAllowed", typeof(bool), typeof(CommonContentPage), false, propertyChanged: null);

        /// <summary>
        /// The title bar shows the info button (with InfoCommand).
        /// </summary>
        public bool InfoCommandIsVisible
        {
            get { return (bool)GetValue(InfoCommandIsVisibleProperty); }
            set { SetValue(InfoCommandIsVisibleProperty, value); }
        }
        public static readonly BindableProperty InfoCommandIsVisibleProperty =
            BindableProperty.Create("InfoCommandIsVisible", typeof(bool), typeof(CommonContentPage), false, propertyChanged: null);

        /// <summary>
        /// The title bar shows the refresh button (with RefreshCommand).
        /// </summary>
        public bool RefreshCommandIsVisible
        {
            get { return (bool)GetValue(RefreshCommandIsVisibleProperty); }
            set { SetValue(RefreshCommandIsVisibleProperty, value); }
        }
        public static readonly BindableProperty RefreshCommandIsVisibleProperty =
            BindableProperty.Create("RefreshCommandIsVisible", typeof(bool), typeof(CommonContentPage), false, propertyChanged: null);

        /// <summary>
        /// Data loads in the background: the title bar shows a small busy indicator.
        /// </summary>
        public bool IsBusyBackground
        {
            get { return (bool)GetValue(IsBusyBackgroundProperty); }
            set { SetValue(IsBusyBackgroundProperty, value); }
        }
        public static readonly BindableProperty IsBusyBackgroundProperty =
            BindableProperty.Create("IsBusyBackground", typeof(bool), typeof(CommonContentPage), false, propertyChanged: null);

        /// <summary>
        /// The page waits for data: the page shows its busy state (IsBusy).
        /// </summary>
        public bool IsBusyForeground
        {
            get { return (bool)GetValue(IsBusyForegroundProperty); }
            set { SetValue(IsBusyForegroundProperty, value); }
        }
        /// <summary>
        /// The change callback copies the new value into Page.IsBusy, so setting this also raises
        /// the page's standard busy state. The copy runs in one direction only: setting IsBusy
        /// directly, as InvokeRefresh does, leaves this property unchanged.
        /// </summary>
        public static readonly BindableProperty IsBusyForegroundProperty =
            BindableProperty.Create("IsBusyForeground", typeof(bool), typeof(CommonContentPage), false, propertyChanged: (b, o, n) => ((CommonContentPage)b).IsBusy = (bool)n);

        /// <summary>
        /// A view at the end of the title bar, before the corner view.
        /// </summary>
        public View EndLogoView
        {
            get { return (View)GetValue(EndLogoViewProperty); }
            set { SetValue(EndLogoViewProperty, value); }
        }
        public static readonly BindableProperty EndLogoViewProperty =
            BindableProperty.Create("EndLogoView", typeof(View), typeof(CommonContentPage), null, propertyChanged: null);

        /// <summary>
        /// A view in the end corner of the title bar (for example a page command).
        /// </summary>
        public View EndCornerView
        {
            get { return (View)GetValue(EndCornerViewProperty); }
            set { SetValue(EndCornerViewProperty, value); }
        }
        public static readonly BindableProperty EndCornerViewProperty =
            BindableProperty.Create("EndCornerView", typeof(View), typeof(CommonContentPage), null, propertyChanged: null);

        /// <summary>
        /// The page shows the header made from HeaderControlTemplate.
        /// </summary>
        public bool ShowHeader
        {
            get { return (bool)GetValue(ShowHeaderProperty); }
            set { SetValue(ShowHeaderProperty, value); }
        }
        public static readonly BindableProperty ShowHeaderProperty =
            BindableProperty.Create("ShowHeader", typeof(bool), typeof(CommonContentPage), false, propertyChanged: null);

        /// <summary>
        /// The height of the header.
        /// </summary>
        public double HeaderHeight
        {
            get { return (double)GetValue(HeaderHeightProperty); }
            set { SetValue(HeaderHeightProperty, value); }
        }
        /// <summary>
        /// Defaults to 160 device-independent units whenever a page does not set it.
        /// </summary>
        public static readonly BindableProperty HeaderHeightProperty =
            BindableProperty.Create("HeaderHeight", typeof(double), typeof(CommonContentPage), 160d, propertyChanged: null);

        /// <summary>
        /// The template of the page header, shown under the title bar.
        /// </summary>
        public ControlTemplate HeaderControlTemplate
        {
            get { return (ControlTemplate)GetValue(HeaderControlTemplateProperty); }
            set { SetValue(HeaderControlTemplateProperty, value); }
        }
        public static readonly BindableProperty HeaderControlTemplateProperty =
            BindableProperty.Create("HeaderControlTemplate", typeof(ControlTemplate), typeof(CommonContentPage), null, propertyChanged: null);
        #endregion
        public CommonContentPage()
        {
            // Setting the template in the constructor means OnApplyTemplate can find the
            // "titleBar" child. Closed comes from the base page and routes to CleanUp, so a
            // derived page never has to subscribe to it itself.
            ControlTemplate = new ControlTemplate(typeof(CommonContentPageLayout));
            Closed += (sender, e) => CleanUp();
        }

        /// <summary>
        /// Runs once the page has left the navigation (Closed); derived pages release their list
        /// handlers and views here.
        /// </summary>
        protected virtual void CleanUp()
        {
        }
        #region Contracts

        /// <summary>
        /// Raises Secret with this page as sender; nothing happens when there are no subscribers.
        /// </summary>
        internal void InvokeSecret()
        {
            Secret?.Invoke(this, EventArgs.Empty);
        }
        #endregion
        #region Notification

        public event NotificationEventHandler NotificationReceived;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribing only while visible, and unsubscribing in OnDisappearing, keeps hidden
            // pages from receiving notifications and keeps the messenger from holding a stale
            // subscription after the page leaves the screen.
            WeakReferenceMessenger.Default.Register<CommonContentPage, Notification>(this, (r, n) => r.ShowNotification((App)Application.Current, n));
        }

        /// <summary>
        /// Unregisters the Notification subscription added in OnAppearing, so each appear and
        /// disappear pair leaves at most one registration.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            WeakReferenceMessenger.Default.Unregister<Notification>(this);
        }

        /// <summary>
        /// Passes a notification on only when the page is visible and is the page
        /// MainPage.CurrentPage returns. A page still registered during a navigation transition
        /// therefore drops the message instead of raising NotificationReceived.
        /// </summary>
        private void ShowNotification(App sender, Notification notification)
        {
            if (IsVisible && this == MainPage.CurrentPage)
            {
                NotificationReceived?.Invoke(this, new NotificationEventArgs(notification));
            }
        }

        #endregion
        #region Commands

        public Command InfoCommand
        {
            get { return (Command)GetValue(InfoCommandProperty); }
            set { SetValue(InfoCommandProperty, value); }
        }
        public static readonly BindableProperty InfoCommandProperty =
            BindableProperty.Create("InfoCommand", typeof(Command), typeof(CommonContentPage), null);

        public Command RefreshCommand
        {
            get { return (Command)GetValue(RefreshCommandProperty); }
            set { SetValue(RefreshCommandProperty, value); }
        }
        public static readonly BindableProperty RefreshCommandProperty =
            BindableProperty.Create("RefreshCommand", typeof(Command), typeof(CommonContentPage), null);

        /// <summary>
        /// Chains to the parameterless constructor first, so the template and the Closed hookup are
        /// in place before the commands exist. When allowRefresh is false, both InfoCommand and
        /// RefreshCommand stay null. The refresh command can run only while IsBusy is false, and
        /// that check is re-read only when ChangeCanExecute is called.
        /// </summary>
        public CommonContentPage(bool allowRefresh)
            : this()
        {
            if (allowRefresh)
            {
                InfoCommand = new Command(async () => { await InvokeInfo(); });
                RefreshCommand = new Command(
                    async (x) => { await InvokeRefresh(x); }, 
                    (x) => { return !IsBusy; });
            }
        }

        /// <summary>
        /// Does nothing unless the binding context is a StatusModel. Each call creates its own
        /// NitroCacheService using the current session token.
        /// </summary>
        protected async Task InvokeInfo()
        {
            if (BindingContext is StatusModel model)
            {
                var service = new NitroCacheService(TokenServiceHelper.SessionToken);
                int count = await service.CountPending();
                // When items are pending, the user chooses what to do with them. For example, a
                // count of 1 picks the singular text and a count of 3 picks the plural text,
                // formatted with 3.
                if(count > 0)
                {
                    string message = string.Format(
                        count > 1
                            ? Text.Nitro.RecommendationPendingCountPlural
                            : Text.Nitro.RecommendationPendingCountSingular, count);
                    string action = await DisplayActionSheet(message, AppResources.Cancel, 
                        Text.Common.ActionDeletePending, Text.Common.ActionRequestNow);
                    // Deleting requires a second confirmation, while sending runs straight away.
                    // Cancel, or dismissing the sheet, matches neither action, so nothing happens.
                    if (action == Text.Common.ActionDeletePending)
                    {
                        bool confirmation = await DisplayAlert(Text.Common.ActionDeletePending,
                            Text.Common.AskAreYouSure, Text.Common.Yes, Text.Common.No);
                        if(confirmation)
                        {
                            await service.DeletePending();
                        }
                    }
                    else if (action == Text.Common.ActionRequestNow)
                    {
                        await service.SendPending();
                    }                    
                }
                else
                {
                    // When nothing is pending, shows the "last updated" label and the model's
                    // timestamp on separate lines. The timestamp is converted to local time and
                    // formatted with the short date and time pattern "g".
                    await DisplayAlert(null, string.Join(Environment.NewLine, Text.Common.LastUpdated, model.TimeStamp.ToLocalTime().ToString("g")), AppResources.OK);
                }
            }
        }

        /// <summary>
        /// Runs the refresh in a fixed order: mark the page busy, fetch data, clear the busy state,
        /// publish the result, then update the views. It always ends with a model to show, even
        /// after a failure.
        /// </summary>
        protected async Task InvokeRefresh(object parameter)
        {
            StatusModel model;
            try
            {
                // IsBusy has to be set before ChangeCanExecute, so the refresh button re-reads a
                // false CanExecute and stays disabled while the query runs.
                IsBusy = true;
                RefreshCommand.ChangeCanExecute();
                model = await QueryData(parameter);
            }
            catch (Exception e)
            {
                // Any exception from QueryData is logged and replaced by a model that carries only
                // an error message. As a result, RefreshUI still runs and can show that message.
                TelemetryServiceHelper.Error(e);
                model = new StatusModel
                {
                    Message = AppResources.UnexpectedErrorAPI_GiveUp
                };                
            }
            finally
            {
                // Runs on success and on failure alike, so the refresh command always becomes
                // available again.
                IsBusy = false;
                RefreshCommand.ChangeCanExecute();
            }
            // Assigning the binding context triggers OnBindingContextChanged, which hands the
            // model to the title bar before RefreshUI runs. If QueryData returns null, as the base
            // version does, the binding context becomes null.
            BindingContext = model;
            await RefreshUI(model, parameter);
        }

        /// <summary>
        /// Base version returns null. Derived pages override it to load their StatusModel, using
        /// the parameter passed to the refresh command.
        /// </summary>
        protected virtual async Task<StatusModel> QueryData(object parameter)
        {
            return null;
        }

        /// <summary>
        /// Called after the new model has become the binding context. The base version does
        /// nothing.
        /// </summary>
        protected virtual async Task RefreshUI(StatusModel model, object parameter)
        {
        }

        #endregion
        #region StatusModel

        public static readonly BindableProperty StatusModelProperty =
            BindableProperty.Create("StatusModel", typeof(StatusModel), typeof(CommonContentPage), null);

        #endregion
        #region Overrides

        /// <summary>
        /// Giving the title bar the page as its binding context lets its bindings read the page's
        /// option, command and view properties.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (GetTemplateChild("titleBar") is TitleBar titleBar)
            {
                titleBar.BindingContext = this;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Hands the new binding context to the title bar, or null when it is not a
            // StatusModel. If the template has no "titleBar" child, the type check fails and
            // nothing is passed on.
            if (GetTemplateChild("titleBar") is TitleBar titleBar)
            {
                titleBar.StatusModel = BindingContext as StatusModel;
            }
        }

        #endregion

    }
}
