/*
 * A timestamped position with a demo flag that can be turned into the web models' Location.
 */
using System;
using DalveTra.MeteoStation.Web.Models;
using Location = DalveTra.MeteoStation.Web.Models.Location;

namespace DalveTra.MeteoStation.Mobile.Models.NitroTester
{
    public class PositionRecord
    {
        public DateTimeOffset Timestamp { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool IsDemo { get; set; }

        public Location ToLocation()
        {
            // Only latitude and longitude are carried over; the timestamp and demo flag are
            // dropped.
            return new Location(Latitude, Longitude);
        }
    }
}
