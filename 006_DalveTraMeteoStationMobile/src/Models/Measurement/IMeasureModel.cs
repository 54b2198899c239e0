/*
 * Describes a measurement's unit, optional aggregation method and optional time; the generic form
 * adds a typed value.
 */
using System;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Mobile.Models.Measurement;

public interface IMeasureModel
{
    String MeasureUnit { get; set; }
    AggregationMethod? AggregationMethod { get; set; }
    DateTime? Timestamp { get; set; }
}

public interface IMeasureModel<TValue> : IMeasureModel
{
    TValue Value { get; set; }
}
