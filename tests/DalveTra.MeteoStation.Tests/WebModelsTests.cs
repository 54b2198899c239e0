/*
 * Tests in-memory model code with no server: unit conversion in ConvertDataService, soil layer
 * heights, name ordering by script, a station row's precipitation today, tank volume, map bounds,
 * and turning a fertilized field into a field. Each test builds its models directly and checks a
 * worked value.
 */
using System.Globalization;
using DalveTra.MeteoStation.Utility.Comparers;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Settings;

namespace DalveTra.MeteoStation.Tests;

public class WebModelsTests
{
    /// <summary>
    /// Builds one measure per value, all of the given type, so a test can compare the values in
    /// order.
    /// </summary>
    static List<SensorMeasureModel> Measures(MeasureType type, params decimal[] values) =>
        values.Select(v => new SensorMeasureModel { MeasureType = type, Value = v }).ToList();

    [Fact]
    public void WindSpeedIsConvertedFromMetresPerSecondToKilometresPerHour()
    {
        var service = new ConvertDataService(new MeasureUnitSettingsModel { WindSpeedUnit = SpeedUnit.KilometersPerHour });
        var input = Measures(MeasureType.WindSpeed, 10m, 2.5m);

        var converted = service.ConvertSensorMeasureModel(MeasureType.WindSpeed, input);

        // 10 m/s × 3.6 = 36 km/h, and 2.5 × 3.6 = 9.
        Assert.Equal(new[] { 36m, 9m }, converted.Select(x => x.Value));
        Assert.Equal(10m, input[0].Value); // the caller's items stay as they were
    }

    [Fact]
    public void DefaultUnitsLeaveTheListAsItIs()
    {
        var service = new ConvertDataService(new MeasureUnitSettingsModel().Validate());
        var input = Measures(MeasureType.AirTemperature, 21.37m);

        // Assert.Same checks that the very same list is returned, not an equal copy.
        Assert.Same(input, service.ConvertSensorMeasureModel(MeasureType.AirTemperature, input));
    }

    [Fact]
    public void TemperatureConvertorRoundsToOneDecimalBothWays()
    {
        // 20 °C × 1.8 + 32 = 68 °F.
        Assert.Equal(68.0m, ConvertDataService.GetTemperatureConvertor(TemperatureUnit.Celsius, TemperatureUnit.Fahrenheit)(20m));
        // (0 − 32) / 1.8 = −17.777…, which rounds to −17.8 at one decimal.
        Assert.Equal(-17.8m, ConvertDataService.GetTemperatureConvertor(TemperatureUnit.Fahrenheit, TemperatureUnit.Celsius)(0m));
        // With the same unit in and out, the value stays as it is.
        Assert.Equal(5m, ConvertDataService.GetTemperatureConvertor(TemperatureUnit.Celsius, TemperatureUnit.Celsius)(5m));
    }

    [Fact]
    public void TemperatureSumsInFahrenheitAreScaledWithoutTheOffset()
    {
        static KeyValueModel<DateTime, decimal>[] Sum(decimal value) => new[] { new KeyValueModel<DateTime, decimal>(new DateTime(2026, 4, 1), value) };
        var temperature = new TemperatureSummary { TemperatureThreshold = 10m, EffectiveSumSinceSeeding = 100m, GrowingDegreeDays = Sum(100m), Since = Sum(1000m) };

        // ConvertFieldStatistics changes the summary in place, so the asserts read the same
        // object.
        new ConvertDataService(new MeasureUnitSettingsModel { TemperatureUnit = TemperatureUnit.Fahrenheit }).ConvertFieldStatistics(new AgroStatistics { Temperature = temperature });

        Assert.Equal(50m, temperature.TemperatureThreshold); // a temperature gets the offset, sums only the 1.8 scale
        // Sums are only multiplied: 100 × 1.8 = 180 and 1000 × 1.8 = 1800, while the threshold 10
        // °C became 10 × 1.8 + 32 = 50.
        Assert.Equal(new[] { 180m, 180m, 1800m }, new[] { temperature.EffectiveSumSinceSeeding, temperature.GrowingDegreeDays.Single().Value, temperature.Since.Single().Value });
    }

