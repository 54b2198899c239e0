/*
 * Converts a DateTimeOffset to the milliseconds, not seconds, elapsed since the Unix epoch in UTC,
 * as a double.
 */
namespace DalveTra.MeteoStation.Web.Models.Extensions {
    using System;

    public static class EDateTimeOffset {
        public static double ToUnix(this DateTimeOffset dt) =>
            (dt.UtcDateTime - beginningOfUnixTime).TotalMilliseconds;

        private static readonly DateTime beginningOfUnixTime = new DateTime(1970, 1, 1);
    }
}
