namespace DalveTra.MeteoStation.Web.Models.Telemetry
{
    /// <summary>
    /// Telemetry event for a page change.
    /// </summary>
    public class Navigation : Event
    {
        #region Properties

        // Navigation-stack depth
        public int StackCount { get; set; }

        // Controller/Action
        public string Page { get; set; }

        // View- or request-model
        public string Model { get; set; }

        // Empty, Push (navigate), Pop (go back)
        public NavigationCommand Command { get; set; }

        #endregion
    }
}
