/*
 * Describes a group of data points for one measure type. The constructor fixes Type to the
 * measure's enum name, seeds Name with the same text, stores the aggregation method's name, and
 * collects the Code of every point definition given.
 */
using System.Linq;
using System.Collections.Generic;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models.Chart
{
	public class C3DataPointGroupDefinition
	{
		public string Name { get; set; }
		public string Type { get; private set; }
		public string[] Codes { get; set; }
		public string AggregationMethod { get; set; }
		public string Meta { get; set; }
		public string Symbol { get; set; }

		public C3DataPointGroupDefinition(MeasureType measure, AggregationMethod aggregationMethod, string symbol, string metadata, IEnumerable<C3DataPointDefinition> definitions)
		{
			Type = measure.ToString();
			Name = Type;
			AggregationMethod = aggregationMethod.ToString();
			Symbol = symbol;
			Meta = metadata;

			// ToArray enumerates the definitions once and keeps their order. A null sequence makes
			// Select throw ArgumentNullException.
			Codes = definitions.Select(x => x.Code).ToArray();
		}
	}
}
