/*
 * Represents a point by decimal latitude and longitude, with value equality, so two instances with
 * the same coordinates count as one in Distinct, dictionaries and hash sets. Static helpers build
 * a midpoint, a small pattern of points around one point, and a duplicate-free array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalveTra.MeteoStation.Web.Models
{
    public class Location
    {
        //
        // Geographical coordinates of the location - latitude in degrees.
        //

        public Decimal Latitude { get; set; }



        //
        // Geographical coordinates of the location - longitude in degrees.
        //

        public Decimal Longitude { get; set; }

        public Location()
        {

        }
        public Location(Location location) : this(location.Latitude, location.Longitude)
        {

        }


        public Location(decimal latitude, decimal longitude)
        {
            this.Latitude = latitude;
            this.Longitude = longitude;
        }



        /// <summary>
        /// The cast to decimal throws OverflowException for NaN or infinity.
        /// </summary>
        public Location(double latitude, double longitude) : this((decimal)latitude, (decimal)longitude)
        { }
        /// <summary>
        /// Value throws InvalidOperationException when either argument is null.
        /// </summary>
        public Location(double? latitude, double? longitude) : this((decimal)latitude.Value, (decimal)longitude.Value)
        { }




        /// <summary>
        /// Arithmetic mean per axis: (10, 20) and (12, 24) give (11, 22).
        /// </summary>
        public static Location GetMedian(Location a, Location b)
        {
            return new Location
            {
                Latitude = (a.Latitude + b.Latitude) / 2,
                Longitude = (a.Longitude + b.Longitude) / 2,
            };
        }



        public static IEnumerable<Location> MakeCrossLike(Location point)
        {
            // C# remainder keeps the dividend's sign, so even x gives offset (0, 0), and x = 1, 3,
            // 5, 7 give (-5e-6, -1e-5), (-5e-6, +1e-5), (+5e-6, -1e-5), (+5e-6, +1e-5). The result
            // is the point five times plus four diagonal corners, computed lazily.
            return Enumerable.Range(0, 9)
                .Select(x => new[] { 5e-6M * ((x - 4) % 2), 1e-5M * ((x % 4 - 2) % 2)})
                .Select(x => new Location(point.Latitude + x[0], point.Longitude + x[1]))
            ;
        }



        public static IEnumerable<Location> GetDistinctOrCrossLike(IEnumerable<Location> points)
        {
            // Relies on the Equals and GetHashCode overrides below; ToArray evaluates the sequence
            // at once.
            return points.Distinct().ToArray();
        }



        public override bool Equals(object obj)
        {
            return this.Equals(obj as Location);
        }
        public bool Equals(Location obj)
        {
            return ((Object)obj != null)
                && (obj.Latitude == this.Latitude) && (obj.Longitude == this.Longitude);
        }
        /// <summary>
        /// Built only from the two coordinates, matching Equals; changing either one after the
        /// instance is in a hash set or used as a dictionary key leaves it in the wrong bucket.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = -1416534245;
            hashCode = hashCode * -1521134295 + Latitude.GetHashCode();
            hashCode = hashCode * -1521134295 + Longitude.GetHashCode();
            return hashCode;
        }
    }
}
