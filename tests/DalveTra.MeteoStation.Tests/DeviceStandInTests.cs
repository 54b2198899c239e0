using System.Reflection;
using CommunityToolkit.Mvvm.Messaging;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.Models.Messages;
using DalveTra.MeteoStation.Mobile.Models.Probe;
using DalveTra.MeteoStation.Mobile.UI;
using DalveTra.MeteoStation.Nitro.Services.Nitro;
using Microsoft.Maui.Graphics;
using Microsoft.Maui;
using Plugin.BluetoothLE;
using SkiaSharp;
using Permissions = DalveTra.MeteoStation.Mobile.Platform.Permissions;

namespace DalveTra.MeteoStation.Tests;

/// <summary>The project's own code on the device stand-ins: drawing surface, Bluetooth tester, permission answers.</summary>
[Collection("app")]
public class DeviceStandInTests
{
    readonly AppFixture app;

    public DeviceStandInTests(AppFixture app)
    {
        this.app = app;
    }

    [Fact]
    public Task ThresholdSliderRepaintsItsBandsWhenAThresholdIsSet() => app.RunOnUi(() =>
    {
        var view = new SnapshotSliderView { AbsoluteLow = 0m, AbsoluteHigh = 100m };
        ((IView)view).Arrange(new Rect(0, 0, 300, (double)view.TotalHeight));
        view.Refresh();

        Assert.NotNull(view.Painted);
        Assert.Equal(300, view.Painted.Width);
        Assert.Contains(SKColors.Green, view.Painted.Pixels);
        Assert.DoesNotContain(SKColors.Red, view.Painted.Pixels);

        view.CriticalLow = 30m; // the property change repaints

        Assert.Contains(SKColors.Red, view.Painted.Pixels);
    });

    /// <summary>Keeps what the project's drawing left on the surface.</summary>
    sealed class SnapshotSliderView : MultiSliderView
    {
        public SKBitmap Painted;

        public override void Draw(SKSurface surface, SKImageInfo info)
        {
            base.Draw(surface, info);
            using var image = surface.Snapshot();
            Painted = SKBitmap.FromImage(image);
        }
    }

    [Fact]
    public Task TesterAdvertisementBecomesAReadingOfTheCollection() => app.RunOnUi(async () =>
    {
        AppFixture.StartMainActivity(); // the platform services (location) hang on it, as on the phone
        var adapter = new Adapter(AdapterStatus.PoweredOn);
        CrossBleAdapter.Current = adapter;
        try
        {
            using var service = new CollectorService();
            var collection = new ProbeCollectionViewModel(service);
            collection.Subscribe();
            await collection.RequestCollectionStart();
            // MAUI's permission check has no implementation on plain net10.0 (it throws), so the
            // granted Bluetooth permission is set as DoDefaultRefresh sets it from a Granted answer.
            typeof(TesterReader).GetField("isPermissionGranted", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(service.TesterReader, true);
            await service.TesterReader.DoDefaultAction(); // permission granted, adapter on: scans for the tester
            Assert.True(adapter.IsScanning);

            // spad 0x01F4 = 50.0, reading number 7, battery and temperature bytes
            adapter.ReportScanResult(new ScanResult(new AdvertisementData
            {
                LocalName = "Tester-1",
                ServiceData = new[] { new byte[] { 0x01, 0xF4, 7, 200, 128 } },
            }));
            await Task.Yield(); // the scan result reaches the app through the UI loop

            var reading = Assert.Single(collection.Items);
            Assert.Equal(50.0, reading.Tester.Data.Spad, 3);
            Assert.Equal(7, reading.Tester.Data.Number);
            Assert.Equal("Tester-1", service.DeviceName);
            Assert.Equal(TesterReaderState.Calibrated, collection.TesterState);
        }
        finally
        {
            CrossBleAdapter.Current = null;
        }
    });

    [Fact]
    public Task PermissionAnswerReachesTheAppAsThePermissionThatWasAsked() => app.RunOnUi(async () =>
    {
        var heard = new List<PermissionChangeMessage>();
        var recipient = new object();
        WeakReferenceMessenger.Default.Register<PermissionChangeMessage>(recipient, (r, m) => heard.Add(m));
        Environment.SetEnvironmentVariable("METEOBOT_DENY", $"{Android.Manifest.Permission.Camera},{Android.Manifest.Permission.AccessFineLocation}");
        try
        {
            var activity = AppFixture.StartMainActivity();
            var service = new PermissionService();

            Assert.False(service.Request(Permissions.Camera, activity));
            Assert.False(service.Request(Permissions.Location, activity));
            await Task.Yield(); // the answers reach the activity through the UI loop

            Assert.Equal(new[] { Permissions.Camera, Permissions.Location }, heard.Select(x => x.Permission));
            Assert.Equal(new[] { false, true }, heard.Select(x => x.Granted)); // the camera refused; location's set has coarse granted
        }
        finally
        {
            Environment.SetEnvironmentVariable("METEOBOT_DENY", null);
            WeakReferenceMessenger.Default.UnregisterAll(recipient);
        }
    });
}
