/*
 * Tests app code that asks the phone for something, each run on the fixture's UI thread with
 * MainActivity started first in the constructor. The phone's answers are set through environment
 * variables (a camera image, a location, denied permissions, Wi-Fi networks), and each test clears
 * what it set in a finally block. MapPage's private map field and click handler are reached by
 * reflection, so the field map can be given a camera position and its mark-here button pressed
 * without a screen. The place search and network tests call their services directly.
 */
using System.Reflection;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Resources;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Mobile.UI.Field;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Mobile.UI.MeteoStation.Register;
using DalveTra.MeteoStation.Web.Models;
using Microsoft.Maui.Networking;
using ZXing.Net.Maui.Controls;
using Location = DalveTra.MeteoStation.Web.Models.Location;

namespace DalveTra.MeteoStation.Tests;

/// <summary>The jobs that ask the phone: its permissions, its place search, its Wi-Fi.</summary>
[Collection("app")]
public class PhoneJobTests
{
    readonly AppFixture app;

    public PhoneJobTests(AppFixture app)
    {
        this.app = app;
        // The location and permission services work through the current activity;
        // StartMainActivity reuses MainActivity if it is already current.
        app.RunOnUi(() => AppFixture.StartMainActivity()).GetAwaiter().GetResult();
    }

    [Fact]
    public Task StationCodeIsReadOnceTheCameraIsAllowed() => app.RunOnUi(async () =>
    {
        // The QR image path is handed to the camera view through its setting; the page's model is
        // filled once the code is read.
        Environment.SetEnvironmentVariable(CameraBarcodeReaderView.CameraImageSetting, Path.Combine(Programs.Root, "stubs/ZXing.Net.Maui/station-301-qr.png"));
        try
        {
            var page = new CameraInputPage();
            page.InitializeOnAppearing();
            await AppFixture.Until(() => page.Model != null);

            Assert.Equal("0C3D4E01", page.Model?.SerialText);
            Assert.Equal("4321", page.Model?.PIN);
            // Cleanup runs before the finally clears the image setting, pairing it with
            // InitializeOnAppearing.
            page.CleanUpOnDisappearing();
        }
        finally
        {
            Environment.SetEnvironmentVariable(CameraBarcodeReaderView.CameraImageSetting, null);
        }
    });

    static MapPage FieldMapShown()
    {
        var page = new MapPage();
        // the camera that the map reports once it is shown
        var map = (MeteoMapView)typeof(MapPage).GetField("map", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(page)!;
        map.CameraView = new CameraView(new Location(45m, 19m));
        return page;
    }

    /// <summary>
    /// The click handler is private, so it is invoked by reflection with the page as sender and
    /// empty event arguments.
    /// </summary>
    static void MarkHere(MapPage page) =>
        typeof(MapPage).GetMethod("btnMarkHere_Clicked", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(page, new object[] { page, EventArgs.Empty });

    [Fact]
    public Task MarkHerePutsAFieldCornerAtThePhonesLocation() => app.RunOnUi(async () =>
    {
        Environment.SetEnvironmentVariable("METEOBOT_LOCATION", "45.2551,19.8452");
        try
        {
            var page = FieldMapShown();
            MarkHere(page);
            // The corner is added after the page's own awaits, so it is polled for.
            await AppFixture.Until(() => page.DesignPoints.Any());

            var corner = Assert.Single(page.DesignPoints);
            // The coordinates from the setting come back exactly as decimals.
            Assert.Equal(45.2551m, corner.Latitude);
            Assert.Equal(19.8452m, corner.Longitude);
        }
        finally
        {
            Environment.SetEnvironmentVariable("METEOBOT_LOCATION", null);
        }
    });

    [Fact]
    public Task RefusedLocationPutsNoCornerAndSaysWhy() => app.RunOnUi(async () =>
    {
        Environment.SetEnvironmentVariable("METEOBOT_LOCATION", "45.2551,19.8452");
        // Both fine and coarse location are denied; denying fine alone leaves location granted
        // through coarse.
        Environment.SetEnvironmentVariable("METEOBOT_DENY", $"{Android.Manifest.Permission.AccessFineLocation},{Android.Manifest.Permission.AccessCoarseLocation}");
        try
        {
            var page = FieldMapShown();
            MarkHere(page);
            await AppFixture.Until(() => !string.IsNullOrEmpty(page.Message));

            // The page shows the field-boundary permission prompt and adds no corner.
            Assert.Equal(AppResources.LocationPermissionPromptFieldBoundary, page.Message);
            Assert.Empty(page.DesignPoints);
        }
        finally
        {
            Environment.SetEnvironmentVariable("METEOBOT_DENY", null);
            Environment.SetEnvironmentVariable("METEOBOT_LOCATION", null);
        }
    });

    [Fact]
    public async Task PlaceFoundByItsNameGivesItsLocation()
    {
        using var service = new PlaceService();
        service.Initialize();

        // The partial name "novi s" gives exactly one place; its ID is then used in a second call
        // for its coordinates.
        var place = Assert.IsType<PlaceModel>(Assert.Single(await service.Query("novi s")));
        var location = await service.GetLocation(place.ID);

        Assert.Equal("Novi Sad, Serbia", place.Text);
        Assert.Equal(45.2671m, location.Latitude);
        Assert.Equal(19.8335m, location.Longitude);
    }

    [Fact]
    public async Task NetworkSetUpHearsThePhoneJoinAndLeaveTheStationsNetwork()
    {
        // One network, Meteobot-Config, is made known together with an address.
        Environment.SetEnvironmentVariable("METEOBOT_WIFI_NETWORKS", "Meteobot-Config=127.0.0.9");
        var heard = new List<NetworkAccess>();
        var setup = new ConnectionSetupService(new WiFiManager());
        setup.ConnectivityChanged += (s, e) => { lock (heard) heard.Add(e.NetworkAccess); };
        try
        {
            setup.Request("Meteobot-Config", false, TimeSpan.FromSeconds(5));
            await AppFixture.Until(() => heard.Count == 1);
            // While the phone is joined to the station's network, access is Local.
            Assert.Equal(NetworkAccess.Local, setup.Connectivity.NetworkAccess);

            // Leaving that network goes through None and back to Internet, three events in all.
            setup.WiFiManager.Suspend();
            await AppFixture.Until(() => heard.Count == 3);
            Assert.Equal(new[] { NetworkAccess.Local, NetworkAccess.None, NetworkAccess.Internet }, heard);
            Assert.Equal(NetworkAccess.Internet, setup.Connectivity.NetworkAccess);
        }
        finally
        {
            // Dispose runs in finally, so the service is released even when an assertion fails.
            setup.Dispose();
            Environment.SetEnvironmentVariable("METEOBOT_WIFI_NETWORKS", null);
        }
    }
}
