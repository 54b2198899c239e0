// ReSharper disable Xaml.StaticResourceNotResolved

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.MeteoStation;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.Resources;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using DalveTra.MeteoStation.Web.Models.Grant;

namespace DalveTra.MeteoStation.Mobile.UI.Grant
{
	public partial class GrantReviewList : StepView
	{
		/// <summary>
		/// Changing this value runs RequireQuotaSatisfactionChanged, which shows or collapses the
		/// third grid row.
		/// </summary>
		public static readonly BindableProperty RequireQuotaSatisfactionProperty = BindableProperty.Create(nameof(RequireQuotaSatisfaction), typeof(bool), typeof(GrantReviewList), false, BindingMode.TwoWay, null, RequireQuotaSatisfactionChanged);
		public bool RequireQuotaSatisfaction
		{
			get { return (bool)GetValue(RequireQuotaSatisfactionProperty); }
			set { SetValue(RequireQuotaSatisfactionProperty, value); }
		}

		/// <summary>
		/// Each change of this value rebuilds the quota prompt label through
		/// PhoneNumberPropertyChanged.
		/// </summary>
		public static readonly BindableProperty PhoneNumberProperty = BindableProperty.Create(nameof(PhoneNumber), typeof(string), typeof(GrantReviewList), string.Empty, BindingMode.TwoWay, null, PhoneNumberPropertyChanged);
		public string PhoneNumber
		{
			get { return (string)GetValue(PhoneNumberProperty); }
			set { SetValue(PhoneNumberProperty, value); }
		}

		public bool NeedsReview
		{
			get { return ItemsForReview.Any(); }
		}

		public IEnumerable<int> SelectedGrantIDs
		{
			// Each group is itself a sequence of selectable items, so SelectMany flattens all
			// groups before the selected grant keys are collected.
			get { return collection.SelectMany(x => x).Where(x => x.IsSelected).Select(x => x.Data.Key); }
		}

		public IEnumerable<DeviceAccessQuotaModel> ItemsForReview
		{
			// A group stays under review while its used count, minus the items selected in it,
			// still reaches the maximum. For example, with UsedCount 5 and MaxCount 3, selecting
			// one item gives 4 >= 3 and the group stays, while selecting three gives 2 and it
			// drops out.
			get { return collection.Where(x => x.Model.UsedCount - x.Where(y => y.IsSelected).Count() >= x.Model.MaxCount).Select(x => x.Model); }
		}

		public Command CallCommand { get; }

		public Command<SelectableListItem<KeyValuePair<int, string>>> EditCommand { get; }

		/// <summary>
		/// Starts as an empty array, so NeedsReview, SelectedGrantIDs and ItemsForReview enumerate
		/// nothing before any data is loaded.
		/// </summary>
		private ICollection<GrantGroupListItemModel> collection = Enumerable.Empty<GrantGroupListItemModel>().ToArray();

		/// <summary>
		/// Set only by LoadItems, so a failed fetch leaves it false and the next appearance fetches
		/// again.
		/// </summary>
		private bool isUpToDate;

        public GrantReviewList() : base(false, false)
		{
			CallCommand = new Command(CallPhoneNumber);
			EditCommand = new Command<SelectableListItem<KeyValuePair<int, string>>>(EditGrant);

            InitializeComponent();
		}

		public override void InitializeOnAppearing()
		{
			base.InitializeOnAppearing();

			Init();
		}

		private void Init()
		{
			if (!isUpToDate)
			{
				StartActivity();
				// The fetch runs off the UI thread and its task is discarded; PopulateListView
				// handles its own failures.
				_ = ETask.Run(PopulateListView);
			}
		}

		public void CleanUp()
		{
			// Detaches the tap handler and drops the loaded groups, but leaves isUpToDate as it
			// was.
			list.CleanUp(null, list_ItemTapped, null, null);
			collection = Enumerable.Empty<GrantGroupListItemModel>().ToArray();
		}

		public void Reset()
		{
			StopActivity();
			// Clearing the flag before Init forces a fresh fetch even if data was loaded before.
			isUpToDate = false;
			collection = Enumerable.Empty<GrantGroupListItemModel>().ToArray();

			Init();
		}

		private async Task PopulateListView()
		{
			GrantIndexModel model = null;
			try
			{
				var grantService = new GrantService(TokenServiceHelper.SessionToken);
				model = await grantService.IndexDevices();
			}
			catch (Exception)
			{
				model = null;
			}

			// LoadItems sets bindable properties and the list's source, so this work is posted to
			// the main thread.
			MainThread.BeginInvokeOnMainThread(() =>
			{
				if (model is null)
				{
					StopActivity();
				}
				else
				{
					LoadItems(model);
				}
			});
		}

		protected void list_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			if (e.Item is SelectableListItem item)
			{
				var wasSelectedBeforeTap = item.IsSelected;

				item.IsSelected = !wasSelectedBeforeTap;
			}

			// Clearing the list's own selection leaves no row highlighted, since selection is
			// tracked in IsSelected instead.
			list.SelectedItem = null;
		}

		public void LoadItems(GrantIndexModel model)
		{
            if (model is not null)
            {
                LoadItems(model.Devices, model.PhoneNumber);
            }
		}

		public void LoadItems(IEnumerable<DeviceAccessQuotaModel> devices, string phoneNumber)
		{
			StopActivity();

			// Setting PhoneNumber first rebuilds the prompt label before the list is filled.
			PhoneNumber = phoneNumber;
			// Groups are built with EditCommand so that their items can open the edit page.
			collection = GrantGroupListItemModel.CreateCollection(devices, EditCommand);
			list.SetItemsSource(collection);

			isUpToDate = true;
		}

		private void CallPhoneNumber()
		{
			_ = Launcher.OpenAsync(new Uri(@"tel:" + PhoneNumber));
		}

		private static void RequireQuotaSatisfactionChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is GrantReviewList review)
			{
				// Row 2 is 64 units high when quota satisfaction is required and 0, which hides
				// it, otherwise.
				var targetHeight = review.RequireQuotaSatisfaction ? 64 : 0;
				review.grid.RowDefinitions[2].Height = new GridLength(targetHeight);
			}
		}

		private static void PhoneNumberPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is GrantReviewList review)
			{
				var formattedString = new FormattedString();
				formattedString.Spans.Add(new Span { Text = AppResources.DeviceAccessGrantIncreaseQuotaPrompt });
				// Assumes the application resources hold a Color under "colorAccent"; the cast
				// fails otherwise.
				formattedString.Spans.Add(new Span { Text = @" " + review.PhoneNumber, TextColor = (Color)Application.Current.Resources["colorAccent"] });

				review.lblIncreaseQuotaPrompt.FormattedText = formattedString;
			}
		}

		private async void EditGrant(SelectableListItem<KeyValuePair<int, string>> item)
		{
			// Async void because it serves as a command handler; the grant key is passed on as the
			// id to edit.
			await EditGrantAsync(item.Data.Key);
		}

		private async Task EditGrantAsync(int? id)
		{
			// A null id opens no page.
			if (id.HasValue)
			{
				var page = new EditSingleWizardPage(id.Value);
				await Navigation.TPushAsync(page);
			}
		}
	}
}
