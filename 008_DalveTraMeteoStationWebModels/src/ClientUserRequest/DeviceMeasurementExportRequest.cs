/*
 * Carries the parameters of a measurement export: device ID, start and end dates, aggregation
 * interval, a culture code and the measure unit settings to apply.
 */
namespace DalveTra.MeteoStation.Web.Models.ClientUserRequest {
    using System;
    using DalveTra.MeteoStation.Web.Models.Enum;
    using DalveTra.MeteoStation.Web.Models.Settings;

    public class DeviceMeasurementExportRequest {
        public int DeviceID { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public AggregationInterval AggregationInterval { get; set; }
        public string CultureCode { get; set; }
        public MeasureUnitSettingsModel MeasureUnitSettings { get; set; }
    }
}
