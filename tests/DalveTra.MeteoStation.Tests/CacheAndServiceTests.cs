/*
 * Runs the app's local cache and BaseService's error handling against the shared app of the "app"
 * collection, whose fixture has already pointed the app at the test server and a fresh data
 * folder. The cache test checks expiry by relative lifetime and by absolute time, and removal by
 * Invalidate. The service tests save the seed installation token and then check four cases: a
 * rejected session token being renewed, a refused request's message, a port that nothing listens
 * on, and an answer that is not JSON. Tests that sign in share TokenServiceHelper's static session
 * token.
 */
using System.Net;
using System.Net.Sockets;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.Services.Cache;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Grant;

namespace DalveTra.MeteoStation.Tests;

/// <summary>The local cache (Akavache stand-in) and BaseService's handling of rejected and unanswered calls.</summary>
[Collection("app")]
public class CacheAndServiceTests
{
    /// <summary>
    /// Taking the fixture makes xUnit start the shared app before these tests run; nothing of it is
    /// kept.
    /// </summary>
    public CacheAndServiceTests(AppFixture app)
    {
    }

    [Fact]
    public async Task CachedItemLivesUntilItsExpiryAndGoesWhenInvalidated()
    {
        var cache = LocalCache.GetInstance();
        // A relative lifetime of 300 ms; the 600 ms wait below is twice that, so this entry must
        // be gone after it.
        await cache.SetObject("test:lifetime", "kept", TimeSpan.FromMilliseconds(300));
        await cache.SetObject("test:until", "kept", DateTime.Now.AddMinutes(5));
        // An absolute expiry already in the past: a read of this entry fails at once with
        // KeyNotFoundException, not null.
        await cache.SetObject("test:past", "gone", DateTime.Now.AddMinutes(-5));
        // No expiry given: the entry stays until it is invalidated.
        await cache.SetObject("test:forever", "kept");

        Assert.Equal("kept", await cache.GetObject<string>("test:lifetime"));
        Assert.Equal("kept", await cache.GetObject<string>("test:until"));
        await Assert.ThrowsAsync<KeyNotFoundException>(() => cache.GetObject<string>("test:past"));

        await Task.Delay(600);
        await Assert.ThrowsAsync<KeyNotFoundException>(() => cache.GetObject<string>("test:lifetime"));

        // Invalidate removes only the named key; the five-minute entry is read again afterwards to
        // show it survives.
        await cache.Invalidate("test:forever");
        await Assert.ThrowsAsync<KeyNotFoundException>(() => cache.GetObject<string>("test:forever"));
        Assert.Equal("kept", await cache.GetObject<string>("test:until"));
    }

    [Fact]
    public async Task RejectedTokenIsRenewedAndTheCallRetried()
    {
        // Same preparation as AppFixture.SignIn but without refreshing the session token, so the
        // service below starts with a token the server refuses.
        await UserPreferencesService.GetInstanceAsync();
        await IdentityServiceHelper.SaveTokenAsync("seed-installation-token");

        // The call only succeeds if BaseService gets a new session token from the saved
        // installation token and repeats the request.
        var devices = await new DeviceService("rejected-token").GetDevices(new DeviceIndexQuery());

        Assert.NotNull(devices);
        Assert.Contains(devices.Items, x => x.ID == 101);
        // The renewed token replaces the rejected one in TokenServiceHelper.SessionToken.
        Assert.False(string.IsNullOrEmpty(TokenServiceHelper.SessionToken));
        Assert.NotEqual("rejected-token", TokenServiceHelper.SessionToken);
    }

    [Fact]
    public async Task RefusedRequestCarriesTheServersMessageAndFieldErrors()
    {
        await UserPreferencesService.GetInstanceAsync();
        await IdentityServiceHelper.SaveTokenAsync("seed-installation-token");
        Assert.True((await TokenServiceHelper.RefreshSessionToken()).Success);

        // A grant with a station but no recipient; the server answers 400, and Message joins its
        // general text and the field error with a newline.
        var result = await new GrantService(TokenServiceHelper.SessionToken).Create(new DeviceAccessCreateModel { DeviceIDs = new[] { 101 } });

        Assert.False(result.Success);
        Assert.Equal(HttpStatusCode.BadRequest, result.StatusCode);
        Assert.Equal("The request is invalid." + Environment.NewLine + "A recipient and at least one station are required.", result.Message);
    }

    [Fact]
    public async Task CallThatGetsNoAnswerFailsWithTheCommunicationError()
    {
        // Port 0 lets the system pick a free port; stopping the listener leaves a port where
        // connections are refused.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop(); // nothing listens there now

        using var service = new ProbeService();
        var result = await service.Get($"http://localhost:{port}/api/Device/Index");

        Assert.False(result.Success);
        // RequestError holds the Faulted status of the failed send.
        Assert.Equal(TaskStatus.Faulted, result.RequestError);
        Assert.EndsWith(Mobile.Resources.AppResources.CommunicationErrorAPI, result.Message);
    }

    [Fact]
    public async Task AnswerThatIsNotJsonFailsInsteadOfThrowing()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        // A one-shot server: it reads the request once, answers 200 with an HTML body and closes,
        // so the failure can come only from reading the body, not from the status.
        var answer = Task.Run(async () =>
        {
            using var client = await listener.AcceptTcpClientAsync();
            var stream = client.GetStream();
            await stream.ReadAsync(new byte[4096]);
            var page = "<html>Down for maintenance</html>";
            await stream.WriteAsync(System.Text.Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Type: text/html\r\nContent-Length: {page.Length}\r\nConnection: close\r\n\r\n{page}"));
        });

        using var service = new ProbeService();
        var result = await service.Get($"http://localhost:{port}/api/Device/Index");
        // Awaited after the call so that an error in the hand-written server also fails the test.
        await answer;
        listener.Stop();

        Assert.False(result.Success);
        // No exception escapes Get; the result only reports failure with no data.
        Assert.Null(result.Data);
    }

    [Fact]
    public async Task RecommendationWithNothingCachedReadsAsNone()
    {
        // With nothing cached for these arguments the call still returns a model, whose Data is
        // null.
        var model = await new NitroCacheService("no-token").GetRecommendation(1, 1);

        Assert.Null(model.Data);
    }

    /// <summary>Calls BaseService's own GET path (no cache) for an address of the test's choosing.</summary>
    sealed class ProbeService : BaseService
    {
        public Task<StatusModel<DevicesModel>> Get(string url) => GetAsyncFromService<DevicesModel>(url, false);
    }
}
