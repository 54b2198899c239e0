/*
 * Gathers what one chart needs in a single object: lookup, element and command dictionaries, point
 * definitions keyed by code, group definitions keyed by MeasureType, statistics, chart groups, SVG
 * and stylesheet fragments, and the point values. Most collections start empty so callers can add
 * to them at once, but Values, InitialDomain, Devices and Debug start null. The Definitions setter
 * is private, so outside code fills it through AddDefinition.
 */
using System.Collections.Generic;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models.Chart
{
	public class C3DataStream
	{
		public Dictionary<string, Dictionary<string, string>> Elements { get; set; } = new Dictionary<string, Dictionary<string, string>>();
		public Dictionary<string, C3MeasureType> MeasureTypes { get; set; } = new Dictionary<string, C3MeasureType>();
		public Dictionary<string, Dictionary<object, string>> CssLookups { get; set; } = new Dictionary<string, Dictionary<object, string>>();

		public Dictionary<string, Dictionary<object, string>> TransformLookups { get; set; } = new Dictionary<string, Dictionary<object, string>>();
		public Dictionary<string, Dictionary<object, string>> TitleLookups { get; set; } = new Dictionary<string, Dictionary<object, string>>();
		public Dictionary<string, Dictionary<object, string>> ValueLookups { get; set; } = new Dictionary<string, Dictionary<object, string>>();

		public Dictionary<string, C3DataPointDefinition> Definitions { get; private set; } = new Dictionary<string, C3DataPointDefinition>();
		public Dictionary<string, C3Command[]> Commands { get; set; } = new Dictionary<string, C3Command[]>();
		/// <summary>
		/// Keyed by MeasureType, so there is at most one group definition per measure type.
		/// </summary>
		public Dictionary<MeasureType, C3DataPointGroupDefinition> Aggregations { get; set; } = new Dictionary<MeasureType, C3DataPointGroupDefinition>();
		public IList<StatisticDefinition> Statistics { get; set; } = new List<StatisticDefinition>();
		
		public Dictionary<string, C3ChartGroup> Groups { get; set; } = new Dictionary<string,C3ChartGroup>();

		public Dictionary<string, string> SvgDefs { get; set; } = new Dictionary<string, string>();
		public Dictionary<string, string> Stylesheets { get; set; } = new Dictionary<string, string>();

		public bool ShowLegend { get; set; }
		public IList<C3DataPoint> Values { get; set; }
		public IList<C3DataPoint> InitialDomain { get; set; }
		/// <summary>
		/// Nullable, so an unset count stays distinct from zero.
		/// </summary>
		public int? PointsOnScreen { get; set; }
		public IEnumerable<DeviceModel> Devices { get; set; }
		public Dictionary<string, string> Debug { get; set; }

		/// <summary>
		/// Keys the definition by its Code. A second definition with the same Code throws
		/// ArgumentException, and a null Code throws ArgumentNullException; in both cases the
		/// dictionary is left unchanged.
		/// </summary>
		public void AddDefinition(C3DataPointDefinition value)
		{
			Definitions.Add(value.Code, value);
		}
	}
}
