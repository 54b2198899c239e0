using System.Globalization;
using DalveTra.MeteoStation.Utility.Comparers;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using DalveTra.MeteoStation.Web.Models.Settings;

namespace DalveTra.MeteoStation.Tests;

public class WebModelsTests
{
    static List<SensorMeasureModel> Measures(MeasureType type, params decimal[] values) =>
        values.Select(v => new SensorMeasureModel { MeasureType = type, Value = v }).ToList();

    [Fact]
    public void WindSpeedIsConvertedFromMetresPerSecondToKilometresPerHour()
    {
        var service = new ConvertDataService(new MeasureUnitSettingsModel { WindSpeedUnit = SpeedUnit.KilometersPerHour });
        var input = Measures(MeasureType.WindSpeed, 10m, 2.5m);

        var converted = service.ConvertSensorMeasureModel(MeasureType.WindSpeed, input);

        Assert.Equal(new[] { 36m, 9m }, converted.Select(x => x.Value));
        Assert.Equal(10m, input[0].Value); // the caller's items stay as they were
    }

    [Fact]
    public void DefaultUnitsLeaveTheListAsItIs()
    {
        var service = new ConvertDataService(new MeasureUnitSettingsModel().Validate());
        var input = Measures(MeasureType.AirTemperature, 21.37m);

        Assert.Same(input, service.ConvertSensorMeasureModel(MeasureType.AirTemperature, input));
    }

    [Fact]
    public void TemperatureConvertorRoundsToOneDecimalBothWays()
    {
        Assert.Equal(68.0m, ConvertDataService.GetTemperatureConvertor(TemperatureUnit.Celsius, TemperatureUnit.Fahrenheit)(20m));
        Assert.Equal(-17.8m, ConvertDataService.GetTemperatureConvertor(TemperatureUnit.Fahrenheit, TemperatureUnit.Celsius)(0m));
        Assert.Equal(5m, ConvertDataService.GetTemperatureConvertor(TemperatureUnit.Celsius, TemperatureUnit.Celsius)(5m));
    }

    [Fact]
    public void AreaIsConvertedThroughSquareMetres()
    {
        Assert.Equal(200m, ConvertDataService.ConvertArea(2m, AreaUnit.Hectare, AreaUnit.Are));
        Assert.Null(ConvertDataService.ConvertArea(null, AreaUnit.Hectare, AreaUnit.Are));
    }

    [Fact]
    public void NativeScriptSortsBeforeLatinInANonLatinCulture()
    {
        var comparer = new InvariantAfterNativeComparer(new CultureInfo("ru-RU"));
        var sorted = new[] { "Berlin", "Москва", "Anna", "Киев" }.OrderBy(x => x, comparer).ToArray();

        Assert.False(comparer.UsesLatinScript);
        Assert.Equal(new[] { "Киев", "Москва", "Anna", "Berlin" }, sorted);
    }

    [Fact]
    public void LatinCultureSortsByTheCultureAlone()
    {
        var comparer = new InvariantAfterNativeComparer(new CultureInfo("en-US"));

        Assert.True(comparer.UsesLatinScript);
        Assert.True(comparer.Compare("Zebra", "Ярослав") < 0);
        Assert.True(comparer.Compare("abc", "abcd") < 0);
    }
}
