using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;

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
}
