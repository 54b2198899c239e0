using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement;

/// <summary>
/// The measure types the sensor data page treats apart: soil water content comes as individual
/// measures (one a soil layer, with notes about the layers), air temperature as a min/max/mean series.
/// </summary>
internal static class SensorMeasureType
{
    public const MeasureType IndividualMeasures = MeasureType.SoilWaterContent;
    public const MeasureType MinMaxMean = MeasureType.AirTemperature;
}
