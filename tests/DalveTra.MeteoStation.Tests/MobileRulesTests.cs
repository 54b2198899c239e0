/*
 * Checks display rules of the shared mobile code. MobileRulesTests needs no running app;
 * MeasureDisplayTests reads the user's preferences and so joins the "app" collection. The cases
 * are decimal formatting and parsing by culture, an undoable edit history for a field outline, and
 * day distances in words; then threshold values with their units, the unit chosen from settings,
 * and which statistics rows show a chevron.
 */
using System.Globalization;
using CommonText = DalveTra.MeteoStation.Localization.Text.Common;
using DalveTra.MeteoStation.Mobile.Converters;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Mobile.Services;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Settings;
using DalveTra.MeteoStation.Utility.Geometry;

namespace DalveTra.MeteoStation.Tests;

/// <summary>Rules of the shared app (003) that its screens show values through.</summary>
public class MobileRulesTests
{
    [Fact]
    public void DecimalConverterRoundsAndDropsAZeroFraction()
    {
        var converter = new DecimalConverter();
        var culture = CultureInfo.InvariantCulture;

        // With no parameter one decimal is kept and a zero fraction dropped: 2.96 rounds to 3.0,
        // shown as "3"; 2.94 gives "2.9".
        Assert.Equal("3", converter.Convert(2.96m, typeof(string), null, culture));
        Assert.Equal("2.9", converter.Convert(2.94m, typeof(string), null, culture));
        // The parameter "2" asks for two decimals: 2.941 becomes "2.94".
        Assert.Equal("2.94", converter.Convert(2.941m, typeof(string), "2", culture));
        Assert.Null(converter.Convert(null, typeof(string), null, culture));
        // ConvertBack parses with the given culture, so "1,23" in de-DE is 1.23, then rounded to
        // one decimal: 1.2.
        Assert.Equal(1.2m, converter.ConvertBack("1,23", typeof(decimal), null, new CultureInfo("de-DE")));
        // Text that does not parse gives null, not an error.
        Assert.Null(converter.ConvertBack("abc", typeof(decimal), null, culture));
        // The invariant converter ignores the culture: "1.5" stays 1.5 under de-DE.
        Assert.Equal(1.5m, new DecimalInvariantConverter().ConvertBack("1.5", typeof(decimal), null, new CultureInfo("de-DE")));
    }

    [Fact]
    public void DrawnOutlineUndoesOneStepAndRevertsToTheLoadedOne()
    {
        var points = new DoableCollection<int>();
        // Recycle loads the outline that Revert goes back to.
        points.Recycle(new[] { 1, 2 }); // the field's saved outline

        // Trace: [1,2], Add 3 gives [1,2,3], ReplaceAt 0 gives [9,2,3], RemoveAt 1 gives [9,3].
        points.Add(3);
        points.ReplaceAt(0, 9);
        points.RemoveAt(1);
        Assert.Equal(new[] { 9, 3 }, points);

        // Each Undo reverses the latest edit: first the removal, then the replacement; the Add of
        // 3 stays.
        points.Undo();
        Assert.Equal(new[] { 9, 2, 3 }, points);
        points.Undo();
        Assert.Equal(new[] { 1, 2, 3 }, points);

        points.Add(4);
        // Revert drops every edit since Recycle, the earlier Add of 3 and the new 4 alike, and
        // leaves nothing to undo.
        points.Revert();
        Assert.Equal(new[] { 1, 2 }, points);
        Assert.False(points.CanUndo);
        // an outline whose vertical edge crosses another edge is refused
        Assert.True(Planar.IsPolylineSelfIntersecting(new[] { 1d, -1 }, new[] { 1d, 1 }, new[] { 2d, 0 }, new[] { 0d, 0 }));
    }

