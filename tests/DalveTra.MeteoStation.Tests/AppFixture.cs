using System.Diagnostics;
using Android.App;
using Android.Content;
using Android.Runtime;
using DalveTra.MeteoStation.Mobile.Droid;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services;
using Microsoft.Maui.Dispatching;

namespace DalveTra.MeteoStation.Tests;

/// <summary>
/// The app in this process, started as Android starts it (the [Application] class first), pointed at
/// the server stand-in through the setting that Urls reads, with its data in a fresh folder.
/// As on the phone (and in the launcher), one UI thread runs the app's posted work in order; tests
/// reach the app's pages and activities on it through RunOnUi.
/// </summary>
public sealed class AppFixture : IDisposable
{
    readonly Process server;
    readonly Thread ui;
    volatile bool stopping;

    public MainApplication Application { get; }

    public AppFixture()
    {
        (server, var serviceBase) = Programs.StartServer();
        var data = Programs.NewDataDirectory();
        Environment.SetEnvironmentVariable("METEOBOT_SERVICE_BASE", serviceBase);
        Environment.SetEnvironmentVariable("METEOBOT_DATA_DIR", data);
        Environment.SetEnvironmentVariable("METEOBOT_BLOBCACHE_DIR", data);

        var prepared = new ManualResetEventSlim();
        ui = new Thread(() =>
        {
            UiLoop.Prepare();
            prepared.Set();
            while (!stopping)
            {
                UiLoop.RunPending();
                UiLoop.WaitForWork(TimeSpan.FromMilliseconds(200));
            }
        }) { IsBackground = true, Name = "UI" };
        ui.Start();
        prepared.Wait();

        Application = RunOnUi(() =>
        {
            var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            application.OnCreate();
            return Task.FromResult(application);
        }).GetAwaiter().GetResult();
    }

    /// <summary>Runs the body on the UI thread; its awaits come back to that thread, and the loop runs between them.</summary>
    public Task RunOnUi(Func<Task> body) => RunOnUi(async () =>
    {
        await body();
        return true;
    });

    public Task RunOnUi(Action body) => RunOnUi(() =>
    {
        body();
        return Task.FromResult(true);
    });

    public Task<T> RunOnUi<T>(Func<Task<T>> body)
    {
        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        UiLoop.Post(async () =>
        {
            try
            {
                done.SetResult(await body());
            }
            catch (Exception e)
            {
                done.SetException(e);
            }
        });
        return done.Task;
    }

    /// <summary>Signs the app in with an installation token of the seed.</summary>
    public static async Task SignIn(string installationToken)
    {
        await UserPreferencesService.GetInstanceAsync();
        await IdentityServiceHelper.SaveTokenAsync(installationToken);
        Assert.True((await TokenServiceHelper.RefreshSessionToken()).Success);
    }

    /// <summary>MainActivity, launched unless it is already the current activity.</summary>
    public static MainActivity StartMainActivity() =>
        ActivityHost.Current as MainActivity ?? (MainActivity)ActivityHost.Launch(typeof(MainActivity), new Intent());

    /// <summary>Waits until done holds, for 20 s at most.</summary>
    public static async Task Until(Func<bool> done)
    {
        var deadline = DateTime.UtcNow.AddSeconds(20);
        while (!done() && DateTime.UtcNow < deadline)
            await Task.Delay(50);
    }

    public void Dispose()
    {
        stopping = true;
        UiLoop.Wake();
        ui.Join(TimeSpan.FromSeconds(5));
        server.Kill(true);
        server.Dispose();
    }
}

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture>
{
}
