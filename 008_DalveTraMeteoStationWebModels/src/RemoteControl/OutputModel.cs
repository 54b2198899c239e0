namespace DalveTra.MeteoStation.Web.Models.RemoteControl
{
    /// <summary>
    /// One switchable output shown to the user, keyed by pin.
    /// </summary>
    public class OutputModel
    {
        /// <summary>
        /// Pin name key.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Visible device name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Visible information or a warning.
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// Hexadecimal RGB color of the state (or sum of box's outputs actually)
        /// </summary>
        public string Color { get; set; }
    }
}
