/*
 * Wraps push, pop and remove on a navigation stack. Each first reports a telemetry event with the
 * stack depth before the change, the page involved and the command, then performs the operation.
 */
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models.Telemetry;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Extensions;

public static class EINavigation
{
    public static Task TPushAsync(this INavigation navigation, Page page)
    {
        TelemetryServiceHelper.Navigation(navigation.NavigationStack.Count, page, NavigationCommand.Push);
        return navigation.PushAsync(page);
    }
    public static Task<Page> TPopAsync(this INavigation navigation)
    {
        // A pop names no page, so null is reported.
        TelemetryServiceHelper.Navigation(navigation.NavigationStack.Count, null, NavigationCommand.Pop);
        return navigation.PopAsync();
    }
    public static void TRemovePage(this INavigation navigation, Page page)
    {
        TelemetryServiceHelper.Navigation(navigation.NavigationStack.Count, page, NavigationCommand.Remove);
        navigation.RemovePage(page);
    }
}
