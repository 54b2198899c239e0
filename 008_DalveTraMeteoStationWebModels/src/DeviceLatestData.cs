/*
 * Holds a device's latest readings as strings: a timestamp, solar and battery voltages, air
 * values, lists of earth temperature and humidity, leaf wetness and wind, plus a
 * DevicePrecipitation object.
 */
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models
{
    public class DeviceLatestData
    {
        public string LastDataTimeStamp { get; set; }

        public string SolarVoltage { get; set; }
        public string BatteryVoltage { get; set; }

        public string AirTemperature { get; set; }
        public string AirHumidity { get; set; }
        public string AirPressure { get; set; }

        public List<string> EarthTemperatureList { get; set; }
        public List<string> EarthHumidityList { get; set; }

        public string LeafWetness { get; set; }
        public string WindDirection { get; set; }
        public string WindSpeed { get; set; }

        public DevicePrecipitation Precipitation { get; set; }
    }
}
