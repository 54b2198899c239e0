/*
 * Absolute zero in degrees Celsius, as a decimal constant.
 */
namespace DalveTra.MeteoStation.Measurement.Constants
{
    public static class AirTemperature
    {
        public const decimal AbsoluteZeroCelsius = -273.15M;
    }
}
