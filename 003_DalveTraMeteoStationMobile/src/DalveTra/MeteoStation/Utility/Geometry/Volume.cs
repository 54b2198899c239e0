/*
 * Computes a frustum volume as h/3 · (A1 + A2 + √(A1·A2)). With a fill height, the top area is
 * replaced by the cross-section at that height and the height by the fill height. Returns null if
 * any of the top area, bottom area or height is missing.
 */
namespace DalveTra.MeteoStation.Utility.Geometry
{
    internal static class Volume
    {
        /// <summary>
        /// If fillHight set, it should be less than common height. If topArea with bottomArea not set (zero) - fill height could be 0m3
        /// </summary>
        public static decimal? ForFrustrum(decimal? topArea, decimal? bottomArea, decimal? height, decimal? fillHeight = null)
        {
            if (topArea.HasValue && bottomArea.HasValue && height.HasValue)
            {
                if (height == 0 || fillHeight == 0)
                {
                    return 0;
                }

                if (fillHeight.HasValue)
                {
                    // Interpolates the side length (the square root of the area) linearly with
                    // height. For bottom 4, top 16, height 3 and fill 1.5, the sides are 2 and 4
                    // and the side at the fill height is 3, so the area is 9. The volume is then
                    // 0.5 · (9 + 4 + 6) = 9.5. If both areas are zero, this step is skipped and
                    // the result is zero.
                    if (topArea != 0 || bottomArea != 0)
                    {
                        var fillRatio = fillHeight / height;
                        var bottomSide = Math.Sqrt((double)bottomArea.Value);
                        var topSide = Math.Sqrt((double)topArea.Value);
                        topArea = (decimal)Math.Pow(bottomSide + (topSide - bottomSide) * (double)fillRatio.Value, 2);
                    }

                    height = fillHeight;
                }

                var heightThird = height / 3;
                var areaSum = topArea + bottomArea;
                var areaProduct = topArea * bottomArea;
                var meanArea = (decimal)Math.Sqrt((double)areaProduct.Value);
                var areaTerm = areaSum + meanArea;

                return heightThird * areaTerm;
            }

            return null;
        }
    }
}
