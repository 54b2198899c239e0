/*
 * Shared .NET date format strings: short time, short date, abbreviated day name and general date
 * with short time.
 */
using System;

namespace DalveTra.MeteoStation.Mobile.Models;

public static class DateTimePresentation
{
    public static class Format
    {
        public const String Hour = "t";
        public const String Date = "d";
        public const String Day = "ddd";
        public const String General = "g";
    }
}
