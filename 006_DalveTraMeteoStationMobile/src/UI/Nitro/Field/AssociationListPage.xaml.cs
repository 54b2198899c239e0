/*
 * Loads the fields a user can associate with the current readings and shows them in groups. On
 * first appearance, a background task takes the reading positions from the bound flow model and
 * asks the cache service for the nearest fields or all of them. A group holding one new-field row
 * goes ahead of the results. Each field becomes a display model that uses the preferred area unit,
 * and the groups reach the list on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models.NitroTester;
using DalveTra.MeteoStation.Mobile.Models.Probe;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.Nitro;
using DalveTra.MeteoStation.Web.Models;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Field
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AssociationListPage : StepPage
	{
		/// <summary>
		/// Set only once the groups reach the list, so later appearances skip reloading.
		/// </summary>
		private bool isInitialized;
		
		public AssociationListPage()
			: base(true, false)
		{
			InitializeComponent();
		}

		public override void InitializeOnAppearing()
		{
			base.InitializeOnAppearing();

			if (!isInitialized)
				PopulateListView();
		}

		public override void CleanUpOnDisappearing()
		{
			base.CleanUpOnDisappearing();
		}

		private void PopulateListView()
		{
			IsActivityRunning = true;

			ETask.Run(async () =>
			{
				var positions = (BindingContext as RecommendationFlowModel).Readings.Select(x => x.Position.Data.ToLocation());

				var fieldNames = await new NitroCacheService(TokenServiceHelper.SessionToken).NearestOrAll(positions);

				// A null response gives no fetched groups, which leaves just the New group.
				var fields = fieldNames?.Data ?? Enumerable.Empty<FieldAssociationGroup>();
				var fieldGroups = new List<FieldAssociationGroup>
				{
					new FieldAssociationGroup(FieldAssociationGroup.Key.New, Enumerable.Repeat(new FertilizedField(), 1))
				};
				fieldGroups.AddRange(fields);

				var groups = new ObservableCollection<GroupModel<FieldVarietyModel>>(
					fieldGroups.Select(x => new GroupModel<FieldVarietyModel>(
						x.Group,
						x.Fields.Select(z => new FieldVarietyModel(z, UserPreferencesService.Instance.UserPreferences.MeasureUnitSettings.AreaUnit)
						{
							IsNew = x.Group == FieldAssociationGroup.Key.New,
							Title = x.Group == FieldAssociationGroup.Key.New ? AppResources.MenuNewField : ProbeMeasureModel.GetFieldTitle(z),
							Style = x.Group == FieldAssociationGroup.Key.New ? (Style)Application.Current.Resources["defaultItalicLabel"] : null
						}))));

				// The task runs off the UI thread, so the flag, the items source and the activity
				// indicator are updated through the main-thread dispatcher.
				Device.BeginInvokeOnMainThread(() =>
				{
					isInitialized = true;
					list.ItemsSource = groups;

					IsActivityRunning = false;
				});
			});
		}

		private class GroupModel<T> : ObservableCollection<T>
		{
			public GroupModel() { }
			public GroupModel(FieldAssociationGroup.Key key, IEnumerable<T> items)
				: base(items)
			{
				Key = key;

				// Key.New has no case here, so its Title stays null.
				switch (key)
				{
					case FieldAssociationGroup.Key.Nearest:
						Title = AppResources.FieldGroupNearest;
						break;
					case FieldAssociationGroup.Key.Around:
						Title = AppResources.FieldGroupAround;
						break;
					case FieldAssociationGroup.Key.Other:
						Title = AppResources.FieldGroupOther;
						break;
				}

				// A height of 0 hides the header of the New group; every other group gets 44.
				Height = key == FieldAssociationGroup.Key.New ? 0 : 44;
			}

			public int Height { get; set; }

			public FieldAssociationGroup.Key Key { get; set; }

			public string Title { get; set; }
		}
	}
}
