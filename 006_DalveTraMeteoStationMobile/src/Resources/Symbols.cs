namespace DalveTra.MeteoStation.Mobile.Resources
{
    /// <summary>
    /// Glyphs of the FontAwesome icon font that the probe list shows (labels use a symbol style).
    /// </summary>
    public static class Symbols
    {
        public const string MapOSymbol = FontAwesome.MapO;
        public const string SearchSymbol = FontAwesome.Search;
        public const string ChevronSymbol = "\uF054";
        /// <summary>
        /// The probe marker, as the large probe marker image shows it.
        /// </summary>
        public const string ProbeLSymbol = FontAwesome.MapMarker;
    }
}
