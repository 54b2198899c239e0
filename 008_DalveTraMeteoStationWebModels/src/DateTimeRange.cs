/*
 * Holds two optional date-time bounds, and either one may be left unset.
 */
using System;

namespace DalveTra.MeteoStation.Web.Models
{
    public class DateTimeRange
    {
        public DateTime? Since { get; set; }
        public DateTime? Until { get; set; }
    }
}
