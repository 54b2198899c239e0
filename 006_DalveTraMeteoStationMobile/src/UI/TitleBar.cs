/*
 * Builds the title strip of a page as one Grid inside this StackLayout. Column 0 holds a
 * navigation button (back, home or hamburger), column 1 the busy spinner and the refresh and info
 * buttons, column 2 the logo under a status header that spans into column 3, and column 3 a
 * horizontal stack exposed as Children. Buttons are created lazily and cached in fields, which the
 * bindable-property callbacks and the messaging-center handlers share; visibility is worked out
 * from RefreshCommand, InfoCommand and StatusModel. The navigation button is chosen once the bar
 * gets a parent, after Build has created the grid, and sync results arrive as messages that are
 * applied on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.UI.Behaviors;
using DalveTra.MeteoStation.Mobile.Views;
using DalveTra.MeteoStation.Mobile.Views.Additional;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
	public class TitleBar : StackLayout
    {
        /// <summary>
        /// Sent when the hamburger button is tapped.
        /// </summary>
        public const string MenuMessage = "TitleBar.Menu";
        /// <summary>
        /// Other code sends this with a bool to force the info button shown or hidden;
        /// OnInfoVisibleChanged handles it.
        /// </summary>
        public const string InfoVisibleMessage = "TitleBar.InfoVisible";

        #region Private fields

        /// <summary>
        /// The GetButton methods fill these on first use. A null field means the button has not
        /// been created yet, or was removed in manual mode, so the next add creates a new one.
        /// </summary>
        private NavigationButton btnHamburger, btnHome, btnBack, btnRefresh, btnInfo;
        private Image imageLogo;
        private StatusHeader statusHeader;
        private ActivityIndicator activityIndicator;
        private Grid grid;
        private ScrollableStackLayout stack;
        /// <summary>
        /// Lets the status header cover columns 2 and 3, while its right margin keeps the last
        /// DefaultWidth of column 3 clear.
        /// </summary>
        private const int StatusHeaderColumnSpan = 2;

        #endregion

        #region BindableProperties

        /// <summary>
        /// These are plain properties, not bindable ones. They are read only when
        /// BuildNavigationOptions runs, so a later change has no effect until it runs again.
        /// </summary>
        public bool AllowHomeButton { get; set; } = false;

        public bool ShowHamburgerButton { get; set; } = false;

        public bool ShowHomeButton { get; set; } = false;

        public bool ShowBackButton { get; set; } = false;

        /// <summary>
        /// When true, the left button follows the navigation stack; when false, ShowBackButton,
        /// ShowHamburgerButton and ShowHomeButton decide it. Every change reruns
        /// BuildNavigationOptions.
        /// </summary>
        public bool AutoNavigationOptions
        {
            get { return (bool)GetValue(AutoNavigationOptionsProperty); }
            set { SetValue(AutoNavigationOptionsProperty, value); }
        }
        public static readonly BindableProperty AutoNavigationOptionsProperty = BindableProperty.Create(nameof(AutoNavigationOptions), typeof(bool), typeof(TitleBar), propertyChanged: (sender, oldValue, newValue) => { (sender as TitleBar)?.BuildNavigationOptions(); });

        public StatusModel StatusModel
        {
            get { return (StatusModel)GetValue(StatusModelProperty); }
            set { SetValue(StatusModelProperty, value); }
        }
        /// <summary>
        /// A change creates the info button if it is missing and rechecks the visibility of both
        /// status buttons.
        /// </summary>
        public static readonly BindableProperty StatusModelProperty = BindableProperty.Create(nameof(StatusModel), typeof(StatusModel), typeof(TitleBar), propertyChanged: StatusModelChanged);

        public Command RefreshCommand
        {
            get { return (Command)GetValue(RefreshCommandProperty); }
            set { SetValue(RefreshCommandProperty, value); }
        }
        /// <summary>
        /// The first set creates the refresh button; it shows only while StatusModel reports no
        /// success.
        /// </summary>
        public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create(nameof(RefreshCommand), typeof(Command), typeof(TitleBar), propertyChanged: RefreshCommandChanged);

        public Command InfoCommand
        {
            get { return (Command)GetValue(InfoCommandProperty); }
            set { SetValue(InfoCommandProperty, value); }
        }
        public static readonly BindableProperty InfoCommandProperty = BindableProperty.Create(nameof(InfoCommand), typeof(Command), typeof(TitleBar), propertyChanged: InfoCommandChanged);

        /// <summary>
        /// Shows the activity indicator
        /// </summary>
        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(propertyName: nameof(IsBusy), typeof(bool), typeof(TitleBar), null, BindingMode.OneWay);

        /// <summary>
        /// Hides StackLayout.Children, so views added through it go into the column 3 stack instead
        /// of beside the grid. The constructor uses base.Children to add the grid itself.
        /// </summary>
        public IList<View> Children => stack.Children;

        #endregion

        public TitleBar()
        {
            // This fires the AutoNavigationOptions callback before Build runs, but
            // BuildNavigationOptions returns early because grid is still null; the real button
            // choice happens in OnParentSet.
            AutoNavigationOptions = true;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            HeightRequest = NavigationButton.DefaultHeight;
            // Both subscriptions are keyed on this instance, and the handlers marshal their work
            // to the main thread.
            MessagingCenter.Subscribe(this, "MainPage.SyncComplete", (MainPage sender, StatusModel status) => OnSyncComplete(sender, status));
            MessagingCenter.Subscribe(this, InfoVisibleMessage, (object _, bool visible) => OnInfoVisibleChanged(_, visible));
            Build();
            base.Children.Add(grid);
        }

        /// <summary>
        /// Shows the sync message briefly. On success the online path may swap info for refresh; on
        /// failure the info button is forced visible, which still needs InfoCommand and StatusModel
        /// to be set.
        /// </summary>
        private void OnSyncComplete(MainPage sender, StatusModel status)
        {
			Device.BeginInvokeOnMainThread(() =>
			{
                statusHeader.BlinkTemporary(status.Message, null);
				if (status.Success)
					OnOnline(sender);
				else
					OnInfoVisibleChanged(null, true);
			});
        }

        /// <summary>
        /// Acts only when the current status is expired. It hides info, reapplies RefreshCommand
        /// (creating the refresh button if missing) and then shows refresh even if
        /// StatusModel.Success is true, overriding UpdateRefreshButtonVisible.
        /// </summary>
        private void OnOnline(MainPage sender)
        {
			Device.BeginInvokeOnMainThread(() =>
			{
				if (StatusModel?.IsExpired == true)
				{
					if (btnInfo != null && btnInfo.IsVisible)
						btnInfo.IsVisible = false;

					if (RefreshCommand != null)
					{
                        RefreshCommandChanged(this, RefreshCommand);
						btnRefresh.IsVisible = true;
					}
				}
			});
        }

        /// <summary>
        /// The visible flag replaces the expired/pending test in UpdateInfoButtonVisible, but the
        /// Command and StatusModel checks still apply.
        /// </summary>
        private void OnInfoVisibleChanged(object sender, bool visible)
        {
			Device.BeginInvokeOnMainThread(() =>
			{
				UpdateInfoButtonVisible(this, visible);
			});
        }

		#region Build UI

		private void Build()
        {
			grid = new Grid();
			grid.HorizontalOptions = LayoutOptions.FillAndExpand;
			grid.VerticalOptions = LayoutOptions.FillAndExpand;
            grid.ColumnSpacing = 0;
			grid.ColumnDefinitions = new ColumnDefinitionCollection();
			// Two button-width columns, then a star column for the logo and header, then a
			// double-width column for the custom stack.
			grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = NavigationButton.DefaultWidth } );
			grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = NavigationButton.DefaultWidth } );
			grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = NavigationButton.DefaultWidth * 2 });
			grid.RowDefinitions = new RowDefinitionCollection();
			grid.RowDefinitions.Add(new RowDefinition() { Height = NavigationButton.DefaultHeight } );

			activityIndicator = new ActivityIndicator();
			activityIndicator.HorizontalOptions = LayoutOptions.Center;
			activityIndicator.VerticalOptions = LayoutOptions.Center;
			activityIndicator.HeightRequest = 32;
			activityIndicator.WidthRequest = 32;
			activityIndicator.Opacity = 0.5;
			// Both the spinner's visibility and its running state follow IsBusy. It shares column
			// 1 with the refresh and info buttons, which are added to the grid later.
			activityIndicator.SetBinding(IsVisibleProperty, new Binding(nameof(IsBusy), BindingMode.Default, source: this));
			activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(IsBusy), BindingMode.Default, source: this));
			grid.Children.Add(activityIndicator, 1, 0);

            stack = new ScrollableStackLayout();
            stack.HorizontalOptions = LayoutOptions.EndAndExpand;
            grid.VerticalOptions = LayoutOptions.FillAndExpand;
            stack.Orientation = StackOrientation.Horizontal;
            grid.Children.Add(stack, 3, 0);

            imageLogo = new Image();
            imageLogo.HorizontalOptions = LayoutOptions.Center;
            imageLogo.VerticalOptions = LayoutOptions.Center;
            imageLogo.Source = ImageSource.FromFile("navlogo_nitro.png");
            // The negative horizontal margins let the logo extend 5 units past its column on each
            // side.
            imageLogo.Margin = new Thickness(-5, 0, -5, 0);
			grid.Children.Add(imageLogo, 2, 0);

            statusHeader = new StatusHeader();
			statusHeader.HorizontalOptions = LayoutOptions.FillAndExpand;
			statusHeader.VerticalOptions = LayoutOptions.FillAndExpand;
            statusHeader.Margin = new Thickness(0, 0, NavigationButton.DefaultWidth, 0);
			grid.Children.Add(statusHeader, 2, 0);
            Grid.SetColumnSpan(statusHeader, StatusHeaderColumnSpan);
		}

		private NavigationButton GetButtonHamburger()
		{
			if (btnHamburger == null)
			{
				btnHamburger = new NavigationButton();
                // The icon is drawn as a single character of button text, and the other button
                // getters work the same way.
                btnHamburger.Text = "\uF0C9";
				btnHamburger.Clicked += BtnHamburger_Clicked;
			}
			return btnHamburger;
		}

		private NavigationButton GetButtonHome()
		{
			if (btnHome == null)
			{
				btnHome = new NavigationButton();
                btnHome.Text = "\uF015";
				btnHome.Clicked += BtnHome_Clicked;
			}
			return btnHome;
		}

        private NavigationButton GetButtonBack()
        {
            if (btnBack == null)
            {
                btnBack = new NavigationButton();
                btnBack.Text = "\uF053";
                btnBack.Clicked += BtnBack_Clicked;
            }
            return btnBack;
        }

        /// <summary>
        /// Unlike the other getters, a cached refresh button has the current RefreshCommand
        /// reapplied and its visibility recomputed. This does not recurse, because
        /// RefreshCommandChanged calls back here only when btnRefresh is null. The button acts
        /// through its Command, since no Clicked handler is attached.
        /// </summary>
        private NavigationButton GetButtonRefresh()
        {
            if (btnRefresh == null)
			{
                btnRefresh = new NavigationButton();
                btnRefresh.Text = "\uF01E";
			}
            else
                RefreshCommandChanged(this, RefreshCommand);
            return btnRefresh;
        }

        private NavigationButton GetButtonInfo()
        {
            if (btnInfo == null)
            {
                btnInfo = new NavigationButton();
                // Android and iOS show a platform image with no text; every other platform falls
                // back to a text glyph.
                if (Device.RuntimePlatform == Device.Android)
                {
					btnInfo.Image = (FileImageSource)"connection_offline_android";
                    btnInfo.Text = null;
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
					btnInfo.Image = (FileImageSource)"connection_offline_ios";
                    btnInfo.Text = null;
                }
                else
                {
                    btnInfo.Image = null;
                    btnInfo.Text = "\uF05A";
                }
            }
            else
				RefreshCommandChanged(this, RefreshCommand);
            return btnInfo;
        }
        
        /// <summary>
        /// The top modal page, if there is one, gets the first chance to handle back; otherwise the
        /// top page of the navigation stack does. The page is popped only when
        /// SendBackButtonPressed returns false, and when both stacks are empty nothing happens.
        /// </summary>
        private async void BtnBack_Clicked(object sender, EventArgs e)
        {
            if (Navigation.ModalStack.Any())
			{
				if (!Navigation.ModalStack.Last().SendBackButtonPressed())
                	await Navigation.PopModalAsync();
			}
			else if (Navigation.NavigationStack.Any() && !Navigation.NavigationStack.Last().SendBackButtonPressed())
                await Navigation.TPopAsync();
        }

		private void BtnHamburger_Clicked(object sender, EventArgs e)
        {
			// This only broadcasts; the subscribers to MenuMessage decide what happens.
			MessagingCenter.Send<TitleBar>(this, MenuMessage);
        }

		private async void BtnHome_Clicked(object sender, EventArgs e)
        {
			MainPage.CurrentMainPage.SetContentPage(MainPage.CreateDefaultMainPage());
        }
		#endregion

		#region TitleBar Button Builders

		/// <summary>
		/// Picks the left button once the bar is attached, when the grid exists. Detaching, which
		/// leaves Parent null, leaves the buttons as they are.
		/// </summary>
		protected override void OnParentSet()
		{
			base.OnParentSet();
			if (Parent == null)
				return;
			BuildNavigationOptions();
		}

		/// <summary>
		/// Auto mode adds one left button: back when MainPage.ContentNavigation has pages,
		/// otherwise home if AllowHomeButton, otherwise hamburger. With no ContentNavigation, only
		/// home can appear. Manual mode handles each flag on its own, either adding the button or
		/// removing it from the grid and clearing its field. All three buttons go into column 0.
		/// </summary>
		private void BuildNavigationOptions()
		{
			if (grid?.Children == null)
				return;

            if (AutoNavigationOptions)
			{
                if (MainPage.ContentNavigation != null)
				{
					if (MainPage.ContentNavigation.NavigationStack.Any())
						AddButtonBack();
					else if (AllowHomeButton)
						AddButtonHome();
					else
						AddButtonHamburger();
				}
                else if (AllowHomeButton)
					AddButtonHome();
			}
			else
			{
				if (ShowBackButton)
					AddButtonBack();
				else if (btnBack != null)
				{
					grid.Children.Remove(btnBack);
					btnBack = null;
				}

				if (ShowHamburgerButton)
					AddButtonHamburger();
				else if (btnHamburger != null)
				{
					grid.Children.Remove(btnHamburger);
					btnHamburger = null;
				}

				if (ShowHomeButton)
					AddButtonHome();
				else if (btnHome != null)
				{
					grid.Children.Remove(btnHome);
					btnHome = null;
				}
			}
		}

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Passes the bar's binding context on to the status header explicitly.
            statusHeader.BindingContext = BindingContext;
        }

		/// <summary>
		/// The left buttons use column 0 of the single row; refresh and info use column 1.
		/// </summary>
		private void AddButtonBack()
		{
			grid.Children.Add(GetButtonBack(), 0, 0);
		}

		private void AddButtonHamburger()
		{
			grid.Children.Add(GetButtonHamburger(), 0, 0);
		}

		private void AddButtonHome()
		{
			grid.Children.Add(GetButtonHome(), 0, 0);
		}

		private void AddButtonRefresh()
		{
			grid.Children.Add(GetButtonRefresh(), 1, 0);
		}

		private void AddButtonInfo()
		{
			grid.Children.Add(GetButtonInfo(), 1, 0);
		}

        /// <summary>
        /// This is the BindableProperty callback; it forwards to the overload that instance code
        /// also calls.
        /// </summary>
        private static void RefreshCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            RefreshCommandChanged(bindable as TitleBar, newValue);
        }

		/// <summary>
		/// Creates the refresh button on demand, then assigns the command (a value that is not a
		/// Command becomes null) and recomputes visibility.
		/// </summary>
		private static void RefreshCommandChanged(TitleBar titleBar, object newValue)
        {
            var command = newValue as Command;
			if(titleBar != null)
			{
                if(titleBar.btnRefresh == null)
				   titleBar.AddButtonRefresh();
                if(titleBar.btnRefresh != null)
                {
					titleBar.btnRefresh.Command = command;
					UpdateRefreshButtonVisible(titleBar);
                }
			}
        }
        private static void InfoCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            InfoCommandChanged(bindable as TitleBar, newValue);
        }

        /// <summary>
        /// Follows the same pattern for the info button, so a null or non-Command value clears the
        /// command and hides the button.
        /// </summary>
        private static void InfoCommandChanged(TitleBar titleBar, object newValue)
        {
            var command = newValue as Command;
            if (titleBar != null)
            {
                if (titleBar.btnInfo == null)
                    titleBar.AddButtonInfo();
                if (titleBar.btnInfo != null)
                {
					titleBar.btnInfo.Command = command;
					UpdateInfoButtonVisible(titleBar);
                }
            }
        }

        /// <summary>
        /// The info button is created even when the new value is null, but visibility is recomputed
        /// only for a non-null StatusModel, so clearing the model leaves both buttons as they were.
        /// </summary>
        private static void StatusModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
			var titleBar = bindable as TitleBar;
			if (titleBar != null)
			{
				if (titleBar.btnInfo == null)
					titleBar.AddButtonInfo();
				
				if(newValue is StatusModel)
                {
                    if (titleBar.btnInfo != null)
                        UpdateInfoButtonVisible(titleBar);
                    if (titleBar.btnRefresh != null)
                        UpdateRefreshButtonVisible(titleBar);
                }
			}
			
        }

        /// <summary>
        /// Refresh shows only with a command and a status that is not Success. For example, Command
        /// set and Success false makes it visible; StatusModel null hides it.
        /// </summary>
        private static void UpdateRefreshButtonVisible(TitleBar titleBar)
        {
            titleBar.btnRefresh.IsVisible = titleBar.btnRefresh.Command != null && titleBar.StatusModel != null && !titleBar.StatusModel.Success;
        }

        /// <summary>
        /// Info shows only when both a command and a status are set. After that, the visible flag
        /// decides if one is given, and otherwise IsExpired or IsPending does. For example, visible
        /// null with IsPending true shows it, while visible false hides it regardless.
        /// </summary>
        private static void UpdateInfoButtonVisible(TitleBar titleBar, System.Nullable<bool> visible = null)
        {
			if (titleBar.btnInfo != null)
                titleBar.btnInfo.IsVisible = titleBar.btnInfo.Command != null && titleBar.StatusModel != null && (visible ?? (titleBar.StatusModel.IsExpired || titleBar.StatusModel.IsPending));
        }

        #endregion
    }
}
