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

        var map = screen.IndexOf("==== MeteoMapPage");
        Assert.True(map >= 0, screen);
        Assert.Contains("marker \"North field\" at 45.2551,19.8452", screen);
        Assert.Contains("marker \"Orchard\" at 45.3012,19.9105", screen);
        Assert.True(screen.IndexOf("(cardTapSink)", map) > map, screen);
    }
}
