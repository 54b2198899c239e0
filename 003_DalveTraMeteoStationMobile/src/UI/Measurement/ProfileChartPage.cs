/*
 * A chart page for a named profile with monthly aggregation, whose tab bar sets a chart argument
 * named by the caller. CreateWalter builds the Walter profile page with one tab per season, where
 * each season ends on 30 September. The tabs run from the season after the device's registration
 * up to the latest completed one.
 */
using System.Globalization;
using DalveTra.MeteoStation.Mobile.Events;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.Measurement;
using DalveTra.MeteoStation.Mobile.UI.Charts;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement;

public class ProfileChartPage : SensorDataChartPage
{
    public static class Profiles
    {
        public const string Walter = nameof(Walter);
    }

    private string tabArgument;

    public ProfileChartPage(string profile, string tabArgument, DeviceModel device, IMeasureModel measure, IEnumerable<KeyValuePair<string, string>> tabBarItems, string selectedTab = null)
        : base(device, measure, new ControlTemplate(typeof(SensorHeaderTemplate)), AggregationInterval.Month, profile)
    {
        this.tabArgument = tabArgument;
        isDateRangeFixed = true;
        ShowTabBar = (tabBarItems?.Count() ?? 0) > 1;
        TabBarHeight = ShowTabBar ? (GridLength)TabBarHeightProperty.DefaultValue : 0;

        if (tabBarItems != null)
        {
            PopulateTabBar(tabBarItems);

            SwitchTo(selectedTab ?? tabBarItems.Last().Key);
        }
    }

    protected override void AssingChartOptionFromModel(ChartView.Options options)
    {
        options.AllowScroll = true;
        options.PrimarySensor = new SensorIdentifier(MeasureType.XNitroGranarTemperature);
        options.SecondarySensors = new SensorIdentifier[] { };
    }

    protected override void OnTabBarCommand(CommandEventArgs e)
    {
        ChangeArgument(tabArgument, e.CommandParameter);
    }

    public static ProfileChartPage CreateWalter(DeviceModel device, IMeasureModel measure)
    {
        DateTime now = DateTime.Now.Date;
        var latestYear = now.Year;

        // In January, the previous year is still the latest season; e.g. in January of year Y,
        // latestYear becomes Y-1.
        if (now.Month < 2)
        {
            latestYear--;
        }

        DevicePosition position = device.FirstPosition ?? device.LastPosition;

        DateTime? deviceRegisterDate = position?.Registered;

        int earliestYear;

        // Without a registration date, only the latest year gets a tab.
        if (deviceRegisterDate.HasValue)
        {
            earliestYear = deviceRegisterDate.Value.Year;

            // A registration in September or later starts from the next season, e.g. October of
            // year Y gives Y+1.
            if (deviceRegisterDate.Value.Month >= 9)
            {
                earliestYear++;
            }
        }
        else
        {
            earliestYear = latestYear;
        }

        // Clamped so that at least one tab exists even for a very recent registration.
        if (earliestYear > latestYear)
        {
            earliestYear = latestYear;
        }

        // Years ascend from earliest to latest, each mapped to 30 September; e.g. earliest Y-2 and
        // latest Y give three tabs.
        var dates = Enumerable.Range(0, 1 + latestYear - earliestYear).Select(x => latestYear - x).OrderBy(x => x).ToArray().Select(x => new DateTime(x, 9, 30)).ToArray();

        // Keys are invariant timestamps passed as the "end" argument, and labels are the year;
        // with no selection given, the last and newest tab is selected.
        var tabBarItems = dates.ToDictionary(x => x.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), x => x.Year.ToString());

        return new ProfileChartPage(Profiles.Walter, "end", device, measure, tabBarItems, null)
        {
            Description = (measure as AgroStatisticsItemModel)?.Description,
            ImageSource = (measure as AgroStatisticsItemModel)?.Image
        };
    }
}
