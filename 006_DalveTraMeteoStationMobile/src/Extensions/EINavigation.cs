/*
 * Wraps push, pop and page removal so that each one records a telemetry navigation event before
 * acting. The stack count is read before the operation, so it reports the depth prior to the
 * change; pop passes no page.
 */
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI;
using DalveTra.MeteoStation.Web.Models.Telemetry;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Extensions
{
    public static class EINavigation
    {
        public static Task TPushAsync(this INavigation navigation, Page page)
        {
            TelemetryServiceHelper.Navigation(navigation.NavigationStack.Count, page, NavigationCommand.Push);
            return navigation.PushAsync(page);
        }

        public static Task TPopAsync(this INavigation navigation)
        {
            TelemetryServiceHelper.Navigation(navigation.NavigationStack.Count, null, NavigationCommand.Pop);
            // The navigation task is returned as is, so awaiting the wrapper awaits the actual
            // pop.
            return navigation.PopAsync();
        }

        public static void TRemovePage(this INavigation navigation, Page page)
        {
            TelemetryServiceHelper.Navigation(navigation.NavigationStack.Count, page, NavigationCommand.RemovePage);
            navigation.RemovePage(page);
        }
    }
}
