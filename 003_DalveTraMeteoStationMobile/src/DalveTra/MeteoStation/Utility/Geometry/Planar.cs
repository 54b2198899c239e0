/*
 * Plane geometry helpers on bare doubles. A point is returned as a two-element [x, y] array and a
 * line as [slope, intercept] from GetLineEquationParameters. Segment intersection is line
 * intersection followed by a bounding-box check on both segments. IsPolylineSelfIntersecting runs
 * that check on every pair of non-adjacent edges of a closed polyline. Vertical lines, whose slope
 * is infinite, are handled before any slope arithmetic is used.
 */
namespace DalveTra.MeteoStation.Utility.Geometry
{
    public static class Planar
    {
        /// <summary>
        /// Returns the perpendicular distance from the point to the infinite line through start and
        /// end. For the line (0,0)-(2,2) and the point (2,0), the general formula gives |2·2 − 2·0
        /// + 0 − 0| / √8 ≈ 1.414. A degenerate line whose start equals its end is caught by the
        /// vertical branch, so there is no division by zero.
        /// </summary>
        public static double GetDistanceOrthogonal(double pointX, double pointY, double lineStartX, double lineStartY, double lineEndX, double lineEndY)
        {
            if (lineStartX == lineEndX)
            {
                return Math.Abs(pointX - lineStartX);
            }

            if (lineStartY == lineEndY)
            {
                return Math.Abs(pointY - lineStartY);
            }

            return Math.Abs((lineEndY - lineStartY) * pointX - (lineEndX - lineStartX) * pointY + lineEndX * lineStartY - lineEndY * lineStartX) / Math.Sqrt(Math.Pow(lineEndY - lineStartY, 2) + Math.Pow(lineEndX - lineStartX, 2));
        }

        /// <summary>
        /// A vertical line gives a zero denominator, which for doubles yields infinity or NaN
        /// instead of throwing.
        /// </summary>
        private static double GetSlope(double startX, double startY, double endX, double endY)
        {
            return (endY - startY) / (endX - startX);
        }

        private static double GetIntercept(double x, double y, double slope)
        {
            return y - x * slope;
        }

        /// <summary>
        /// Equation is expressed in a form y = [0]x + [1];
        /// </summary>
        public static double[] GetLineEquationParameters(double startX, double startY, double endX, double endY)
        {
            var slope = GetSlope(startX, startY, endX, endY);
            var intercept = GetIntercept(startX, startY, slope);

            return [slope, intercept];
        }

        /// <summary>
        /// Both equations are computed before the vertical checks. A vertical line's equation may
        /// be infinite or NaN, but its values are never used. Two vertical lines return null even
        /// when they coincide. With one vertical line, its x is put into the other line's equation.
        /// </summary>
        public static double[]? GetLinePointIntersection(double line1StartX, double line1StartY, double line1EndX, double line1EndY, double line2StartX, double line2StartY, double line2EndX, double line2EndY, double equalityTolerance = 0.000001)
        {
            var eq1 = GetLineEquationParameters(line1StartX, line1StartY, line1EndX, line1EndY);
            var eq2 = GetLineEquationParameters(line2StartX, line2StartY, line2EndX, line2EndY);
            if (line1StartX == line1EndX)
            {
                return line2StartX == line2EndX ? null : new double[] { line1StartX, eq2.First() * line1StartX + eq2.Last() };
            }
            if (line2StartX == line2EndX)
            {
                return new double[] { line2StartX, eq1.First() * line2StartX + eq1.Last() };
            }
            return GetLinePointIntersection(eq1, eq2, equalityTolerance);
        }

        /// <summary>
        /// Lines with slopes equal within the tolerance, including coincident lines, return null.
        /// For y = x and y = −x + 2, x = (2 − 0) / (1 − (−1)) = 1 and y = 1.
        /// </summary>
        private static double[]? GetLinePointIntersection(double[] eq1, double[] eq2, double equalityTolerance = 0.000001)
        {
            var isSlopeIdentical = Math.Abs(eq1.First() - eq2.First()) < equalityTolerance;

            if (isSlopeIdentical)
            {
                return null;
            }

            var x = (eq2.Last() - eq1.Last()) / (eq1.First() - eq2.First());
            var y = eq1.First() * x + eq1.Last();

            return new double[] { x, y };
        }

