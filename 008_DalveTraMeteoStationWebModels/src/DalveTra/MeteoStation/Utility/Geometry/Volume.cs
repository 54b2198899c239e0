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
                // A zero area (a cone or pyramid) is scaled too; only two zero areas are left as is.
                if (topArea != 0 || bottomArea != 0)
                {
                    decimal hFrac = fillHeight.Value / height.Value;

                    // Side lengths scale with the square root of area; e.g. areas 1 and 4 give
                    // sides 1 and 2.
                    double bottomSide = Math.Sqrt((double)bottomArea.Value);
                    double topSide = Math.Sqrt((double)topArea.Value);

                    // Area at the fill line grows with the square of width: with sides 1 and 2 and
                    // half fill, (1 + 0.5)^2 = 2.25.
                    topArea = (decimal)Math.Pow(bottomSide + (topSide - bottomSide) * (double)hFrac, 2);
                }

                height = fillHeight;
            }
            return (height / 3.0m) * (topArea + bottomArea + (decimal)Math.Sqrt((double)(topArea * bottomArea)));
        }
    }

}