    [Fact]
    public void SoilLayerDepthsReadADotOrACommaAsTheDecimalPoint()
    {
        var calibration = new DeviceCalibration { SoilWaterContentTags = new() { [0] = "10,5cm", [1] = "20.5cm" } };

        // The first layer is 10.5 deep, read with a comma as the decimal point. The second ends at
        // 20.5, so its own height is 20.5 − 10.5 = 10.
        Assert.Equal(new[] { 10.5m, 10m }, calibration.SoilAreas.OrderBy(x => x.Key).Select(x => x.Value.Height));
    }

    [Fact]
    public void AreaIsConvertedThroughSquareMetres()
    {
        // 2 ha is 20,000 m², which makes 200 ares at 100 m² each.
        Assert.Equal(200m, ConvertDataService.ConvertArea(2m, AreaUnit.Hectare, AreaUnit.Are));
        // A missing area stays null.
        Assert.Null(ConvertDataService.ConvertArea(null, AreaUnit.Hectare, AreaUnit.Are));
    }

    [Fact]
    public void NativeScriptSortsBeforeLatinInANonLatinCulture()
    {
        var comparer = new InvariantAfterNativeComparer(new CultureInfo("ru-RU"));
        var sorted = new[] { "Berlin", "Москва", "Anna", "Киев" }.OrderBy(x => x, comparer).ToArray();

        Assert.False(comparer.UsesLatinScript);
        // Cyrillic names come first, in their own order, and the Latin ones follow.
        Assert.Equal(new[] { "Киев", "Москва", "Anna", "Berlin" }, sorted);
    }

    [Fact]
    public void LatinCultureSortsByTheCultureAlone()
    {
        var comparer = new InvariantAfterNativeComparer(new CultureInfo("en-US"));

        Assert.True(comparer.UsesLatinScript);
        // Under en-US, Latin sorts before Cyrillic, and a prefix sorts before the longer string.
        Assert.True(comparer.Compare("Zebra", "Ярослав") < 0);
        Assert.True(comparer.Compare("abc", "abcd") < 0);
    }

    [Fact]
    public void StationListTakesTodaysPrecipitationByPortOrElseByPlace()
    {
        static DeviceModel Station(params SensorMeasureModel[] precipitation) => new DeviceModel
        {
            LastPosition = new DevicePosition { Name = "Field" },
            LatestData = new MeasureInfoModel { Measures = new() { [MeasureType.Precipitation] = precipitation.ToList() } },
        };

        // Without ports, the second entry gives 4.8. With ports, the entry on port 1 gives it,
        // even though that entry is listed first.
        var byPlace = new DeviceListModel(Station(new SensorMeasureModel { Value = 0.2m }, new SensorMeasureModel { Value = 4.8m }));
        var byPort = new DeviceListModel(Station(new SensorMeasureModel { Value = 4.8m, Port = 1 }, new SensorMeasureModel { Value = 0.2m, Port = 0 }));
        var none = new DeviceListModel(Station(new SensorMeasureModel { Value = 0.2m }));

        Assert.Equal(4.8m, byPlace.PrecipitationToday.Value);
        Assert.Equal(4.8m, byPort.PrecipitationToday.Value);
        // With a single entry that has no port there is no second entry, so there is no value.
        Assert.Null(none.PrecipitationToday);
    }

