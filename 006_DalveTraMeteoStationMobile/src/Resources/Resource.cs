namespace DalveTra.MeteoStation.Mobile.Resources
{
    /// <summary>
    /// Sizes of the probe list's detail labels, on tablets and on phones.
    /// </summary>
    public static class Resource
    {
        public const double ProbeDetailsLabelSize = 20;
        public const double ProbeDetailsLabelSizePhone = 16;
    }
}
