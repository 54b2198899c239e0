/*
 * Projects a list of geographic locations onto screen points that draw a polygon inside a
 * PolygonPreview's rectangle. The longitude span is scaled by a latitude correction so the aspect
 * ratio follows the ground. The shape is then fitted to the area and centered along the side with
 * spare room. Fewer than three locations, or a rectangle with no width or height, give an empty
 * array.
 */
using DalveTra.MeteoStation.Mobile.UI.Field;
using DalveTra.MeteoStation.Mobile.UI.Map;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalveTra.MeteoStation.Web.Models;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.Converters
{
    public class LocationToScreenPointConverter : IValueConverter
    {
        private double DegreesToRadians(double angle)
        {
            return Math.PI * angle / 180.0;
        }

        /// <summary>
        /// Returns 111.32 × cos(latitude) / 110.574, the scale between a longitude degree and a
        /// latitude degree; at 60° it is about 0.503.
        /// </summary>
        private float GetCorrectionFactor(double latitude)
        {
            float nm_city = 111.32f;
            float nm_deg = 110.574f;
            return nm_city * (float)Math.Cos(DegreesToRadians(latitude)) / nm_deg;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var locations = value as IEnumerable<Location>;

            // Skip(2).Any() is true only with at least three locations, the fewest that enclose an
            // area.
            if (value is not null && locations.Skip(2).Any())
            {
                var region = (PolygonPreview)parameter;
                var bounds = region.Rectangle;

                if (bounds.Width > 0 && bounds.Height > 0)
                {
                    LocationBounds divisionBounds = LocationBounds.FromPoints(locations);

                    var latlng_dX = (float)divisionBounds.GetLngDelta();
                    var latlng_dY = (float)divisionBounds.GetLatDelta();

                    // Drawing area in scaled units: the rectangle size times
                    // OverlayStyle.ScalingFactor.
                    float widthFactor = (float)bounds.Width * OverlayStyle.ScalingFactor;
                    float heightFactor = (float)bounds.Height * OverlayStyle.ScalingFactor;

                    float xOffset = 0;
                    float yOffset = 0;

                    float correction = GetCorrectionFactor(divisionBounds.Center.Latitude);
                    // Ground width-to-height ratio; for example, spans of 0.02 by 0.01 degrees at
                    // 60° give 2 × 0.503 ≈ 1.01.
                    float coordinates_ratio = (latlng_dX / latlng_dY) * correction;
                    float screen_ratio = widthFactor / heightFactor;

                    // A wider shape keeps the full width and shrinks the height; for example, a
                    // 200 × 200 area and ratio 2 give height 100 and yOffset 50.
                    if (coordinates_ratio > screen_ratio)
                    {
                        var correctedHeightFactor = widthFactor / coordinates_ratio;
                        yOffset = Math.Abs(heightFactor - correctedHeightFactor) / 2;
                        heightFactor = correctedHeightFactor;
                    }
                    else if (coordinates_ratio < screen_ratio)
                    {
                        // A narrower shape keeps the full height and is centered horizontally
                        // instead.
                        var correctedWidthFactor = heightFactor * coordinates_ratio;
                        xOffset = Math.Abs(widthFactor - correctedWidthFactor) / 2;
                        widthFactor = correctedWidthFactor;
                    }

                    // X runs east from the south-west longitude; Y is measured down from the
                    // northern edge because screen Y grows downward.
                    var points = locations.Select(x =>
                        new SKPoint(
                            xOffset + ((float)(x.Longitude - divisionBounds.SouthWest.Longitude) / latlng_dX) * widthFactor,
                            yOffset + ((float)(divisionBounds.NorthEast.Latitude - x.Latitude) / latlng_dY) * heightFactor)).ToList();

                    // Closes the ring by repeating the first point, unless the last point already
                    // equals it.
                    if (points.First().X != points.Last().X || points.First().Y != points.Last().Y)
                    {
                        points.Add(points.First());
                    }

                    return points.ToArray();
                }
            }

            return new SKPoint[] { };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
