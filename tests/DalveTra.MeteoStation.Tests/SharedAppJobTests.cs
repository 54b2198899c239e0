using System.Globalization;
using System.Text.RegularExpressions;
using DalveTra.MeteoStation.Mobile.Resources;

namespace DalveTra.MeteoStation.Tests;

/// <summary>
/// Jobs of the shared app as a user runs them through the launcher, signed in as the seeded account:
/// a wizard step's message, the crop thresholds of the settings, the sensor chart's header, the
/// sensor table's days (one class each, so that they run side by side).
/// </summary>
static class SignedIn
{
    const string Code = "424242";

    public static string Run(params string[] lines)
    {
        var (server, serviceBase) = Programs.StartServer(Code);
        try
        {
            var signIn = new[] { "English", "2", "type 1 = demo@example.com", "NEXT", $"type 1 = {Code}", "NEXT", "ENTER" };
            return Programs.RunApp(Programs.NewDataDirectory(), serviceBase, signIn.Concat(lines).ToArray());
        }
        finally
        {
            server.Kill(true);
            server.Dispose();
        }
    }

    /// <summary>The screens the launcher printed for a page, in order.</summary>
    public static string[] Screens(string output, string page) =>
        output.Split("==== ").Where(x => x.StartsWith(page + ":")).ToArray();
}

public class WizardMessageTests
{
    [Fact]
    public void FieldWizardShowsTheMessageOfAStepThatCannotGoOn()
    {
        var output = SignedIn.Run("menu", "New field", "NEXT");

        Assert.Contains(AppResources.FieldDrawWarning, SignedIn.Screens(output, "DesignWizardPage").Last());
    }
}

public class CropThresholdTests
{
    [Fact]
    public void CropThresholdChangedInSettingsIsSavedAndComesBack()
    {
        var output = SignedIn.Run("menu", "Settings", "Growing degree day thresholds", "Apples", "type 1 = 8", "DONE",
            "back", "Save", "menu", "Settings", "Growing degree day thresholds");

        var lists = SignedIn.Screens(output, "CropThresholdListPage");
        Assert.Contains("- Apples | 6 |", lists.First());
        Assert.Contains("- Apples | 8 |", lists.Last());
    }

    [Fact]
    public void BuiltInCropThresholdIsShownInTheChosenUnit()
    {
        // Rice has no threshold from the server, so the list shows the built-in 15 °C
        var output = SignedIn.Run("menu", "Settings", "UNITS", "type 1 = °F", "Save", "menu", "Settings", "Growing degree day thresholds");

        Assert.Contains("- Rice | 59 | 95", SignedIn.Screens(output, "CropThresholdListPage").Last());
    }
}

public class SensorChartTests
{
    [Fact]
    public void SensorChartHeaderShowsTheStationAndTheSensor()
    {
        var output = SignedIn.Run("btnList", "Orchard", "Air temperature", "show");

        var chart = SignedIn.Screens(output, "SensorDataChartPage").Last();
        Assert.Contains("Orchard", chart);
        Assert.Contains("Air temperature", chart);
    }
}

public class SensorTableTests
{
    [Fact]
    public void SensorTableGoesBackADay()
    {
        // "OK" closes an error dialog where the server cannot answer the table's period
        var output = SignedIn.Run("btnList", "Orchard", "Air temperature", "NavigationButton", "OK", "btnArrowLeft", "OK", "show");

        var dates = SignedIn.Screens(output, "SensorDataTablePage")
            .Select(x => Regex.Match(x, @"\(btnCalendar\)[^\n]*\n\s*(\S+)\n").Groups[1].Value)
            .Where(x => x.Length > 0)
            .Select(x => DateTime.Parse(x, CultureInfo.InvariantCulture))
            .ToArray();
        Assert.DoesNotContain("InvalidOperationException", output);
        Assert.Equal(dates.First().AddDays(-1), dates.Last());
    }
}