    [Fact]
    public void TankLevelIsShownAsHeightOrAsTheFilledVolume()
    {
        var tank = new DeviceCalibration.HydrostaticLevelDescriptor { TopArea = 40m, BottomArea = 10m, Height = 2m };

        // A height of 0.42 m shown in centimetres is 42.
        Assert.Equal(42m, ConvertDataService.GetConvertedHydrostaticLevelValue(HydrostaticLevelUnit.HeightCentimetre, 0.42m));
        // full: 2/3 * (40 + 10 + 20) = 46.7; half full, the fill line's area is 22.5: 1/3 * (22.5 + 10 + 15) = 15.8 (whole m3 shown)
        Assert.Equal(47m, ConvertDataService.GetConvertedHydrostaticLevelValue(HydrostaticLevelUnit.VolumeMetreCubic, 2m, tank));
        Assert.Equal(16m, ConvertDataService.GetConvertedHydrostaticLevelValue(HydrostaticLevelUnit.VolumeMetreCubic, 1m, tank));
        // Without a tank descriptor, the value is returned unchanged.
        Assert.Equal(2m, ConvertDataService.GetConvertedHydrostaticLevelValue(HydrostaticLevelUnit.VolumeMetreCubic, 2m));
        // a cone (no bottom) half full: the fill line's area is 36 / 4 = 9, so 1/3 * 9 = 3
        Assert.Equal(3m, ConvertDataService.GetConvertedHydrostaticLevelValue(HydrostaticLevelUnit.VolumeMetreCubic, 1m, new DeviceCalibration.HydrostaticLevelDescriptor { TopArea = 36m, BottomArea = 0m, Height = 2m }));
    }

    [Fact]
    public void MapOpensAroundTheUsersOwnStationsElseAroundAll()
    {
        static DeviceModel At(decimal latitude, decimal longitude, bool owned) => new DeviceModel
        {
            IsOwned = owned,
            LastPosition = new DevicePosition { Point = new Web.Models.Location { Latitude = latitude, Longitude = longitude } },
        };
        var shared = At(40m, 10m, false);
        var unplaced = new DeviceModel { IsOwned = true };

        // Only owned stations that have a position count here, so the bounds run from 45/19 to
        // 46/20. The shared station and the one without a position are left out.
        var own = new[] { At(45m, 19m, true), shared, At(46m, 20m, true), unplaced }.GetOwnOrDefaultBounds();
        var all = new[] { At(45m, 19m, false), shared }.GetOwnOrDefaultBounds();

        Assert.Equal((45m, 19m, 46m, 20m), (own.SouthWest.Latitude, own.SouthWest.Longitude, own.NorthEast.Latitude, own.NorthEast.Longitude));
        // With no owned station, every placed station counts, and the bounds span 40/10 to 45/19.
        Assert.Equal((40m, 10m, 45m, 19m), (all.SouthWest.Latitude, all.SouthWest.Longitude, all.NorthEast.Latitude, all.NorthEast.Longitude));
    }

    [Fact]
    public void PanningMovesTheNewBoundsAndLeavesTheOriginal()
    {
        var bounds = new LocationBounds(new Web.Models.Location(30m, -10m), new Web.Models.Location(60m, 60m));

        var panned = bounds.Pan(1m, 2m);

        // Pan returns new bounds, and the original corners stay unchanged.
        Assert.Equal((30m, -10m, 60m, 60m), (bounds.SouthWest.Latitude, bounds.SouthWest.Longitude, bounds.NorthEast.Latitude, bounds.NorthEast.Longitude));
        // The centre (45, 25) moves by the given amounts to (46, 27).
        Assert.Equal((46m, 27m), (panned.Center.Latitude, panned.Center.Longitude));
    }

    [Fact]
    public void ANewFertilizedFieldBecomesAFieldWithNoId()
    {
        var field = new Web.Models.Nitro.FertilizedField { Name = "North", Area = 2.5 }.ToField();

        // The ID stays 0 for a field that has not been stored yet, and the double area 2.5 becomes
        // the decimal 2.5.
        Assert.Equal((0, "North", 2.5m), (field.ID, field.Name, field.Area));
    }
}
