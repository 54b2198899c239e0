/*
 * Shows a device portal in a web view, reports how far navigation got through the Navigated and
 * Error events, and closes itself when the page disappears. Reset prepares the page for a new
 * address, restoring three automatic reloads and making that address the list page. Each finished
 * load is classified into a stage, and failed or cancelled loads are retried while the quota
 * lasts. The home and list commands navigate manually and turn the retries off.
 */
using System.Diagnostics;

namespace DalveTra.MeteoStation.Mobile.UI.MeteoStation.Network
{
    public partial class PortalPage : CommonContentPage
    {
        #region Fields

        public static BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(WebViewSource),
            typeof(PortalPage), defaultBindingMode: BindingMode.OneWay);

        private NavigationButton btnHome;
        private NavigationButton btnList;
        /// <summary>
        /// Remaining automatic reloads after a failed or cancelled load; it is 3 after Reset and 0
        /// after a home or list navigation.
        /// </summary>
        private int reloadQuota;

        #endregion

        #region Constructors

        public PortalPage()
        {
            CloseCommand = new Command(Close);
            HomePageCommand = new Command(GoHome);
            ListCommand = new Command(GoList);
            RefreshCommand = new Command(Refresh);
            InitializeComponent();
            // btnRefresh is assigned here because it only exists once InitializeComponent has run.
            btnRefresh.Command = RefreshCommand;
        }

        #endregion

        #region Properties

        public WebViewSource Source
        {
            get => (WebViewSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        #endregion

        #region Events

        public event EventHandler<WebNavigatedEventArgs> Error;
        public event EventHandler<Stages> Navigated;

        #endregion

        #region Public Properties

        public Command CloseCommand { get; }

        public Command HomePageCommand { get; }

        public string HomeUrl { get; set; }

        public Command ListCommand { get; }

        public string ListUrl { get; set; }

        public Command RefreshCommand { get; }

        public Stages Stage { get; private set; }

        public bool WasOpened { get; private set; }

        public bool WasClosed { get; private set; }

        #endregion

        #region Public Methods

        protected override void OnAppearing()
        {
            base.OnAppearing();
            WasOpened = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Closing on disappear is harmless after an explicit close, because Close acts only
            // once per Reset.
            CloseCommand.Execute(null);
        }

        public async Task Close()
        {
            if (!WasClosed)
            {
                WasClosed = true;
                // Pops only when this page is the top modal, so a different modal page above or
                // below it is never removed.
                if (Navigation.ModalStack.Any() && Navigation.ModalStack.Last() == this)
                    await Navigation.PopModalAsync();
            }
        }

        private async void Close(object o)
        {
            await Close();
        }

        public void Reset(string url)
        {
            ResetReloadQuota();
            WasOpened = false;
            WasClosed = false;
            view.IsRunning = true;
            Stage = Stages.Blank;
            // The string becomes the web view source through the implicit string conversion and is
            // also kept as the list address.
            Source = ListUrl = url;
        }

        private void ClearReloadQuota()
        {
            reloadQuota = 0;
        }

        private void ResetReloadQuota()
        {
            reloadQuota = 3;
        }

        private void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            Trace.WriteLine($"WebView_Navigated: {e.Url} → {e.Result}");
            if (e.Result == WebNavigationResult.Success)
            {
                // Returns before the busy indicator is cleared, so it keeps running while settings
                // are saved.
                if (e.Url.Contains("wifisave"))
                {
                    OnNavigated(Stages.Saving);
                    return;
                }

                view.IsRunning = false;
                var uri = new Uri(e.Url);
                if (string.IsNullOrEmpty(uri.LocalPath.Trim('/')))
                    OnNavigated(Stages.Captive);
                else
                    OnNavigated(Stages.Unknown);

                return;
            }

            view.IsRunning = false;
            Error?.Invoke(this, e);
            if (e.Result == WebNavigationResult.Failure || e.Result == WebNavigationResult.Cancel)
            {
                // After Reset, a page that keeps failing is reloaded at most three times; each
                // reload is counted only while the page is still on the modal stack.
                if (reloadQuota > 0 && Navigation.ModalStack.Contains(this))
                {
                    Refresh();
                    reloadQuota--;
                }
            }
        }

        private void OnNavigated(Stages stage)
        {
            Stage = stage;
            Navigated?.Invoke(this, stage);
        }

        private void webView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            view.IsRunning = true;
        }

        #endregion

        #region Private Methods

        private void GoHome(object o)
        {
            ClearReloadQuota();
            Source = HomeUrl;
        }

        private void GoList(object o)
        {
            ClearReloadQuota();
            Source = ListUrl;
        }

        private void Refresh()
        {
            webView.Reload();
        }

        #endregion


        /// <summary>
        /// Blank is set by Reset before any load completes; the other stages come from
        /// WebView_Navigated.
        /// </summary>
        public enum Stages
        {
            Unknown = -1,
            Blank,
            Captive,
            Saving
        }
    }
}
