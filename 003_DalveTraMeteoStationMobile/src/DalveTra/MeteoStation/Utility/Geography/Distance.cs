/*
 * Computes the great-circle distance in kilometres between two latitude/longitude points given in
 * degrees, using the haversine formula with a mean Earth radius of 6371 km.
 */
namespace DalveTra.MeteoStation.Utility.Geography
{
    public static class Distance
    {
        private const double kmEarthRadius = 6371;

        private static double DegreesToRadians(double angle)
        {
            const double radianFactor = Math.PI / 180.0;
            return radianFactor * angle;
        }

        public static double Calculate(double latitudeA, double longitudeA, double latitudeB, double longitudeB)
        {
            // Math.Abs does not change the result, because the sine is squared below.
            var latitudeDistanceRad = DegreesToRadians(Math.Abs(latitudeA - latitudeB));
            var longitudeDistanceRad = DegreesToRadians(Math.Abs(longitudeA - longitudeB));

            latitudeA = DegreesToRadians(latitudeA);
            latitudeB = DegreesToRadians(latitudeB);

            var a = Math.Pow(Math.Sin(latitudeDistanceRad / 2), 2) + Math.Pow(Math.Sin(longitudeDistanceRad / 2), 2) * Math.Cos(latitudeA) * Math.Cos(latitudeB);
            // c is the central angle in radians. For points one degree of latitude apart, c is
            // about 0.01745, and 0.01745 × 6371 gives about 111.2 km.
            var c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            return kmEarthRadius * c;
        }
    }
}