        /// <summary>
        /// Both bounds are inclusive and may be given in either order.
        /// </summary>
        public static bool IsValueBetween(double value, double boudnaryA, double boundaryB)
        {
            var lowerB = Math.Min(boudnaryA, boundaryB);
            var upperB = Math.Max(boudnaryA, boundaryB);
            return (lowerB <= value) && (upperB >= value);
        }

        /// <summary>
        /// A bounding-box test. It is enough for a point that already lies on the segment's line.
        /// </summary>
        public static bool IsPointInside(double pointX, double pointY, double startX, double startY, double endX, double endY)
        {
            var xIsBetween = IsValueBetween(pointX, startX, endX);
            var yIsBetween = IsValueBetween(pointY, startY, endY);
            return xIsBetween && yIsBetween;
        }

        /// <summary>
        /// Because the bounds are inclusive, segments that only touch at an endpoint count as
        /// intersecting.
        /// </summary>
        public static double[]? GetSegmentPointIntersection(double segment1StartX, double segment1StartY, double segment1EndX, double segment1EndY, double segment2StartX, double segment2StartY, double segment2EndX, double segment2EndY, double equalityTolerance = 0.000001)
        {
            var intersection = GetLinePointIntersection(segment1StartX, segment1StartY, segment1EndX, segment1EndY, segment2StartX, segment2StartY, segment2EndX, segment2EndY, equalityTolerance);

            if (intersection != null)
            {
                var interX = intersection.First();
                var interY = intersection.Last();

                var isPointInSegmentOne = IsPointInside(interX, interY, segment1StartX, segment1StartY, segment1EndX, segment1EndY);
                var isPointInSegmentTwo = IsPointInside(interX, interY, segment2StartX, segment2StartY, segment2EndX, segment2EndY);
                if (isPointInSegmentOne && isPointInSegmentTwo)
                {
                    return intersection;
                }
            }

            return null;
        }

        public static double[]? GetPointOrthogonalSegmentIntersection(double x, double y, double startX, double startY, double endX, double endY)
        {
            var eq = GetLineEquationParameters(startX, startY, endX, endY);

            var tangent = 1 / eq.First();
            var ortEq = new double[] { tangent, eq.Last() };

            return default;
        }

        /// <summary>
        /// Entry point with N dots inside. First and last dot ARE EXPECTED TO BE EQUAL!!! So point count should be N+1
        /// </summary>
        public static bool IsPolylineSelfIntersecting(params double[][] points)
        {
            // Expects at least one point, each an array with x first and y last. A repeated
            // closing point is not counted, so dotCount is the number of distinct vertices. Edges
            // run from i to (i+1) % dotCount, so the shape is closed even without the repeat.
            var hasEqualFirstLastDots = (points.First().First() == points.Last().First() && points.First().Last() == points.Last().Last()) ? 1 : 0;
            var dotCount = points.Length - hasEqualFirstLastDots;
            var minimalSkipCount = 2;

            // Starting the inner loop two edges ahead skips the adjacent edge. The loopNextDot
            // check skips the closing edge that touches edge 0. For a square given as five points,
            // dotCount is 4 and only the edge pairs (0,2) and (1,3) are tested.
            for (int currentIndex = 0; currentIndex < (dotCount - minimalSkipCount); currentIndex++)
            {
                var currentDot = currentIndex;
                var nextDot = (currentIndex + 1) % dotCount;

                for (int loopIndex = currentIndex + minimalSkipCount; loopIndex < (points.Length - hasEqualFirstLastDots); loopIndex++)
                {
                    var loopDot = loopIndex % dotCount;
                    var loopNextDot = (loopIndex + 1) % dotCount;

                    if (loopNextDot != currentDot)
                    {
                        var intersection = GetSegmentPointIntersection(points[currentDot].First(), points[currentDot].Last(), points[nextDot].First(), points[nextDot].Last(), points[loopDot].First(), points[loopDot].Last(), points[loopNextDot].First(), points[loopNextDot].Last());
                        if (intersection != null)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
