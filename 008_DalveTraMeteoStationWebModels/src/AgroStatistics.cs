/*
 * Holds one set of agricultural summaries (nitrogen, evapotranspiration, precipitation, solar and
 * temperature) along with a date range and a few string key constants. The copy constructor builds
 * a new instance of each summary that is present, using that summary type's own constructor that
 * takes an instance, and leaves absent summaries null.
 */
using System;


namespace DalveTra.MeteoStation.Web.Models
{
    public class AgroStatistics
    {
        public AgroStatistics()
        {
        }

        public AgroStatistics(AgroStatistics statistics)
        {
            // Each summary is checked on its own, so a source that has only some summaries yields
            // a copy with the same ones set.
            if (statistics.Nitrogen != null)
            {
                this.Nitrogen = new Nitro.NitrogenSummary(statistics.Nitrogen);
            }

            if (statistics.Evapotranspiration != null)
            {
                this.Evapotranspiration = new EvapotranspirationSummary(statistics.Evapotranspiration);
            }

            if (statistics.Precipitation != null)
            {
                this.Precipitation = new PrecipitationSummary(statistics.Precipitation);
            }

            if (statistics.SolarSummary != null)
            {
                this.SolarSummary = new SolarSummary(statistics.SolarSummary);
            }

            if (statistics.Temperature != null)
            {
                this.Temperature = new TemperatureSummary(statistics.Temperature);
            }
        }

        public DateTimeRange Range { get; set; }

        public Nitro.NitrogenSummary Nitrogen { get; set; }

        public EvapotranspirationSummary Evapotranspiration { get; set; }

        public PrecipitationSummary Precipitation { get; set; }

        public SolarSummary SolarSummary { get; set; }

        public TemperatureSummary Temperature { get; set; }


        public const string PrecipitationSinceYearStartKey = "PrecipitationSinceYearStart";

        public const string PrecipitationSinceSowingKey = "PrecipitationSinceSowing";

        public const string AirTemperatureSumKey = "AirTemperatureSum";

        public const string PrecipitationLastDateKey = "PrecipitationLastDate";

        public const string PrecipitationExpectedKey = "PrecipitationExpected";
    }
}
