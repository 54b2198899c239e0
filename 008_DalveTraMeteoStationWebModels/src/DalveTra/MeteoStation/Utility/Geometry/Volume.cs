using System;


namespace DalveTra.MeteoStation.Utility.Geometry
{
    static class Volume
    {
        /// <summary>
        /// Volume of a frustum, or of its lower part filled to fillHeight, using V = h/3 * (A1 + A2
        /// + sqrt(A1*A2)); any missing area or height gives null.
        /// </summary>
        public static decimal? ForFrustrum(decimal? topArea, decimal? bottomArea, decimal? height, decimal? fillHeight = null)
        {
            if (topArea == null || bottomArea == null || height == null)
            {
                return null;
            }

            if (height == 0 || fillHeight == 0)
            {
                return 0;
            }


            if (fillHeight != null)
            {
                // With a zero area the top area is left as is, so a partial fill then uses the
                // full top area with the reduced height.
                if (topArea != 0 && bottomArea != 0)
                {
                    decimal hFrac = fillHeight.Value / height.Value;

                    // Side lengths scale with the square root of area, so r is the relative growth
                    // of width from bottom to top; e.g. areas 4 and 1 give r = 1.
                    double r = Math.Sqrt((double)topArea.Value / (double)bottomArea.Value) - 1;

                    // Area at the fill line grows with the square of width: with r = 1 and half
                    // fill, (1 + 0.5)^2 = 2.25 times the bottom area.
                    decimal rFrac = (decimal)Math.Pow(1 + r * (double)hFrac, 2);

                    topArea = bottomArea * rFrac;
                }

                height = fillHeight;
            }
            return (height / 3.0m) * (topArea + bottomArea + (decimal)Math.Sqrt((double)(topArea * bottomArea)));
        }
    }

}
