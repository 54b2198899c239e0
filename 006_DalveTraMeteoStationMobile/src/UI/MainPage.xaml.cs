using DalveTra.MeteoStation.Localization;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Web.Models.Nitro;
using DalveTra.MeteoStation.Web.Models.Telemetry;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainPage : MasterDetailPage
	{
		/// <summary>
		/// This string identifies a message to tell the page content to handle a new notification.
		/// </summary>
		public const string NotificationMessage = nameof(MainPage) + ".Notification";

		public const string OnlineMessage = nameof(MainPage) + ".Online";

		public const string SyncCompleteMessage = nameof(MainPage) + ".SyncComplete";

		/// <summary>
		/// Shared by every MainPage instance; guards isProcessingPending so only one send or delete
		/// of pending recommendations runs at a time.
		/// </summary>
		static readonly object uploadSyncRoot = new object();
		/// <summary>
		/// Indicates there is sending the pending recommendations at the cache 
		/// </summary>
		static bool isProcessingPending = false;

		class PendingAction
		{
			/// <summary>
			/// A type of page to display
			/// </summary>
			public Type PageType { get; set; }

			/// <summary>
			/// A constructor of a page displayed if the page type is changed
			/// </summary>
			public Func<Page> Constructor { get; set; }

			/// <summary>
			/// An argument of Handle if handling the same page type
			/// </summary>
			public object State { get; set; }
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			ReadNotifications();
		}

		protected override void OnParentSet()
		{
			base.OnParentSet();

			//
			// Send pending recommendations when application starts
			//
			if (Parent != null)
			{
				InvokeSendPending();

				// Subscribed each time a non-null parent is set; the handler is never removed
				// here, so setting the parent again adds a second subscription.
				Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
			}
		}

		private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
		{
			//
			// Send pending recommendations when network is active
			//
			if (e.NetworkAccess == NetworkAccess.Internet)
			{
				// Runs on every change that reports internet access; a send already in progress
				// makes this call return without doing anything.
				InvokeSendPending();

				//
				// Refresh online status for content pages
				//
				MessagingCenter.Send(this, OnlineMessage);
			}
		}

		internal void InvokeDeletePending()
		{
			ETask.Run(DeletePending);
		}

		/// <summary>
		/// Sending pending recommandations
		/// </summary>
		internal void InvokeSendPending()
		{
			ETask.Run(SendPending);
		}

		private async void DeletePending()
		{
			lock (uploadSyncRoot)
			{
				if (isProcessingPending)
				{
					return;
				}

				isProcessingPending = true;
			}

			try
			{
				using var service = new NitroCacheService(TokenServiceHelper.SessionToken);

				await service.DeletePending();
			}
			finally
			{
				// Cleared in finally so a failed delete does not stop later sends.
				isProcessingPending = false;
			}
		}

		/// <summary>
		/// Async sending pending recommendations
		/// </summary>
		private async void SendPending()
		{
			// Test and set happen under one lock so two callers (start-up and a connectivity
			// change) cannot both start a send; a caller that finds a run in progress returns at
			// once and is not queued.
			lock (uploadSyncRoot)
			{
				if (isProcessingPending)
				{
					return;
				}

				isProcessingPending = true;
			}

			try
			{
				using var service = new NitroCacheService(TokenServiceHelper.SessionToken);

				var result = await service.SendPending();

				// An empty result sends no message, so a start-up with nothing cached stays
				// silent.
				if (result.Count() > 0)
				{
					var successCount = result.Count(x => x.Success);

					// A non-empty batch with no accepted item counts as failure. Example: 3 sent,
					// 0 accepted gives the error message; 3 sent, 2 accepted gives the plural text
					// formatted with 2.
					if (successCount > 0)
					{
						var messageFormat = successCount > 1 ? Text.Nitro.RecommendationReceivedCountPlural : Text.Nitro.RecommendationReceivedCountSingular;

						MessagingCenter.Send(this, SyncCompleteMessage, new StatusModel
						{
							Success = true,
							Message = string.Format(messageFormat, successCount)
						});
					}
					else
					{
						MessagingCenter.Send(this, SyncCompleteMessage, new StatusModel
						{
							Success = false,
							Message = AppResources.UnexpectedErrorAPI_Repeat
						});
					}
				}
			}
			finally
			{
				// Cleared in finally so a failed send does not block every later attempt; it is
				// written outside the lock.
				isProcessingPending = false;
			}
		}

		/// <summary>
		/// This method determines the type of the page displayed next.
		/// By default the map page displayed.
		/// </summary>
		/// <returns>Returns type of the page to display</returns>
		private PendingAction ResolvePendingAction()
		{
			return new PendingAction
			{
				PageType = typeof(NitroMapPage),
				Constructor = () => new NitroMapPage()
			};
		}

		public static Page CreateDefaultMainPage()
		{
			return new NitroMapPage();
		}

		/// <summary>
		/// Returns navigation service for the current content page
		/// </summary>
		public static INavigation ContentNavigation
		{
			get
			{
				// Any read of this property also closes the side menu when the root is a MainPage.
				if (Application.Current.MainPage is MainPage master)
				{
					//
					// Close the menu after the user selects menu item
					//
					master.IsPresented = false;

					//
					// Return the navigation service for the NavigationPage type of the detail page
					//
					if (master.Detail is NavigationPage navigation)
					{
						return navigation.Navigation;
					}
				}

				// Used when the root is not a MainPage or the detail is not a NavigationPage; this
				// is null when there is no main page.
				return Application.Current.MainPage?.Navigation;
			}
		}

		/// <summary>
		/// Returns the root page of the application
		/// </summary>
		public static MainPage CurrentMainPage => Application.Current.MainPage as MainPage;

		/// <summary>
		/// Returns the currently displayed page of the Overview page
		/// </summary>
		public static Page CurrentPage
		{
			get
			{
				if (Application.Current.MainPage is MainPage master)
				{
					if (master.Detail is NavigationPage navigation)
					{
						//
						// Return the currently open page
						//
						return navigation.CurrentPage;
					}
				}

				//
				// Return the current page of the Shell application
				//
				return Application.Current.MainPage;
			}
		}

		protected override bool OnBackButtonPressed()
		{
			//
			// Send telemetry for the back button on Android or back gesture on iOS
			//
			TelemetryServiceHelper.Navigation(ContentNavigation.NavigationStack.Count, null, NavigationCommand.BackPage);

			return base.OnBackButtonPressed();
		}

		/// <summary>
		/// Display a new content page or send pending action to the existing one
		/// to handle the new state after the user pressed a notification
		/// </summary>
		public async Task NavigateToPendingActionPage()
		{
			var action = ResolvePendingAction();

			// Only the type is compared. A page of the same type receives the state instead of a
			// second copy being pushed.
			if (ContentNavigation.NavigationStack.LastOrDefault() is Page current && current.GetType() == action.PageType)
			{
				//
				// Send a new state for the current page by using IPendingActionPage.Handle
				//
				if (current is IPendingActionPage page)
				{
					await page.Handle(action.State);
				}
			}
			else
			{
				//
				// Create and display a new page
				//
				var newPage = action.Constructor();
				await ContentNavigation.TPushAsync(newPage);
			}
		}

		public MainPage()
		{
			InitializeComponent();

			// Uses the same resolution as notification navigation, so the first detail page
			// matches the one a notification would open.
			var page = ResolvePendingAction().Constructor();
			SetContentPage(page);

			//
			// Show the menu page on the left
			//
			MessagingCenter.Subscribe<TitleBar>(this, "TitleBar.Menu", sender =>
			{
				IsPresented = true;
			});

			//
			// Update the menu page after the user changed the language
			//
			MessagingCenter.Subscribe<LanguagePage>(this, "LanguagePage.Change", sender =>
			{
				ReloadMenu();
			});

			//
			// OnBackButtonPressed is not called if IsGestureEnabled is set to true
			//
			IsGestureEnabled = false;
		}

		public void SetContentPage(Page page)
		{
			//
			// Set the navigation stack with the specified page
			//
			Detail = new BaseNavigationPage(page);
		}

		public void ReloadMenu()
		{
			// A new menu instance is built so its texts use the language that was just selected;
			// the field is reassigned so it points at the menu now shown.
			mainMenu = new MainMenu();
			Master = mainMenu;
		}

		private static void ReadNotifications()
		{
			ETask.Run(async () =>
			{
				// Short delay before the request, so it does not start in the same pass as
				// OnAppearing.
				await Task.Delay(500);

				using var service = new NotificationService(TokenServiceHelper.SessionToken);

				var data = await service.GetActiveNotifications();

				foreach (var item in data)
				{
					NotificationHelper.ShowNotification(item);
				}
			});
		}
	}
}
