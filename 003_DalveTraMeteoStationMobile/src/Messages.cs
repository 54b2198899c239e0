/*
 * Shared message name strings: three internal constants for probe creation, deletion and update,
 * and three public values for app start, sleep and resume.
 */
namespace DalveTra.MeteoStation.Mobile
{
    public static class Messages
    {
        internal const string ProbeCreated = "ProbeCreated";
        internal const string ProbeDeleted = "ProbeDeleted";
        internal const string ProbeUpdated = "ProbeUpdated";

        public static readonly string Start = "App.Start";
        public static readonly string Sleep = "App.Sleep";
        public static readonly string Resume = "App.Resume";
    }
}
