/*
 * Shows recommendation items in a list that can be narrowed by search text and by an inclusive
 * date range, and tapping an item opens a dashboard page for it. OnAppearing runs the refresh
 * command when isInitialized is false or user preferences were just updated. QueryData fetches the
 * status through the cache service, and RefreshUI hands that status on to UpdateDataAsync. Every
 * change to the search box or a date picker rebuilds the items source from recommendationList, and
 * a tap gesture cycles the list through the page's data templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Probe;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.Measurement;
using DalveTra.MeteoStation.Web.Models.Nitro;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;


namespace DalveTra.MeteoStation.Mobile.UI.Probe
{
    using Common = DalveTra.MeteoStation.Localization.Text.Common;
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class List : CommonContentPage
    {
        private bool isInitialized;
        private List<ProbeLocation> probeLocationList;
        public List<RecommendationListItemModel> recommendationList;


        public List()
            : base(allowRefresh: true)
        {
            this.InitializeComponent();
            // The placeholder is removed from the template and the result is trimmed, so the label
            // shows only the template's fixed text.
            this.lblDateSince.Text = Common.SinceDateTemplate.Replace("{0}", String.Empty).Trim();
            this.txtDateSince.MinimumDate = DateTime.MinValue;
            // The latest selectable date is set once, when the page is built, which keeps future
            // dates out of both pickers.
            this.txtDateSince.MaximumDate = DateTime.Now.Date;
            this.lblDateUntil.Text = Common.UntilDateTemplate.Replace("{0}", String.Empty).Trim();
            this.txtDateUntil.MinimumDate = DateTime.MinValue;
            this.txtDateUntil.MaximumDate = DateTime.Now.Date;
        }

        private async void list_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            RecommendationListItemModel model = e.Item as RecommendationListItemModel;
            await this.Navigation.TPushAsync(new DashboardPage(model));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (UserPreferencesService.Instance.JustUpdated || !this.isInitialized)
                this.RefreshCommand.Execute(null);
        }

        protected override Task RefreshUI(StatusModel model, object parameter) => UpdateDataAsync(model);

        protected override async Task<StatusModel> QueryData(object parameter)
        {
            using (NitroCacheService service = new NitroCacheService(TokenServiceHelper.SessionToken))
            {
                return await service.Index(false);
            }
        }


        private async void btnMap_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.TPopAsync();
        }

        private void txtDate_DateSelected(object sender, DateTime? e)
        {
            this.Filter();
        }

        private void txtSearchText_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.Filter();
        }

        private void Filter()
        {
            // The query is trimmed and lowercased to match the lowercased values in Contains; null
            // text stays null and matches every item.
            this.Filter(this.txtSearchText.Text?.Trim().ToLower(), this.txtDateSince.Date, this.txtDateUntil.Date);
        }

        private void Filter(string query, DateTime? sinceDate, DateTime? untilDate)
        {
            this.list.SetItemsSource(this.recommendationList.FindAll(x => List.Matches(x, query) && List.Matches(x, sinceDate, untilDate)));
        }

        private static Boolean Matches(RecommendationListItemModel model, DateTime? sinceDate, DateTime? untilDate)
        {
            // A null bound leaves that side open, and both bounds are inclusive by day, so an item
            // late in the evening of the until day still passes.
            return (!sinceDate.HasValue || List.Compare(model.AsOf.LocalDateTime, sinceDate.Value) >= 0) &&
                   (!untilDate.HasValue || List.Compare(model.AsOf.LocalDateTime, untilDate.Value) <= 0);
        }

        private static Int32 Compare(DateTime t1, DateTime t2)
        {
            // Only year, month and day are compared, so the time of day and the DateTime kind play
            // no part.
            return DateTime.Compare(new DateTime(t1.Year, t1.Month, t1.Day), new DateTime(t2.Year, t2.Month, t2.Day));
        }

        private static Boolean Matches(RecommendationListItemModel model, string query)
        {
            // An item matches on its title or on its measure's display value; a null ProbeMeasure
            // contributes a null value.
            return List.Contains(model.Title, query) || List.Contains(model.ProbeMeasure?.DisplayValue, query);
        }

        private static Boolean Contains(string value, string query)
        {
            // An empty query matches everything, while a null value never matches a non-empty
            // query.
            return String.IsNullOrEmpty(query) ? true : value?.ToLower().Contains(query) == true;
        }

        int styleId = 1;

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            styleId++;
            var templates = Resources.Where(x => x.Value is DataTemplate).Select(x => x.Value).ToArray();
            // The modulo wraps the counter around; with three templates, successive taps select
            // indices 2, 0, 1, 2 in Resources enumeration order.
            DataTemplate template = templates[styleId % (templates.Length)] as DataTemplate;
            this.list.ItemTemplate = template;
        }
    }
}
