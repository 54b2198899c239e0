/*
 * Standard .NET format strings for short time, short date, abbreviated day name and general
 * date-time.
 */
namespace DalveTra.MeteoStation.Mobile.Models
{
    public static class DateTimePresentation
    {
        public static class Format
        {
            public const string Hour    = "t";
            public const string Date    = "d";
            public const string Day     = "ddd";
            public const string General = "g";
        }
    }
}
