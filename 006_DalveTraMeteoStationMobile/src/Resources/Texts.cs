using Text = DalveTra.MeteoStation.Localization.Text;

namespace DalveTra.MeteoStation.Mobile.Resources
{
    /// <summary>
    /// Texts of the probe list; those with a localized string read it.
    /// </summary>
    public static class Texts
    {
        public static string NitroTitle => Text.Nitro.Nitrogen;
        public static string ProbesLabel => Text.Nitro.Probes;
        public static string FilterProbesLabel => "Filter";
    }
}
