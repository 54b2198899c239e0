using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

namespace DalveTra.MeteoStation.Tests;

/// <summary>
/// Starts the built programs as a user does: the server stand-in, and the app through the Android
/// launcher stand-in with typed lines on its input.
/// </summary>
static class Programs
{
    static readonly string Configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name;

    public static readonly string Root = FindRoot();

    static string FindRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir!.FullName, "MeteoStation.sln")))
            dir = dir.Parent;
        return dir.FullName;
    }

    static string Built(string project, string dll) =>
        Path.Combine(Root, project, "bin", Configuration, "net10.0", dll);

    public static string NewDataDirectory() => Directory.CreateTempSubdirectory("meteobot-test-").FullName;

    /// <summary>
    /// Starts the server on a free loopback port and returns its base address for the app; a
    /// confirmation code, when given, is the one its SMS "sends".
    /// </summary>
    public static (Process Process, string ServiceBase) StartServer(string confirmationCode = null)
    {
        var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
        if (confirmationCode != null)
            info.Environment["METEOBOT_CONFIRMATION_CODE"] = confirmationCode;
        info.ArgumentList.Add(Built("stubs/Server", "DalveTra.MeteoStation.Server.dll"));
        info.ArgumentList.Add("--urls");
        info.ArgumentList.Add("http://127.0.0.1:0");
        var process = Process.Start(info)!;
        var deadline = DateTime.UtcNow.AddSeconds(60);
        string line;
        while ((line = process.StandardOutput.ReadLine()) != null && DateTime.UtcNow < deadline)
        {
            var match = Regex.Match(line, @"Now listening on: (http://127\.0\.0\.1:\d+)");
            if (match.Success)
            {
                process.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
                return (process, match.Groups[1].Value + "/api/");
            }
        }
        process.Kill();
        throw new InvalidOperationException("the server did not start");
    }

    /// <summary>Runs the app through the launcher, types the lines, and returns what the screen showed.</summary>
    public static string RunApp(string dataDirectory, string serviceBase, params string[] lines)
    {
        var info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            StandardOutputEncoding = Encoding.UTF8,
        };
        info.ArgumentList.Add(Built("stubs/Android/Launcher", "Launcher.dll"));
        // a phone of its own: what in-process tests set for their stand-ins (camera picture, refused permissions) stays out
        info.Environment.Remove("METEOBOT_CAMERA_IMAGE");
        info.Environment.Remove("METEOBOT_DENY");
        info.Environment.Remove("METEOBOT_LOCATION");
        info.Environment.Remove("METEOBOT_WIFI_NETWORKS");
        info.Environment["METEOBOT_DATA_DIR"] = dataDirectory;
        info.Environment["METEOBOT_BLOBCACHE_DIR"] = dataDirectory;
        if (serviceBase != null)
            info.Environment["METEOBOT_SERVICE_BASE"] = serviceBase;
        using var process = Process.Start(info)!;
        var output = process.StandardOutput.ReadToEndAsync();
        var errors = process.StandardError.ReadToEndAsync();
        foreach (var line in lines.Append("quit"))
            process.StandardInput.WriteLine(line);
        process.StandardInput.Close();
        if (!process.WaitForExit(120_000))
        {
            process.Kill(true);
            throw new TimeoutException("the app did not quit: " + output.Result);
        }
        return output.Result + errors.Result;
    }
}
