/*
 * Image file names used for probe recommendation and fertilization.
 */
namespace DalveTra.MeteoStation.Mobile.Models.Probe;

public static class Images
{
    public const string Recommendation = "marker_l_probe.png";
    public const string Fertilization = "FertilizerSpreader.png";
}
