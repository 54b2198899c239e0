/*
 * Relabels a DateTime's Kind when it differs from the requested one; a null nullable value is
 * returned as null.
 */
namespace DalveTra.MeteoStation.Mobile.Extensions;

internal static class EDateTime
{
    public static DateTime? SpecifyKindOrDefault(this DateTime? dateTime, DateTimeKind kind)
    {
        if (dateTime is not null)
        {
            return dateTime.Value.SpecifyKindOrDefault(kind);
        }

        return dateTime;
    }

    public static DateTime SpecifyKindOrDefault(this DateTime dateTime, DateTimeKind kind)
    {
        if (dateTime.Kind != kind)
        {
            // SpecifyKind keeps the ticks and changes only the Kind flag, so no time-zone
            // conversion takes place.
            return DateTime.SpecifyKind(dateTime, kind);
        }

        return dateTime;
    }
}
