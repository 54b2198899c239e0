/*
 * Converts between map positions and screen points for code that draws over the map, using the
 * Google Maps projection together with the view's size and the screen density. The Native methods
 * work in raw pixels through the Maps projection. The other methods divide or multiply by the
 * density around those calls, and Contains tests a position against the view's pixel bounds.
 */
using Microsoft.Maui.Graphics;
using DalveTra.MeteoStation.Mobile.Models;
using Android.Gms.Maps.Model;

namespace DalveTra.MeteoStation.Mobile.Droid.Models;

/// <summary>
/// The map's projection for the shared overlays: screen points in device-independent units, the
/// Native variants in pixels.
/// </summary>
internal class Projection : IProjection {
    private readonly Android.Gms.Maps.Projection projection;
    /// <summary>
    /// Contains compares width and height with Native pixel points, so they must be in pixels too.
    /// The bounds are inclusive on all four sides.
    /// </summary>
    private readonly int width;
    private readonly int height;
    private readonly float density;

    public Projection(Android.Gms.Maps.Projection projection, int width, int height, float density) {
        this.projection = projection;
        this.width = width;
        this.height = height;
        // Before Setup has read the display, the density counts as 1.
        this.density = density > 0 ? density : 1f;
    }

    public bool Contains(LatLngPosition position) {
        return Contains(position.Latitude, position.Longitude);
    }

    public bool Contains(double latitude, double longitude) {
        var point = ToScreenLocationNative(new LatLngPosition(latitude, longitude));
        return point.X >= 0 && point.Y >= 0 && point.X <= width && point.Y <= height;
    }

    public Point ToScreenLocation(LatLngPosition position) {
        var point = ToScreenLocationNative(position);
        // Converts pixels to device-independent units: at density 2.75, pixel (275, 550) becomes
        // (100, 200).
        return new Point(point.X / density, point.Y / density);
    }

    public LatLngPosition FromScreenLocation(Point point) {
        return FromScreenLocationNative(new Point(point.X * density, point.Y * density));
    }

    public Point ToScreenLocationNative(LatLngPosition position) {
        var point = projection.ToScreenLocation(new LatLng(position.Latitude, position.Longitude));
        return new Point(point.X, point.Y);
    }

    public LatLngPosition FromScreenLocationNative(Point point) {
        // The int cast truncates fractional pixels toward zero.
        var latLng = projection.FromScreenLocation(new Android.Graphics.Point((int)point.X, (int)point.Y));
        return new LatLngPosition(latLng.Latitude, latLng.Longitude);
    }
}
