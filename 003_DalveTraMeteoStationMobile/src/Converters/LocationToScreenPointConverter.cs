/*
 * Projects geographic locations onto a Skia view's rectangle, correcting the longitude span for
 * latitude and centring the shape with offsets so it keeps its proportions. The static Convert
 * projects one contour. The binding Convert reads the rectangle and bounds from the view passed as
 * parameter and accepts one contour or a sequence of contours. ReturnTargetType then returns one
 * point array or an array of arrays, depending on the target type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using DalveTra.MeteoStation.Mobile.UI;
using DalveTra.MeteoStation.Mobile.UI.Field;
using DalveTra.MeteoStation.Mobile.UI.Map;
using DalveTra.MeteoStation.Web.Models;
using SkiaSharp;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class LocationToScreenPointConverter : IValueConverter
    {
        private static double DegreesToRadians(double angle) => Math.PI * angle / 180;

        /// <summary>
        /// Ratio of the ground length of a degree of longitude to a degree of latitude. At 60° the
        /// cosine is 0.5, giving 55.66 / 110.574 ≈ 0.503.
        /// </summary>
        private static float GetCorrectionFactor(double latitude)
        {
            var lat1km = 110.574F; // latitude in km https://en.wikipedia.org/wiki/Latitude#Degree_length 
            var lng1km = 111.320F * (float)Math.Cos(DegreesToRadians(latitude)); // longitude in km
            return lng1km / lat1km;
        }

        /// <summary>
        /// Returns an empty array when there are no points, the rectangle has no area, or the
        /// bounds have no latitude or longitude span, as with a single point. Null bounds are
        /// replaced by LocationBounds.FromPointsOrDefault on the points.
        /// </summary>
        public static SKPoint[] Convert(Rect rect, LocationBounds bounds, bool close, params Location[] points)
        {
            if (points.Any() && rect.Width > 0 && rect.Height > 0)
            {
                bounds = bounds ?? LocationBounds.FromPointsOrDefault(points);
                var latlng_dX = (float)bounds.GetLngDelta();
                var latlng_dY = (float)bounds.GetLatDelta();

                if (latlng_dX > 0 && latlng_dY > 0)
                {
                    // Pixel extents are multiplied by OverlayStyle.ScalingFactor, so output points
                    // are in that scaled space.
                    var widthFactor = (float)rect.Width * OverlayStyle.ScalingFactor;
                    var heightFactor = (float)rect.Height * OverlayStyle.ScalingFactor;
                    float xOffset = 0;
                    float yOffset = 0;
                    var correctionFactor = GetCorrectionFactor((double)bounds.Center.Latitude);
                    // The ground-distance width-to-height ratio is compared with the pixel ratio
                    // to choose the axis to shrink. Example: a 400x200 area gives xy_r 2; with
                    // latlng_r 4 the height becomes 400 / 4 = 100 and yOffset is (200 - 100) / 2 =
                    // 50.
                    var latlng_r = latlng_dX / latlng_dY * correctionFactor;
                    var xy_r = widthFactor / heightFactor;
                    if (latlng_r > xy_r)
                    {
                        var hf = widthFactor / latlng_r;
                        yOffset = Math.Abs(heightFactor - hf) / 2;
                        heightFactor = hf;
                    }
                    else if (latlng_r < xy_r)
                    {
                        var wf = heightFactor * latlng_r;
                        xOffset = Math.Abs(widthFactor - wf) / 2;
                        widthFactor = wf;
                    }
                    var res = points.Select((x) =>
                    {
                        // X grows east from the south-west longitude, and Y grows downward from
                        // the north-east latitude, so north is at the top.
                        return new SKPoint(xOffset + (float)(x.Longitude - bounds.SouthWest.Longitude) / latlng_dX * widthFactor,
                            yOffset + (float)(bounds.NorthEast.Latitude - x.Latitude) / latlng_dY * heightFactor);
                    }).ToList();
                    // Polygon contours are closed by repeating the first point, unless the first
                    // and last points already coincide.
                    if (close && (res.First().X != res.Last().X || res.First().Y != res.Last().Y))
                    {
                        res.Add(res.First());
                    }
                    return res.ToArray();
                }
            }
            return new SKPoint[] { };
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // The parameter must be a SkiaView that also implements ISkiaGeographyView; a
                // PolygonPreview additionally closes every contour.
                var rect = (parameter as SkiaView).Rectangle;
                var bounds = (parameter as ISkiaGeographyView).GeographyBounds;
                var close = parameter is PolygonPreview;

                if (value is IEnumerable<Location> enumerable)
                {
                    var contour = Convert(rect, bounds, close, enumerable.ToArray());
                    return ReturnTargetType(targetType, new[] { contour });
                }
                if (value is IEnumerable<IEnumerable<Location>> enumerableContours)
                {
                    List<SKPoint[]> contours = new List<SKPoint[]>();
                    foreach (var citem in enumerableContours)
                    {
                        var contour = Convert(rect, bounds, close, citem.ToArray());
                        contours.Add(contour);
                    }
                    return ReturnTargetType(targetType, contours.ToArray());
                }
            }
            return ReturnTargetType(targetType, new SKPoint[][] { });
        }

        /// <summary>
        /// Returns the first contour, or null when there are none, for an SKPoint[] target, and all
        /// contours for an SKPoint[][] target. Any other target type gives null.
        /// </summary>
        private static object ReturnTargetType(Type targetType, params SKPoint[][] contours)
        {
            if (contours != null)
            {
                if (targetType == typeof(SKPoint[]))
                {
                    return contours.FirstOrDefault();
                }
                if (targetType == typeof(SKPoint[][]))
                {
                    return contours;
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
