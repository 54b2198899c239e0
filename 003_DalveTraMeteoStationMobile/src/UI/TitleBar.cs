/*
 * Builds a title bar control as a one-row grid with four columns: a navigation button slot, a slot
 * shared by a busy spinner and the refresh and info buttons, a logo with a status header drawn
 * over it, and an end stack. The command and StatusModel bindable properties decide whether the
 * refresh and info buttons exist and whether they show. Setting a command creates its button and
 * adds it to the grid if it does not exist yet, and the visibility helpers read StatusModel's
 * Success, IsExpired and IsPending. Messages from WeakReferenceMessenger are moved to the main
 * thread before they touch any button. The constructor calls Build before setting
 * AutoNavigationOptions, so the grid exists when that property's callback runs.
 */
using CommunityToolkit.Mvvm.Messaging;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Messages;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class TitleBar : ContentView
    {
        #region Properties

        public static class Messages
        {
            // TitleBar Messages
            public const string Menu = "TitleBar.Menu";
            public const string InfoVisible = "TitleBar.InfoVisible";
            public const string EnableRefresh = "TitleBar.EnableRefresh";
        }

        /// <summary>
        /// Column span given to the status header in Build; with 1 it stays inside the star-sized
        /// logo column.
        /// </summary>
        public const int StatusHeaderColumnSpan = 1;

        public static readonly BindableProperty EndCornerViewProperty = BindableProperty.Create("EndCornerView", typeof(View), typeof(TitleBar), default(View), BindingMode.OneWay);
        public static readonly BindableProperty EndLogoViewProperty = BindableProperty.Create("EndLogoView", typeof(View), typeof(TitleBar), default(View), BindingMode.OneWay);
        /// <summary>
        /// Each change re-runs BuildNavigationOptions, which returns early until Build has created
        /// the grid.
        /// </summary>
        public static readonly BindableProperty AutoNavigationOptionsProperty = BindableProperty.Create("AutoNavigationOptions", typeof(bool), typeof(TitleBar), null, BindingMode.OneWay, propertyChanged: (sender, oldValue, newValue) => (sender as TitleBar)?.BuildNavigationOptions());
        public static readonly BindableProperty StatusModelProperty = BindableProperty.Create("StatusModel", typeof(StatusModel), typeof(TitleBar), default(StatusModel), BindingMode.OneWay, propertyChanged: StatusModelChanged);
        public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create("RefreshCommand", typeof(Command), typeof(TitleBar), default(Command), BindingMode.OneWay, propertyChanged: RefreshCommandChanged);
        public static readonly BindableProperty InfoCommandProperty = BindableProperty.Create("InfoCommand", typeof(Command), typeof(TitleBar), default(Command), BindingMode.OneWay, propertyChanged: InfoCommandChanged);
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create("IsBusy", typeof(bool), typeof(TitleBar), null, BindingMode.OneWay);

        /// <summary>
        /// These are plain properties, not bindable ones, so changing them does not rebuild the
        /// buttons by itself; BuildNavigationOptions reads them only when a parent is set or
        /// AutoNavigationOptions changes.
        /// </summary>
        public bool AllowHomeButton { get; set; }
        public bool ShowHamburgerButton { get; set; }
        public bool ShowHomeButton { get; set; }
        public bool ShowBackButton { get; set; }

        public View EndCornerView
        {
            get => (View)GetValue(EndCornerViewProperty);
            set => SetValue(EndCornerViewProperty, value);
        }

        public View EndLogoView
        {
            get => (View)GetValue(EndLogoViewProperty);
            set => SetValue(EndLogoViewProperty, value);
        }

        public bool AutoNavigationOptions
        {
            get => (bool)GetValue(AutoNavigationOptionsProperty);
            set => SetValue(AutoNavigationOptionsProperty, value);
        }

        public StatusModel StatusModel
        {
            get => (StatusModel)GetValue(StatusModelProperty);
            set => SetValue(StatusModelProperty, value);
        }

        public Command RefreshCommand
        {
            get => (Command)GetValue(RefreshCommandProperty);
            set => SetValue(RefreshCommandProperty, value);
        }

        public Command InfoCommand
        {
            get => (Command)GetValue(InfoCommandProperty);
            set => SetValue(InfoCommandProperty, value);
        }

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        /// <summary>
        /// The button fields stay null until a GetButton method first creates them.
        /// BuildNavigationOptions sets some back to null after removing them, so a later call
        /// builds a fresh button with a fresh Clicked handler.
        /// </summary>
        NavigationButton btnHamburger;
        NavigationButton btnHome;
        NavigationButton btnBack;
        NavigationButton btnRefresh;
        NavigationButton btnInfo;
        Image imageLogo;
        StatusHeader statusHeader;
        ActivityIndicator activityIndicator;
        Grid grid;
        HorizontalStackLayout stack;
        #endregion

        #region Constructor
        public TitleBar()
        {
            HorizontalOptions = LayoutOptions.Fill;
            HeightRequest = NavigationButton.DefaultHeight;

            // Every StatusModel sent on the default messenger reaches OnSyncComplete. The
            // messenger holds the recipient weakly, so these registrations do not keep the title
            // bar alive.
            WeakReferenceMessenger.Default.Register<TitleBar, StatusModel>(this, OnSyncComplete);
            

            WeakReferenceMessenger.Default.Register<TitleBar, EnableRefreshMessage>(this, (r, e) => OnEnableRefresh(e.IsEnabled));
            WeakReferenceMessenger.Default.Register<TitleBar, InfoVisibleMessage>(this, (r, e) => OnInfoVisibleChanged(e.IsVisible));

            Build();

            // Assigned after Build so its change callback finds the grid. BuildNavigationOptions
            // runs again once the control gets a parent.
            AutoNavigationOptions = true;
        }
        #endregion

        #region Event Methods
        /// <summary>
        /// Shows the status message briefly in the header. On success it hides the info button and
        /// re-applies the refresh command. On failure it forces the info button visible, which
        /// still needs an info command and a StatusModel.
        /// </summary>
        private void OnSyncComplete(TitleBar recipient, StatusModel status)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                statusHeader.BlinkTemporary(status.Message);

                if (status.Success)
                {
                    OnOnline(recipient);
                }
                else
                {
                    OnInfoVisibleChanged(true);
                }
            });
        }

        /// <summary>
        /// Does nothing while StatusModel is null. RefreshCommandChanged creates the refresh button
        /// if needed and computes its visibility, and the explicit true that follows then overrides
        /// that expired-or-failed rule.
        /// </summary>
        private void OnOnline(TitleBar recipient)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (StatusModel != null)
                {
                    if (btnInfo != null && btnInfo.IsVisible)
                    {
                        btnInfo.IsVisible = false;
                    }

                    if (RefreshCommand != null)
                    {
                        RefreshCommandChanged(this, RefreshCommand);
                        btnRefresh.IsVisible = true;
                    }
                }
            });
        }

        /// <summary>
        /// Sets visibility directly and ignores the StatusModel rule; it is skipped while
        /// InfoCommand is null.
        /// </summary>
        private void OnEnableInfo(bool visible)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (InfoCommand != null)
                    btnInfo.IsVisible = visible;
            });
        }

        private void OnEnableRefresh(bool visible)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (RefreshCommand != null)
                    btnRefresh.IsVisible = visible;
            });
        }

        /// <summary>
        /// Passes visible as an override, so IsExpired and IsPending are not consulted, but the
        /// info command and StatusModel must still be non-null for the button to show.
        /// </summary>
        private void OnInfoVisibleChanged(bool visible)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                UpdateInfoButtonVisible(this, visible);
            });
        }
        #endregion

        #region UI
        /// <summary>
        /// Columns are two fixed button widths, a star column and a double-width end column. For
        /// example, with DefaultWidth 40 on a bar 360 wide, the logo column gets 360 − 40 − 40 − 80
        /// = 200.
        /// </summary>
        private void Build()
        {
            grid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HeightRequest = NavigationButton.DefaultHeight,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition() { Width = NavigationButton.DefaultWidth },
                    new ColumnDefinition() { Width = NavigationButton.DefaultWidth },
                    new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition() { Width = NavigationButton.DefaultWidth * 2 },
                },
                RowDefinitions = new RowDefinitionCollection()
                {
                    new RowDefinition() { Height = NavigationButton.DefaultHeight },
                }
            };

            Content = grid;

            // Activity Indicator
            activityIndicator = new ActivityIndicator()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 32,
                WidthRequest = 32,
                Opacity = 0.5,
            };
            // Both IsVisible and IsRunning follow this control's IsBusy, so the spinner only shows
            // and animates while busy, in the column it shares with the refresh and info buttons.
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", source: this));
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", source: this));
            AddInternal(activityIndicator, 1, 0);

            // Stack Layout
            stack = new HorizontalStackLayout()
            {
                Spacing = 0,
                BackgroundColor = Microsoft.Maui.Graphics.Colors.Red,
            };
            stack.HorizontalOptions = LayoutOptions.End;
            stack.VerticalOptions = LayoutOptions.Fill;
            // The end stack sits in the double-width last column and is aligned to its end edge.
            this.AddInternal(this.stack, 3, 0);

            // Logo
            this.imageLogo = new Image()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = ImageSource.FromFile("navlogo.png"),
                Margin = new Thickness(-5, 0, -5, 0),
            };
            AddInternal(imageLogo, 2, 0);

            // Status Header
            this.statusHeader = new StatusHeader()
            {
                 HorizontalOptions = LayoutOptions.Fill,
                 VerticalOptions = LayoutOptions.Fill,
                 Margin = new Thickness(0, 0, NavigationButton.DefaultWidth, 0),
                 InputTransparent = true,
            };
            // Added after the logo into the same cell, so it draws above it; InputTransparent lets
            // touches pass through to what lies underneath. The right margin keeps it one button
            // width clear of the column's end.
            AddInternal(statusHeader, 2, 0);
            grid.SetColumnSpan(statusHeader, StatusHeaderColumnSpan);
        }
        /// <summary>
        /// The Clicked handler is attached only when the button is created, so repeated calls
        /// return the same instance without stacking handlers.
        /// </summary>
        NavigationButton GetButtonHamburger()
        {
            if (btnHamburger == null)
            {
                btnHamburger = new NavigationButton()
                {
                    Text = "\uF0C9",
                };
                btnHamburger.Clicked += BtnHamburger_Clicked;
            }
            return btnHamburger;
        }

        NavigationButton GetButtonHome()
        {
            if (btnHome == null)
            {
                btnHome = new NavigationButton()
                {
                    Text = "\uF015",
                };

                btnHome.Clicked += BtnHome_Clicked;
            }
            return btnHome;
        }

        NavigationButton GetButtonBack()
        {
            if (btnBack == null)
            {
                btnBack = new NavigationButton()
                {   
                    Text = "\uF053",
                };
                btnBack.Clicked += BtnBack_Clicked;
            }
            return btnBack;
        }

        /// <summary>
        /// This button has no Clicked handler; its action comes from the Command set in
        /// RefreshCommandChanged. RefreshCommandChanged calls back here only when the field is
        /// null, and this calls it only when the field is not null, so the two cannot recurse.
        /// </summary>
        NavigationButton GetButtonRefresh()
        {
            if (btnRefresh == null)
            {
                btnRefresh = new NavigationButton()
                {
                    Text = "\uF01E",
                };
            }
            else
            {
                RefreshCommandChanged(this, RefreshCommand);
            }
            return btnRefresh;
        }

        /// <summary>
        /// Uses an image on Android and iOS and a text glyph elsewhere, clearing the other property
        /// in each case. When the button already exists, this branch re-applies the current refresh
        /// command to the refresh button.
        /// </summary>
        NavigationButton GetButtonInfo()
        {
            if (btnInfo == null)
            {
                btnInfo = new NavigationButton();
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    btnInfo.ImageSource = "connection_offline_android";
                    btnInfo.Text = null;
                }
                else if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    btnInfo.ImageSource = "connection_offline_ios";
                    btnInfo.Text = null;
                }
                else
                {
                    btnInfo.ImageSource = null;
                    btnInfo.Text = "\uF05A";
                }
            }
            else
            {
                RefreshCommandChanged(this, RefreshCommand);
            }
            return btnInfo;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// The modal stack is checked before the navigation stack. The top page first gets
        /// SendBackButtonPressed, and it is popped only when it does not handle the press, which it
        /// signals by returning false.
        /// </summary>
        private async void BtnBack_Clicked(object sender, EventArgs e)
        {
            if (Navigation.ModalStack.Any())
            {
                var lastModal = Navigation.ModalStack.Last();
                if (!lastModal.SendBackButtonPressed())
                    await Navigation.PopModalAsync();
            }
            else if (Navigation.NavigationStack.Any())
            {
                var lastNav = Navigation.NavigationStack.Last();
                if (!lastNav.SendBackButtonPressed())
                    await Navigation.TPopAsync();
            }
        }

        /// <summary>
        /// Broadcasts a MenuMessage to whichever recipients are registered for it; the title bar
        /// does not open a menu itself.
        /// </summary>
        private void BtnHamburger_Clicked(object sender, EventArgs e)
        {
            WeakReferenceMessenger.Default.Send(new MenuMessage(true));
        }

        private async void BtnHome_Clicked(object sender, EventArgs e)
        {
            // Swaps in a newly created default main page as the current content instead of popping
            // back through the stack.
            MainPage.CurrentMainPage.SetContentPage(MainPage.CreateDefaultMainPage());
        }
        #endregion

        #region Parent Change
        protected override void OnParentSet()
        {
            base.OnParentSet();

            // Detaching from a parent leaves the buttons as they are.
            if (Parent == null)
                return;

            BuildNavigationOptions();
        }

        /// <summary>
        /// In auto mode: the back button if the content navigation stack has pages, otherwise home
        /// when allowed, otherwise the hamburger; with no ContentNavigation, home only when
        /// allowed. Auto mode only adds buttons and never removes one added earlier, so column 0
        /// can end up with more than one. In manual mode each flag either adds its button or
        /// removes it and clears the field.
        /// </summary>
        void BuildNavigationOptions()
        {
            if (grid == null)
                return;

            if (AutoNavigationOptions)
            {
                if (MainPage.ContentNavigation != null)
                {
                    if (MainPage.ContentNavigation.NavigationStack.Any())
                    {
                        AddButtonBack();
                    }
                    else if (AllowHomeButton)
                    {
                        AddButtonHome();
                    }
                    else
                    {
                        AddButtonHamburger();
                    }
                }
                else if (AllowHomeButton)
                {
                    AddButtonHome();
                }
            }
            else
            {
                if (ShowBackButton)
                {
                    AddButtonBack();
                }
                else if (btnBack != null)
                {
                    grid.Remove(btnBack);
                    btnBack = null;
                }

                if (ShowHamburgerButton)
                {
                    AddButtonHamburger();
                }
                else if (btnHamburger != null)
                {
                    grid.Remove(btnHamburger);
                    btnHamburger = null;
                }

                if (ShowHomeButton)
                {
                    AddButtonHome();
                }
                else if (btnHome != null)
                {
                    grid.Remove(btnHome);
                    btnHome = null;
                }
            }
        }
        #endregion

        #region Binding Change
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Passes this control's BindingContext on to the status header after the base update,
            // so the header binds against the same context.
            statusHeader.BindingContext = this.BindingContext;
        }
        #endregion

        #region Navigation methods
        /// <summary>
        /// Skips views the grid already holds, so the Add methods can be called repeatedly without
        /// adding a child twice.
        /// </summary>
        void AddInternal(IView view, int column, int row)
        {
            if (grid.Contains(view))
                return;
            grid.Add(view, column, row);
        }

        void AddButtonBack()
        {
            AddInternal(GetButtonBack(), 0, 0);
        }

        void AddButtonHamburger()
        {
            AddInternal(GetButtonHamburger(), 0, 0);
        }

        void AddButtonHome()
        {
            AddInternal(GetButtonHome(), 0, 0);
        }

        /// <summary>
        /// The refresh button goes into column 1 and is pushed below every other child, while
        /// AddButtonInfo raises the info button above all of them, so the info button covers
        /// refresh where the two overlap.
        /// </summary>
        void AddButtonRefresh()
        {
            var btn = GetButtonRefresh();
            AddInternal(btn, 1, 0);
            LowerChild(btn);
        }

        void AddButtonInfo()
        {
            var btn = GetButtonInfo();
            AddInternal(btn, 1, 0);
            RaiseChild(btn);
        }
        #endregion

        #region Hover auto
        void LowerChild(View view)
        {
            // The view is already in the grid, so its own ZIndex counts too. For example, with
            // ZIndex values 0, 0 and 2 the minimum is 0 and the view gets −1. An empty grid falls
            // back to 0 and also gives −1.
            int minIndex = this.grid.Select(x => x.ZIndex).DefaultIfEmpty(0).Min();
            minIndex -= 1;
            view.ZIndex = minIndex;
        }

        void RaiseChild(View view)
        {
            // For example, with ZIndex values 0, −1 and 3 the maximum is 3 and the view gets 4,
            // which puts it above every current child.
            int maxIndex = this.grid.Select(x => x.ZIndex).DefaultIfEmpty(0).Max();
            maxIndex += 1;
            view.ZIndex = maxIndex;
        }
        #endregion

        #region Property changes
        /// <summary>
        /// Property-changed callback that converts the bindable to a TitleBar; a failed cast gives
        /// null, which the typed overload ignores.
        /// </summary>
        private static void RefreshCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            RefreshCommandChanged(bindable as TitleBar, newValue);
        }

        /// <summary>
        /// Creates and adds the refresh button if missing, binds the new command (null clears it),
        /// then applies the visibility rule, which hides the button while the command is null.
        /// </summary>
        private static void RefreshCommandChanged(TitleBar titleBar, object newValue)
        {
            var cmd = newValue as Command;

            if (titleBar != null)
            {
                if (titleBar.btnRefresh == null)
                {
                    titleBar.AddButtonRefresh();
                }

                if (titleBar.btnRefresh != null)
                {
                    titleBar.btnRefresh.Command = cmd;
                    UpdateRefreshButtonVisible(titleBar);
                }
            }
        }

        private static void InfoCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            InfoCommandChanged(bindable as TitleBar, newValue);
        }

        /// <summary>
        /// Same pattern for the info button: it creates the button if needed, binds the command,
        /// then recomputes visibility without an override.
        /// </summary>
        private static void InfoCommandChanged(TitleBar titleBar, object newValue)
        {
            var cmd = newValue as Command;

            if (titleBar != null)
            {
                if (titleBar.btnInfo == null)
                {
                    titleBar.AddButtonInfo();
                }

                if (titleBar.btnInfo != null)
                {
                    titleBar.btnInfo.Command = cmd;
                    UpdateInfoButtonVisible(titleBar);
                }
            }
        }

        /// <summary>
        /// The info button is created on any change. Visibility is recomputed only when the new
        /// value is a StatusModel; setting it to null leaves both buttons as they were.
        /// </summary>
        private static void StatusModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var titleBar = bindable as TitleBar;

            if (titleBar != null)
            {
                // Deve essere sempre aggiunto perchè può essere mostrato dall'evento OnSyncComplete()
                if (titleBar.btnInfo == null)
                {
                    titleBar.AddButtonInfo();
                }

                if (newValue is StatusModel status)
                {
                    // Si aggiorna solo dopo l'inizializzazione di StatusModel
                    if (titleBar.btnInfo != null)
                    {
                        UpdateInfoButtonVisible(titleBar);
                    }

                    if (titleBar.btnRefresh != null)
                    {
                        UpdateRefreshButtonVisible(titleBar);
                    }
                }
            }
        }

        #region Force button clear
        /// <summary>
        /// Public entry points that set visibility directly on the main thread, bypassing the
        /// StatusModel rule. Each still does nothing while its matching command is null.
        /// </summary>
        public static void ForceInfoButtonVisible(TitleBar titleBar, bool isVisible)
        {
            titleBar.OnEnableInfo(isVisible);
        }

        public static void ForceRefreshButtonVisible(TitleBar titleBar, bool isVisible)
        {
            titleBar.OnEnableRefresh(isVisible);
        }
        #endregion
        /// <summary>
        /// Shown only with a command and a status that failed or expired. For example, Success true
        /// and IsExpired false hides it, while Success false shows it. Callers check that
        /// btnRefresh is not null before calling.
        /// </summary>
        private static void UpdateRefreshButtonVisible(TitleBar titleBar)
        {
            titleBar.btnRefresh.IsVisible = titleBar.btnRefresh.Command != null &&
                titleBar.StatusModel != null && 
                (!titleBar.StatusModel.Success || titleBar.StatusModel.IsExpired);
        }

        /// <param name="visible">
        /// Override the IsVisible property of btnInfo
        /// Does not work when btnInfo is NULL
        /// Works only if btnInfo.Command != NULL and titleBar.StatusModel != NULL
        /// </param>
        private static void UpdateInfoButtonVisible(TitleBar titleBar, bool? visible = null)
        {
            // Without an override, the button shows when the status is expired or pending. For
            // example, IsExpired false and IsPending true gives visible, while an override of
            // false hides it whatever the status says.
            if (titleBar.btnInfo != null)
            {
                titleBar.btnInfo.IsVisible = (titleBar.btnInfo.Command != null &&
                    titleBar.StatusModel != null &&
                    (visible ?? (titleBar.StatusModel.IsExpired || titleBar.StatusModel.IsPending))
                );
            }
        }
        #endregion
    }
}
