/*
 * Wraps TimeZoneInfo for the shared app: reads the local zone, writes it as a serialized string,
 * and parses such strings back.
 */
using System;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class TimeZoneService : DalveTra.MeteoStation.Mobile.Platform.ITimeZoneService
    {
        public TimeZoneInfo FromSerializedString(string serializedString)
        {
            // Null, empty or whitespace input returns null instead of reaching the parser.
            if (!String.IsNullOrWhiteSpace(serializedString))
            {
                return TimeZoneInfo.FromSerializedString(serializedString);
            }

            return null;
        }

        public TimeZoneInfo GetLocal()
        {
            return TimeZoneInfo.Local;
        }

        public string LocalToSerializedString()
        {
            return TimeZoneInfo.Local.ToSerializedString();
        }
    }
}
