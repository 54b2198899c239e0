/*
 * Gives the default listing order of measure types in one shared static array. An enumeration
 * position in the array is its rank, so precipitation comes first and weather condition last. Any
 * measure type missing from the array has no place in this order.
 */
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models.Settings
{
    public class MeasureTypeOrder
    {
        /// <summary>
        /// Readonly fixes only the array reference. Writing an element changes the order for every
        /// reader, so copy the array before rearranging it.
        /// </summary>
        public static readonly MeasureType[] LatestDefault = new MeasureType[]
        {
            MeasureType.Precipitation,
            MeasureType.WindSpeed,
            MeasureType.AirTemperature,
            MeasureType.RadiantTemperature,
            MeasureType.HeatIndex,
            MeasureType.DewPoint,
            MeasureType.WetBulb,
            MeasureType.WetBulbDepression,
            MeasureType.EarthHumidity,
            MeasureType.EarthTemperature,
            MeasureType.SoilSalinity,
            MeasureType.SoilWaterContent,
            MeasureType.LeafWetness,
            MeasureType.HydrostaticLevel,
            MeasureType.WaterTemperature,
            MeasureType.SolarRadiation,
            MeasureType.SolarEnergy,
            MeasureType.SunshineDuration,
            MeasureType.Evapotranspiration,
            MeasureType.AirHumidity,
            MeasureType.AirPressure,
            MeasureType.WindDirection,
            MeasureType.ChemicalSubstranceConcentration,
            MeasureType.ParticulateMatterConcentration,
            MeasureType.ParticulateMatterSize,
            MeasureType.BatteryVoltage,
            MeasureType.SolarPanelVoltage,
            MeasureType.Lightness,
            MeasureType.PrecipitationIntensity,
            MeasureType.PrecipitationProbability,
            MeasureType.WeatherCondition
        };
    }
}
