/*
 * Declares conversion of the local time zone to and from a serialized string.
 */
using System;

namespace DalveTra.MeteoStation.Mobile.Platform
{
    public interface ITimeZoneService
    {
        string LocalToSerializedString();

        TimeZoneInfo FromSerializedString(string serializedString);

        TimeZoneInfo GetLocal();
    }
}
