/*
 * Two checks of the map: one runs the signed-in app with a tap on the Orchard marker and reads the
 * screen it prints, the other calls MeteoMapView directly.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.UI.Map;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Tests;

/// <summary>
/// The map: MeteoMapViewHandler drives the Android map view that MainApplication hands it
/// (MeteoMapViewRenderer); the launcher is the phone's screen and touch.
/// </summary>
public class MapTests
{
    [Fact]
    public void SeededAccountsMapShowsItsStationsAndATappedMarkerShowsItsCard()
    {
        var screen = SignedIn.Run("marker Orchard");

        // The card's tap sink must appear after the map page's header, so it belongs to this page.
        var map = screen.IndexOf("==== MeteoMapPage");
        Assert.True(map >= 0, screen);
        Assert.Contains("marker \"North field\" at 45.2551,19.8452", screen);
        Assert.Contains("marker \"Orchard\" at 45.3012,19.9105", screen);
        Assert.True(screen.IndexOf("(cardTapSink)", map) > map, screen);
    }

    [Fact]
    public void TurningOnFieldNamesRedrawsThemWhereTheMapLastWas()
    {
        // Refresh records the projection last shown; switching the text overlay on raises
        // RefreshRequested with that same instance.
        var map = new MeteoMapView();
        var projection = new ShownProjection();
        map.Refresh(projection);
        IProjection? redrawn = null;
        map.RefreshRequested += (sender, e) => redrawn = e.Projection;

        map.UseCustomTextOverlay = true;

        Assert.Same(projection, redrawn);
    }

    /// <summary>
    /// A projection that contains every point and maps all to the origin; only its identity is
    /// checked.
    /// </summary>
    class ShownProjection : IProjection
    {
        public bool Contains(LatLngPosition position) => true;
        public bool Contains(double latitude, double longitude) => true;
        public Point ToScreenLocation(LatLngPosition position) => Point.Zero;
        public LatLngPosition FromScreenLocation(Point point) => null!;
        public Point ToScreenLocationNative(LatLngPosition position) => Point.Zero;
        public LatLngPosition FromScreenLocationNative(Point point) => null!;
    }
}
