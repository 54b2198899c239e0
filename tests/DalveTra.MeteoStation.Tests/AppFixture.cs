using System.Diagnostics;
using Android.App;
using Android.Runtime;
using DalveTra.MeteoStation.Mobile.Droid;

namespace DalveTra.MeteoStation.Tests;

/// <summary>
/// The app in this process, started as Android starts it (the [Application] class first), pointed at
/// the server stand-in through the setting that Urls reads, with its data in a fresh folder.
/// </summary>
public sealed class AppFixture : IDisposable
{
    readonly Process server;

    public MainApplication Application { get; }

    public AppFixture()
    {
        (server, var serviceBase) = Programs.StartServer();
        var data = Programs.NewDataDirectory();
        Environment.SetEnvironmentVariable("METEOBOT_SERVICE_BASE", serviceBase);
        Environment.SetEnvironmentVariable("METEOBOT_DATA_DIR", data);
        Environment.SetEnvironmentVariable("METEOBOT_BLOBCACHE_DIR", data);

        Application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
        Application.OnCreate();
    }

    public void Dispose()
    {
        server.Kill(true);
        server.Dispose();
    }
}

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture>
{
}
