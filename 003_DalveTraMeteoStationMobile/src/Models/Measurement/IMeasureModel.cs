/*
 * Measurement contract with a unit name, an optional aggregation method and an optional timestamp;
 * the generic variant adds a typed Value.
 */
using DalveTra.MeteoStation.Web.Models.Enum;
using System;

namespace DalveTra.MeteoStation.Mobile.Models.Measurement
{
    public interface IMeasureModel
    {
        string MeasureUnit { get; set; }
        AggregationMethod? AggregationMethod { get; set; }
        DateTime? Timestamp { get; set; }
    }

    public interface IMeasureModel<TValue> : IMeasureModel
    {
        TValue Value { get; set; }
    }
}
