using System.Globalization;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using DalveTra.MeteoStation.Mobile;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.ClientUserRequest;
using DalveTra.MeteoStation.Web.Models.Enum;
using Newtonsoft.Json.Linq;

namespace DalveTra.MeteoStation.Tests;

/// <summary>The app's services and the server stand-in read and answer the same shapes.</summary>
[Collection("app")]
public class ServerAgreementTests
{
    /// <summary>
    /// xUnit hands in the collection's shared AppFixture, but nothing is kept from it.
    /// </summary>
    public ServerAgreementTests(AppFixture app)
    {
    }

    [Fact]
    public void NewUserRegisteredByEmailThenPhoneSeesTheEmailInTheProfile()
    {
        // The code given here is what the server's SMS carries, and it is typed back later at the
        // confirmation step.
        var (server, serviceBase) = Programs.StartServer("246810");
        try
        {
            // A new data directory starts the app as a fresh install. The lines register by email,
            // then by phone, enter the code, and end on the profile tab of Settings.
            var screen = Programs.RunApp(Programs.NewDataDirectory(), serviceBase,
                "English", "2", "type 1 = grower@example.com", "NEXT", "type 2 = 7700900125", "NEXT",
                "type 1 = 246810", "NEXT", "ENTER", "OK", "menu", "Settings", "PROFILE");

            // Only the last Settings screen is searched, so the address typed on the registration
            // pages earlier in the output cannot satisfy the match.
            var profile = screen[screen.LastIndexOf("==== SettingsPage")..];
            Assert.Matches(new Regex("^  grower@example.com$", RegexOptions.Multiline), profile);
        }
        finally
        {
            // Kill(true) ends the server's whole process tree, and the finally block runs it even
            // when an assert has failed.
            server.Kill(true);
        }
    }

    [Fact]
    public async Task StationAddedByCodeAndPinIsListedUnderItsName()
    {
        await AppFixture.SignIn("seed-installation-token-2");
        try
        {
            var wizard = new DeviceRegisterWizardService(TokenServiceHelper.SessionToken);

            // The wrong PIN must be refused before the right one is tried. Register then relies on
            // the wizard's state from that last successful Verify.
            Assert.False((await wizard.Verify(new DeviceVerification { SerialText = "170000301", PIN = "1234" })).Success);
            var verified = await wizard.Verify(new DeviceVerification { SerialText = "170000301", PIN = "4321" });
            Assert.True(verified.Success, verified.Message);
            Assert.True((await wizard.Register("Hill station")).Success, wizard.LastMessage);

            var devices = await new DeviceService(TokenServiceHelper.SessionToken).GetDevices(new DeviceIndexQuery());
            // Single fails if the new device is missing or is listed twice.
            Assert.Equal("Hill station", devices.Items.Single(x => x.ID == wizard.DeviceID).OwnershipName);
            Assert.Equal(301, wizard.DeviceID);
        }
        finally
        {
            await AppFixture.SignIn("seed-installation-token");
        }
    }

    [Fact]
    public async Task StationSettingsSaveAndComeBackAsSent()
    {
        await AppFixture.SignIn("seed-installation-token-2");
        try
        {
            var token = TokenServiceHelper.SessionToken;
            var place = new Web.Models.Location(45.19m, 19.71m);

            // Each write goes through its own service built for station 201. The summary read
            // afterwards proves that all three were stored.
            var position = await new DevicePositionWizardService(token, 201).Position(place, "By the canal");
            Assert.True(position.Success, position.Message);
            Assert.True((await new DeviceCalibrationService(token, 201).Calibrate(new DeviceCalibration { SoilMoistureDepths = new() { [0] = 25 } })).Success);
            Assert.True((await new DeviceEditService(token, 201).Edit("Canal station")).Success);

            var summary = (await new DeviceSetupService(token).GetConfigurationSummary(201)).Data;
            Assert.Equal("Canal station", summary.DeviceOwnershipName);
            Assert.Equal("By the canal", summary.LocationName);
            Assert.Equal(place.Latitude, summary.LocationPoint.Latitude);
            Assert.Equal(25, summary.Calibration.SoilMoistureDepths[0]);
        }
        finally
        {
            await AppFixture.SignIn("seed-installation-token");
        }
    }

    [Fact]
    public async Task ExportListsStationsByNameAndItsAnswerIsShown()
    {
        await AppFixture.SignIn("seed-installation-token");
        using var service = new ExportService(TokenServiceHelper.SessionToken);

        var stations = await service.IndexDevices();
        Assert.Contains(stations, x => x.ID == 102 && x.ListItemTitle == "Orchard");

        // The request covers today minus two days up to today, aggregated by day.
        var answer = await service.RequestDevice(new DeviceMeasurementExportRequest
        {
            DeviceID = 102,
            StartDate = DateTime.Today.AddDays(-2),
            EndDate = DateTime.Today,
            AggregationInterval = AggregationInterval.Day,
        });
        // RequestPage shows the message of an answer that is not allowed (the export is being prepared)
        Assert.False(answer.IsAllowed);
        // The message must name the seeded account's address.
        Assert.Contains("demo@example.com", answer.Message);
    }