    [Fact]
    public void DayDistanceIsToldAsTodayYesterdayOrDaysAgo()
    {
        // Day distances are measured from now, so each case is built from the current local time.
        var today = DateTime.Now;

        // One day either way uses the lower-cased single words; more days use the past or future
        // texts formatted with the count.
        Assert.Equal(CommonText.Today.ToLower(), TimeSinceNowConverter.Get(today));
        Assert.Equal(CommonText.Yesterday.ToLower(), TimeSinceNowConverter.Get(today.AddDays(-1)));
        Assert.Equal(CommonText.Tomorrow.ToLower(), TimeSinceNowConverter.Get(today.AddDays(1)));
        Assert.Equal(string.Format(CommonText.TimeSpanPastDay, 3), TimeSinceNowConverter.Get(today.AddDays(-3)));
        Assert.Equal(string.Format(CommonText.TimeSpanFutureDay, 2), TimeSinceNowConverter.Get(today.AddDays(2)));
        // Null gives an empty string.
        Assert.Equal(string.Empty, TimeSinceNowConverter.Get(null));
    }
}

/// <summary>Measure display rules, which read the user's preferences (so the app runs).</summary>
[Collection("app")]
public class MeasureDisplayTests
{
    /// <summary>
    /// Taking the fixture starts the shared app before these preference-reading rules run.
    /// </summary>
    public MeasureDisplayTests(AppFixture app)
    {
    }

    [Fact]
    public void ThresholdShowsTheMeasureRoundedWithItsUnit()
    {
        var air = new ThresholdValueConverter { MeasureType = MeasureType.AirTemperature, MeasureUnit = "°C" };
        var soil = new ThresholdValueConverter { MeasureType = MeasureType.EarthTemperature, MeasureUnit = "°C", StringFormat = "max {0}" };

        // 21.37 rounds to one decimal, 21.4, with the unit after a space.
        Assert.Equal("21.4 °C", air.Convert(21.37m, typeof(string), null, CultureInfo.InvariantCulture));
        // With a StringFormat the value is put into it and the unit follows the number with no
        // space: "max 12.1°C".
        Assert.Equal("max 12.1°C", soil.Convert(12.06m, typeof(string), null, CultureInfo.InvariantCulture));
        Assert.Null(air.Convert(null, typeof(string), null, CultureInfo.InvariantCulture));
    }

    [Fact]
    public void UnitFollowsTheUsersSettingAndFallsBackToTheDefault()
    {
        var fahrenheit = new MeasureUnitSettingsModel { TemperatureUnit = TemperatureUnit.Fahrenheit };
        var unset = new MeasureUnitSettingsModel();

        // The Fahrenheit setting applies to soil temperature too; with no unit set, air
        // temperature falls back to °C.
        Assert.Equal("°F", UserPreferencesService.GetMeasureUnit(MeasureType.EarthTemperature, fahrenheit));
        Assert.Equal("°C", UserPreferencesService.GetMeasureUnit(MeasureType.AirTemperature, unset));
    }

    [Fact]
    public async Task StatisticsShowTheSunshineRowWithAChevronAndAFieldWithoutTemperature()
    {
        // Preferences are loaded first, since the statistics models are built with them.
        await UserPreferencesService.GetInstanceAsync();
        var sunny = new AgroStatistics
        {
            SolarSummary = new SolarSummary { SunshineDuration = new[] { new KeyValueModel<DateTime, decimal>(DateTime.Today, 8m) } },
            Temperature = new TemperatureSummary { TemperatureThreshold = 10m }
        };

        // Both the grouped statistics and the field list mark the sunshine-duration row with a
        // chevron.
        Assert.True(AgroStatisticsItemModel.CreateGroup(sunny).SelectMany(x => x).Single(x => x.MeasureType == MeasureType.SunshineDuration).ShowChevron);
        Assert.True(AgroStatisticsItemModel.CreateForField(sunny).OfType<AgroStatisticsItemModel>().Single(x => x.MeasureType == MeasureType.SunshineDuration).ShowChevron);
        // a station without temperature readings: its field statistics still build
        Assert.Contains(AgroStatisticsItemModel.CreateForField(new AgroStatistics()).OfType<AgroStatisticsItemModel>(), x => x.MeasureType == MeasureType.AirTemperature);
    }
}
