/*
 * Draws text labels with SkiaSharp on a canvas layered over the map. It draws each region's
 * overlay properties stacked at the region's center, and each marker's snippet above its pin. The
 * overlay subscribes to RefreshRequested on whichever map control is bound to MapView. Each
 * request stores the projection, marks the overlay dirty and asks for a redraw. Draw always clears
 * the canvas, then draws only when an overlay flag is on or a refresh is pending, using the
 * projection to turn latitude/longitude into screen points. Paints and spacing come from the
 * shared OverlayStyle.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Platform;
using SkiaSharp;
using System;
using System.Linq;
using Xamarin.Forms;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
    public class MeteoMapViewOverlay : SkiaView
    {
        private IProjection projection;
        /// <summary>
        /// 29 * 3 = 87, and integer division by 2 gives 43 rather than 43.5.
        /// </summary>
        private const int selectedMarkerHalfHeight = 29 * 3 / 2;
        private const int regularMarkerHalfHeight = 22;
        private double width = 0;
        private double height = 0;
        private bool isDirty = false;
        /// <summary>
        /// Read once when the type is first used. It multiplies the marker half-heights to turn
        /// them into pixels.
        /// </summary>
        private static readonly float scaling = DependencyService.Get<IDeviceInfoService>().ScreenDensity;

        public static BindableProperty MapViewProperty = BindableProperty.Create("MapView", typeof(IMeteoMapViewControl),
            typeof(MeteoMapViewOverlay), null, BindingMode.TwoWay, propertyChanged: MapViewPropertyChanged);

        public IMeteoMapViewControl MapView
        {
            get { return (IMeteoMapViewControl)GetValue(MapViewProperty); }
            set { SetValue(MapViewProperty, value); }
        }

        /// <summary>
        /// Moves the subscription from the old map to the new one, so the overlay only reacts to
        /// the map it is currently bound to.
        /// </summary>
        private static void MapViewPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var newOverlay = bindable as MeteoMapViewOverlay;

            if (newOverlay != null)
            {
                var oldMap = oldValue as IMeteoMapViewControl;

                if (oldMap != null)
                {
                    oldMap.RefreshRequested -= newOverlay.map_RefreshRequested;
                }

                var newMap = newValue as IMeteoMapViewControl;

                if (newMap != null)
                {
                    newMap.RefreshRequested += newOverlay.map_RefreshRequested;
                }
            }
        }

        private void map_RefreshRequested(object sender, ProjectionEventArgs e)
        {
            projection = e.Projection;

            Refresh();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // ApplyBindings runs only when the size actually changes, not on every layout pass.
            if (this.width != width || this.height != height)
            {
                this.width = width;
                this.height = height;

                ApplyBindings();
            }
        }

        /// <summary>
        /// Measured size and text of one label line, gathered before drawing so the whole stack can
        /// be centered.
        /// </summary>
        struct TextDescriptior
        {
            public float Width { get; set; }
            public float Height { get; set; }
            public string Value { get; set; }
        }

        public override void Draw(SKSurface surface, SKImageInfo info)
        {
            // The canvas is cleared before any early return, so stale labels never stay on screen.
            surface.Canvas.Clear();

            if (MapView != null)
            {
                // With both flags off, a pending refresh still goes through to the inner Draw.
                // That clears isDirty, so labels disappear after a flag is turned off.
                if (!MapView.UseCustomMarkerOverlay && !MapView.UseCustomTextOverlay && !isDirty)
                    return;

                Draw(surface, info, projection);
            }
        }

        public override void Refresh()
        {
            // Set before the base refresh so the Draw callback sees the pending change.
            isDirty = true;

            base.Refresh();
        }

        private void Draw(SKSurface surface, SKImageInfo info, IProjection projection)
        {
            // Returning here leaves isDirty set, so drawing is tried again once a projection
            // arrives.
            if (projection == null)
                return;

            if (MapView.UseCustomTextOverlay)
            {
                // A region counts as visible if any one of its boundary points is inside the
                // projection.
                foreach (var field in MapView.Regions.Where(f => f.Bounds.Any(p => projection.Contains((double)p.Latitude, (double)p.Longitude))))
                {
                    DrawFieldText(surface, info, projection, field);
                }
            }

            if (MapView.UseCustomMarkerOverlay)
            {
                foreach (var marker in MapView.Markers.Where(m => projection.Contains((double)m.Location.Latitude, (double)m.Location.Longitude)))
                {
                    DrawSnippetText(surface, info, projection, marker);
                }
            }

            isDirty = false;
        }

        private void DrawFieldText(SKSurface surface, SKImageInfo info, IProjection projection, IMapRegion field)
        {
            var latitudes = field.Bounds.Select(x => x.Latitude);
            var longitudes = field.Bounds.Select(x => x.Longitude);
            var maxLat = (double)latitudes.Max();
            var maxLng = (double)longitudes.Max();
            var minLat = (double)latitudes.Min();
            var minLng = (double)longitudes.Min();
            var lat = (maxLat + minLat) / 2.0;
            var lng = (maxLng + minLng) / 2.0;
            // Both points sit on the region's middle latitude, at its western and eastern edges,
            // and their X distance is the region's on-screen width.
            var centerScreenPoint = projection.ToScreenLocationNative(new LatLngPosition(lat, minLng));
            var rightScreenPoint = projection.ToScreenLocationNative(new LatLngPosition(lat, maxLng));
            var width = (float)Math.Abs(rightScreenPoint.X - centerScreenPoint.X);
            var colors = new SKColor[]{
                SKColors.Black,
                SKColors.Black,
                SKColors.Black,
            };

            var properties = field.OverlayProperties.ToArray();
            var descriprions = new List<TextDescriptior>(properties.Length);
            // Every line takes at least 1.4 × the stroke text size, which keeps short glyphs from
            // packing too tightly.
            var minHeight = OverlayStyle.TextStrokePaint.TextSize * 1.4f;

            for (int i = 0; i < properties.Length; i++)
            {
                var property = properties[i];

                if (string.IsNullOrWhiteSpace(property))
                    continue;

                var color = colors[i];
                var s = System.Convert.ToString(property);
                var bounds = SKRect.Empty;

                (OverlayStyle.WithStroke ? OverlayStyle.TextStrokePaint : OverlayStyle.TextPaint).MeasureText(s, ref bounds);

                // A property is dropped when half its measured width is wider than the region on
                // screen.
                if (bounds.Width * 0.5 > width)
                    continue;

                descriprions.Add(new TextDescriptior() { Value = s, Width = bounds.Width, Height = Math.Max(minHeight, bounds.Height) });
            }

            // Lines are centered vertically on the edge point's Y. For example, three lines of
            // height 20 give allHeight 60 and baselines at Y-10, Y+10 and Y+30.
            var allHeight = descriprions.Select(d => d.Height).DefaultIfEmpty(0).Sum();
            var accHeight = 0f;

            foreach (var t in descriprions)
            {
                // Midpoint of the two edge X values minus half the text width. For example, X
                // values 100 and 300 with a 40-wide text put the text at 180.
                var centerWidth = (Math.Max(rightScreenPoint.X, centerScreenPoint.X) + Math.Min(rightScreenPoint.X, centerScreenPoint.X));

                centerWidth /= 2;
                centerWidth -= t.Width / 2;
                accHeight += t.Height;

                var height = centerScreenPoint.Y - (allHeight / 2) + accHeight;

                // The stroke is drawn first so that the fill paint is drawn on top of it.
                if (OverlayStyle.WithStroke)
                {
                    surface.Canvas.DrawText(t.Value, (float)centerWidth, (float)height, OverlayStyle.TextStrokePaint);
                }

                surface.Canvas.DrawText(t.Value, (float)centerWidth, (float)height, OverlayStyle.TextPaint);
            }
        }

        private void DrawSnippetText(SKSurface surface, SKImageInfo info, IProjection projection, IMapMarker marker)
        {
            var screenPoint = projection.ToScreenLocationNative(new LatLngPosition(marker.Location));
            var s = marker.Snippet;
            var isSelected = marker == MapView.LastMarker;
            // The selected marker (LastMarker) gets the larger half-height and the larger paint.
            var halfHeight = isSelected ? selectedMarkerHalfHeight : regularMarkerHalfHeight;
            var bounds = SKRect.Empty;
            var paint = isSelected ? OverlayStyle.LargeTextPaint : OverlayStyle.TextPaint;

            paint.MeasureText(s, ref bounds);

            var x = screenPoint.X - bounds.Width / 2.0;
            // Lifts the text by the pin's half-height in pixels. With density 2 and a regular
            // marker, that is 44 pixels above the marker point, then half the text height down.
            var y = screenPoint.Y - (halfHeight * scaling) + bounds.Height / 2.0;

            surface.Canvas.DrawText(s, (float)x, (float)y, paint);
        }

        private void DrawMarkerText(SKSurface surface, SKImageInfo info, IProjection projection, IMapMarker marker)
        {
            var screenPoint = projection.ToScreenLocationNative(new LatLngPosition(marker.Location));
            // Labels start TopOffset above the marker and stack downward, and a pin line is drawn
            // from the top label to the marker.
            var topPoint = screenPoint.Offset(0, -OverlayStyle.TopOffset);
            var targetPoint = topPoint;
            var colors = new SKColor[]{
                SKColors.Gray,
                SKColors.Orange,
                SKColors.DodgerBlue
            };

            var properties = marker.FlagProperties.ToArray();

            for (int i = 0; i < properties.Length; i++)
            {
                var s = properties[i];
                var color = colors[i];
                var value = System.Convert.ToString(s);
                var bounds = SKRect.Empty;

                (OverlayStyle.WithStroke ? OverlayStyle.TextStrokePaint : OverlayStyle.TextPaint).MeasureText(value, ref bounds);

                var textWidth = bounds.Width;
                var textHeight = bounds.Height;

                bounds = new SKRect(
                        (float)targetPoint.X,
                        (float)targetPoint.Y,
                        (float)targetPoint.X + textWidth + (OverlayStyle.Border) * 2,
                        (float)targetPoint.Y + textHeight + (OverlayStyle.Border) * 2);

                if (OverlayStyle.WithBackground)
                {
                    // This sets the color on a shared OverlayStyle paint, so the color stays in
                    // place for any later draw that uses that paint.
                    OverlayStyle.TextBoxPaint.Color = color;
                    surface.Canvas.DrawRect(bounds, OverlayStyle.TextBoxPaint);
                }
                else
                {
                    OverlayStyle.TextPaint.Color = color;
                }

                var x = bounds.Left + OverlayStyle.Border;
                // The baseline is placed two borders above the box bottom.
                var y = bounds.Bottom - OverlayStyle.Border * 2;

                if (OverlayStyle.WithStroke)
                {
                    surface.Canvas.DrawText(value, x, y, OverlayStyle.TextStrokePaint);
                }

                surface.Canvas.DrawText(value, x, y, OverlayStyle.TextPaint);

                // Moves the next label below this box, so boxes stack without overlap.
                targetPoint.Y += bounds.Height;
            }

            surface.Canvas.DrawLine((float)topPoint.X, (float)topPoint.Y, (float)topPoint.X, (float)screenPoint.Y, OverlayStyle.PinPaint);
        }
    }
}
