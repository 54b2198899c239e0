using System;


namespace DalveTra.MeteoStation.Web.Models
{
    /// <summary>
    /// Map camera position and zoom, mirroring the Google Maps for Android zoom scale.
    /// </summary>
    public class CameraView
    {
        /// <summary>
        /// Google Maps for Android : width of assumed "globe" tiles at zoom level 0
        /// </summary>
        private const double globeWidth = 256;

        /// <summary>
        /// Google Maps for Android : height of assumed "globe" tiles at zoom level 0
        /// </summary>
        private const double globeHeight = 256;

        /// <summary>
        /// Google Maps for Android : zoom level that will fit the whole map
        /// </summary>
        private const double zoomMin = 1;

        /// <summary>
        /// Google Maps for Android : zoom level that will fit cca 1 meter long map
        /// </summary>
        private const double zoomMax = 21;


        public CameraView()
        {
            this.Center = new Location(0m, 0m);
        }

        public CameraView(Location center)
        {
            this.Center = center;
        }

        public CameraView(Location center, decimal zoom)
        {
            this.Center = center;
            this.Zoom = zoom;
        }

        /// <summary>
        /// Google Maps for Android : center point of the zoom level that fits the most optimally with bounds specified
        /// </summary>
        public decimal Zoom { get; set; }

        public Location Center { get; set; }

        public static CameraView FromLocationBounds(LocationBounds bounds)
        {
            // delta of latitude is pretty simple, just a difference modulo period of Pi for a whole globe of +-90 deg on a diameter Pi
            decimal latDelta = bounds.GetLatAngleDelta();

            // delta of longitude is a little tricky, due to using a period of 360 for a whole globe with the diameter of 360
            // so we must stretch the ends of our interval apart from eachother to force the right computation outcome
            decimal lonDelta = bounds.GetLngDelta();
            // A negative longitude span means the bounds cross the antimeridian, so 360 is added;
            // e.g. 170 to -170 gives -340 + 360 = 20.
            if (lonDelta < 0)
            {
                lonDelta += 360;
            }

            // straight computation using logarithms
            // we take a fraction of tile over globe, output is the coefficient between 0 and 1, the logarithm is from -Inf to 0
            double latFraction = (double)latDelta / Math.PI;
            double lonFraction = (double)lonDelta / 360;

            double latZoom = GetZoom(globeHeight, latFraction);
            // NaN from a degenerate span falls back to the closest zoom.
            latZoom = Double.IsNaN(latZoom) ? zoomMax : latZoom;
            double lonZoom = GetZoom(globeWidth, lonFraction);
            lonZoom = Double.IsNaN(lonZoom) ? zoomMax : lonZoom;
            // The smaller zoom is taken so the whole span fits in both directions.
            double zoom = Math.Min(latZoom, lonZoom);

            // maximal zoom is reached at zero delta
            if (zoom > zoomMax)
            {
                zoom = zoomMax;
            }

            return new CameraView(bounds.Center, (decimal)zoom);
        }

        private static double GetZoom(double world, double fraction)
        {
            // Zoom is log2 of globe over span: a span of a quarter of the globe gives zoom 2. A
            // zero span gives infinity, capped by the caller; the world argument is not used.
            return Math.Log(1 / fraction) / Math.Log(2);
        }
    }
}
