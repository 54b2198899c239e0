/*
 * Axis labels and data streams, all fixed at construction. The params array is copied into a new
 * list, so later edits to the caller's array do not reach it.
 */
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models.Chart
{
	public class DataCollection
	{
		public string XAxisLabel { get; private set; }
		public string YAxisLabel { get; private set; }
		public IEnumerable<DataStream> DataStreams { get; private set; }

		public DataCollection(string xAxisLabel, string yAxisLabel, params DataStream[] dataStreams)
		{
			XAxisLabel = xAxisLabel;
			YAxisLabel = yAxisLabel;
			DataStreams = new List<DataStream>(dataStreams);
		}
	}
}