    [Fact]
    public async Task FieldAreaIsReadInSquareMetresAndFarmNamesAreOffered()
    {
        await AppFixture.SignIn("seed-installation-token");
        var token = TokenServiceHelper.SessionToken;

        var field = (await new FieldService(token).Get(11)).Data;
        // The server gives the area in square metres. Shown in hectares it must be 12.5, that is
        // 125,000 m² divided by 10,000.
        Assert.Equal(12.5, new FieldDetailsModel(field, AreaUnit.Hectare).Variety.Area.Value);

        var farms = await new FarmAutocompleteService(token).Query("home");
        Assert.Equal(new[] { "Home farm" }, farms.Select(x => x.Text));
    }

    [Fact]
    public async Task AlarmResetRestoresTheTemplateAndKeepsItsStateAndMute()
    {
        await AppFixture.SignIn("seed-installation-token");
        using var service = new AlarmService(TokenServiceHelper.SessionToken, 102);
        var settings = await service.Get(3);
        settings.Thresholds.Single().WarningLow = 5;
        // Edit answers with the saved settings, so the new warning level is read back from the
        // server.
        Assert.Equal(5, (await service.Edit(3, settings)).Thresholds.Single().WarningLow);
        await service.Mute(3);

        var reset = await service.Reset(3);
        // Unmute runs before the asserts, so alarm 3 is left unmuted for the other tests while
        // reset already holds the state to check.
        await service.Unmute(3);

        Assert.Equal(3, reset.ID);
        Assert.True(reset.IsActive);
        Assert.NotNull(reset.MutedUntil);
        // Reset replaced the edited 5 with the template's value, yet IsActive and MutedUntil above
        // kept the alarm's state and its mute.
        Assert.Equal(2, reset.Thresholds.Single().WarningLow);
        Assert.Equal(0, reset.Thresholds.Single().CriticalLow);
    }

    [Fact]
    public async Task EveryLanguageOfTheLanguagePageHasItsPhoneRegion()
    {
        using var service = new PhoneNumberService();
        foreach (var language in LanguageUtils.LanguagesArray)
        {
            // RegionInfo needs a culture that has a region, and a neutral culture name makes it
            // throw, so every listed culture must be a specific one.
            var region = new RegionInfo(language.Culture).TwoLetterISORegionName;
            Assert.True((await service.GetCountryCodeForRegion(region)).HasValue, region);
        }
    }

    [Fact]
    public async Task SensorTableAsksAutoAndGetsTheDaysReadings()
    {
        await AppFixture.SignIn("seed-installation-token");
        var offset = TimeSpan.FromHours(1);
        var today = DateTimeOffset.UtcNow.ToOffset(offset).Date;

        // The range runs from that midnight to one tick before the next, so it covers exactly one
        // day at the UTC+1 offset also passed to the service.
        var rows = await new MeteoStationService(TokenServiceHelper.SessionToken).GetMeasuresForTable(
            "0A1B2C02", null, today, today.AddDays(1).AddTicks(-1), offset, MeasureType.AirTemperature, null);

        Assert.True(rows.Success, rows.Message);
        Assert.NotEmpty(rows.Data);
        Assert.All(rows.Data, x => Assert.Equal(today, x.Key.Date));
    }

    /// <summary>As the chart page (005 Assets/Charts/Layout.html) fetches it: the tab's interval, the moment, the sensors.</summary>
    [Fact]
    public async Task ChartDataCoversTheTabsPeriodUnderTheSensorNamesAsked()
    {
        await AppFixture.SignIn("seed-installation-token");
        // The moment is sent as yyyyMMddHHmmss at UTC+1, both as now and as the chart's center.
        var now = DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(1)).ToString("yyyyMMddHHmmss");
        using var http = new HttpClient();
        http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", TokenServiceHelper.SessionToken);

        // the Week tab asks daily values
        var week = JArray.Parse(await http.GetStringAsync($"{Urls.Measure_GetForPeriodChart}?serialHex=0A1B2C01&sensors=WindSpeed%3BWind&aggregationInterval=Day&now={now}&center={now}"));
        var days = week.Select(x => x.Value<DateTime>("Time")).ToList();
        // Seven daily points span six days between the first and the last, so a smaller span means
        // the week is not covered.
        Assert.True((days.Max() - days.Min()).TotalDays >= 6, string.Join(", ", days));
        Assert.All(week, x => Assert.NotNull(x["Measures"]!["Wind"]));
        Assert.All(week, x => Assert.NotNull(x["Measures"]!["WindSpeed"]));

        // the Month tab asks weekly values; the station has three weeks of readings. The oldest and the newest
        // week may hold only night readings (a Sunday evening, a Monday before sunrise), the whole weeks between hold daylight
        var month = JArray.Parse(await http.GetStringAsync($"{Urls.Measure_GetForPeriodChart}?serialHex=0A1B2C01&sensors=Evapotranspiration&aggregationInterval=Week&now={now}&center={now}"));
        Assert.True(month.Count >= 3, month.ToString());
        // After ordering by time, the first and last weeks are dropped, which leaves the whole
        // weeks in between.
        var whole = month.OrderBy(x => x.Value<DateTime>("Time")).Skip(1).SkipLast(1);
        Assert.All(whole, x => Assert.True(x["Measures"]!["Evapotranspiration"]![0]!.Value<decimal>("Value") > 0));
    }
}
