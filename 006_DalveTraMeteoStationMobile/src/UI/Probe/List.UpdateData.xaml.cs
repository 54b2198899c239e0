/*
 * Refreshes the probe page from a status result. When the page is visible and the result carries
 * probe locations, it turns the recommendations of accessible locations into a newest-first list,
 * sets the date range from its ends and binds the list to the control.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Probe;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Probe
{

    public partial class List : CommonContentPage
    {
        async Task UpdateDataAsync(StatusModel model)
        {
            if (IsVisible)
            {
                // Any other model type, or null Data, gives null, and the rest is skipped.
                var data = (model as StatusModel<IEnumerable<Web.Models.Nitro.ProbeLocation>>)
                            ?.Data
                            ?.ToList();

                // Assigned before the null check, so an unusable result clears the stored
                // locations.
                this.probeLocationList = data;

                if (probeLocationList != null)
                {
                    this.recommendationList =
                        this.probeLocationList
                            .Where(x => x.IsAccessible)
                            .SelectMany(x => x.Recommendations
                                              .Select(z => new RecommendationListItemModel(x, asOf: z.Timestamp)))
                            .OrderByDescending(x => x.AsOf)
                            .ToList();

                    // The list is ordered newest first by AsOf, so the last item sets the start
                    // date and the first sets the end date; with no items, both become null.
                    this.txtDateSince.Date = recommendationList.LastOrDefault()?.ProbeMeasure?.Timestamp; ;
                    this.txtDateUntil.Date = recommendationList.FirstOrDefault()?.ProbeMeasure?.Timestamp;

                    this.list.SetItemsSource(recommendationList);

                    isInitialized = true;
                }

            }
        }
    }
}
