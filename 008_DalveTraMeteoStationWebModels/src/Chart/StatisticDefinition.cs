/*
 * Names one statistic over a point definition. Both constructors copy the definition's Code, store
 * the aggregation method's enum name and an optional interval count, and set Name equal to Type.
 * Values and the title fields start null.
 */
using System.Collections.Generic;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models.Chart
{
	public class StatisticDefinition
	{
		public string Name { get; set; }
		public string Type { get; private set; }
		public string Code { get; set; }
		public string AggregationMethod { get; set; }
		public int? IntervalCount { get; set; }
		public IList<C3DataPoint> Values { get; set; }
		public string Title { get; set; }
		public string TitlePrefix { get; set; }
		public string TitleSuffix { get; set; }

		public StatisticDefinition(MeasureType measure, AggregationMethod aggregationMethod, C3DataPointDefinition definition, int? intervalCount = null)
		{
			Type = measure.ToString();
			Name = Type;
			Code = definition.Code;
			AggregationMethod = aggregationMethod.ToString();
			IntervalCount = intervalCount;
		}

		/// <summary>
		/// Same as the constructor above, but Type is free text rather than a MeasureType name. A
		/// null definition throws NullReferenceException when its Code is read.
		/// </summary>
		public StatisticDefinition(string type, AggregationMethod aggregationMethod, C3DataPointDefinition definition, int? intervalCount = null)
		{
			Type = type;
			Name = Type;
			Code = definition.Code;
			AggregationMethod = aggregationMethod.ToString();
			IntervalCount = intervalCount;
		}
	}
}
