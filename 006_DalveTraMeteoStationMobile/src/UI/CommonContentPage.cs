using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Localization;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.Resources;

namespace DalveTra.MeteoStation.Mobile.UI
{
    /// <summary>
    /// Page base that installs CommonContentPageLayout as its template and binds the template's
    /// "titleBar" to this page and to the current StatusModel.
    /// </summary>
    public class CommonContentPage : BaseContentPage
    {
        #region Secret

        public event EventHandler Secret;

        #endregion
        #region Options

        public bool AutoNavigationOptions
        {
            get { return (bool)GetValue(AutoNavigationOptionsProperty); }
            set { SetValue(AutoNavigationOptionsProperty, value); }
        }
        public static readonly BindableProperty AutoNavigationOptionsProperty =
            BindableProperty.Create("AutoNavigationOptions", typeof(bool), typeof(CommonContentPage), true, propertyChanged: null);

        public bool ShowTitleBar
        {
            get { return (bool)GetValue(ShowTitleBarProperty); }
            set { SetValue(ShowTitleBarProperty, value); }
        }
        public static readonly BindableProperty ShowTitleBarProperty =
            BindableProperty.Create("ShowTitleBar", typeof(bool), typeof(CommonContentPage), true, propertyChanged: null);
        #endregion
        public CommonContentPage()
        {
            ControlTemplate = new ControlTemplate(typeof(CommonContentPageLayout));
        }
        #region Contracts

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
            // pages from receiving notifications and keeps MessagingCenter from holding a stale
            // subscription after the page leaves the screen.
            MessagingCenter.Subscribe<App, Notification>(this, "MainPage.Notification", ShowNotification);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App, Notification>(this, "MainPage.Notification");
        }

        private void ShowNotification(App sender, Notification notification)
        {
            // Several pages can be subscribed at once during transitions, so only the visible page
            // that is MainPage.CurrentPage raises NotificationReceived; a notification arriving
            // between pages raises nothing.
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

        public CommonContentPage(bool allowRefresh)
            : this()
        {
            // Without allowRefresh both commands stay null, so bindings to them get nothing to
            // execute.
            if (allowRefresh)
            {
                InfoCommand = new Command(async () => { await InvokeInfo(); });
                RefreshCommand = new Command(
                    async (x) => { await InvokeRefresh(x); }, 
                    (x) => { return !IsBusy; });
            }
        }

        protected async Task InvokeInfo()
        {
            // Does nothing unless the page is bound to a StatusModel, which a refresh usually
            // sets.
            if (BindingContext is StatusModel model)
            {
                var service = new NitroCacheService(TokenServiceHelper.SessionToken);
                int count = await service.CountPending();
                if(count > 0)
                {
                    string message = string.Format(
                        count > 1
                            ? Text.Nitro.RecommendationPendingCountPlural
                            : Text.Nitro.RecommendationPendingCountSingular, count);
                    string action = await DisplayActionSheet(message, AppResources.Cancel, 
                        Text.Common.ActionDeletePending, Text.Common.ActionRequestNow);
                    // The chosen button's text is matched against the localized labels, so the
                    // sheet and these comparisons must use the same strings.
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
                        MainPage.CurrentMainPage.InvokeSendPending();
                    }                    
                }
                else
                {
                    // With nothing pending, info falls back to showing the last update time.
                    await DisplayAlert(null, model.LastUpdateText, AppResources.OK);
                }
            }
        }

        protected async Task InvokeRefresh(object parameter)
        {
            StatusModel model;
            try
            {
                // Setting busy before querying disables the refresh command, so a second refresh
                // cannot start while one is running.
                IsBusy = true;
                RefreshCommand.ChangeCanExecute();
                model = await QueryData(parameter);
            }
            catch (Exception e)
            {
                TelemetryServiceHelper.Error(e);
                // Any query failure is logged and replaced by a model carrying a give-up message,
                // so the page still rebinds and refreshes its UI.
                model = new StatusModel
                {
                    Message = AppResources.UnexpectedErrorAPI_GiveUp
                };                
            }
            finally
            {
                // In finally so the command is re-enabled on both success and failure.
                IsBusy = false;
                RefreshCommand.ChangeCanExecute();
            }
            // Setting BindingContext also pushes the model to the title bar through
            // OnBindingContextChanged. The base QueryData returns null, which clears the binding
            // context.
            BindingContext = model;
            await RefreshUI(model, parameter);
        }

        /// <summary>
        /// Derived pages override this to load their status data; exceptions thrown here are caught
        /// by InvokeRefresh.
        /// </summary>
        protected virtual async Task<StatusModel> QueryData(object parameter)
        {
            return null;
        }

        /// <summary>
        /// Called after the new model is bound, with the same parameter the refresh command
        /// received.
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

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The title bar is bound to the page itself so it can reach the page's commands and
            // options.
            if (GetTemplateChild("titleBar") is TitleBar titleBar)
            {
                titleBar.BindingContext = this;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (GetTemplateChild("titleBar") is TitleBar titleBar)
            {
                titleBar.StatusModel = BindingContext as StatusModel;
            }
        }

        #endregion

    }
}
