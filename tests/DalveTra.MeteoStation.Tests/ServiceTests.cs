using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Tests;

/// <summary>The app's services against the server stand-in.</summary>
[Collection("app")]
public class ServiceTests
{
    public ServiceTests(AppFixture app)
    {
    }

    [Fact]
    public async Task SignedInUserGetsTheSeededStations()
    {
        await UserPreferencesService.GetInstanceAsync();
        await IdentityServiceHelper.SaveTokenAsync("seed-installation-token");
        var login = await TokenServiceHelper.RefreshSessionToken();
        Assert.True(login.Success, login.Message);

        var devices = await new DeviceService(TokenServiceHelper.SessionToken).GetDevices();

        Assert.Equal(new[] { 101, 102, 201 }, devices.Items.Select(x => x.ID).OrderBy(x => x));
    }

    [Fact]
    public async Task FilteredStationQueryLeavesTheWholeListCached()
    {
        await UserPreferencesService.GetInstanceAsync();
        await IdentityServiceHelper.SaveTokenAsync("seed-installation-token");
        Assert.True((await TokenServiceHelper.RefreshSessionToken()).Success);
        var service = new DeviceService(TokenServiceHelper.SessionToken);

        // Task.WhenAll waits for every task GetDevicesWithUpdate returns, so the updates have
        // finished before the cache is read.
        await Task.WhenAll(service.GetDevicesWithUpdate(new DeviceIndexQuery { ID = new[] { 101 } }));

        // An unfiltered read must still give all three stations, which shows the filtered answer
        // did not replace the cached whole list.
        Assert.Equal(new[] { 101, 102, 201 }, (await service.GetDevices()).Items.Select(x => x.ID).OrderBy(x => x));
    }
}
