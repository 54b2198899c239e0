/*
 * Describes a forecast provider by ID, title and description, with string-keyed credit, license
 * and source texts and logo lists. Each logo is an image resource whose source is base64 data, a
 * local reference or a remote reference, with a scale and an optional theme.
 */
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models
{
	public class ForecastServiceOption
	{
		public string ID { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }

		public Dictionary<string, string> Credits { get; set; }
		public Dictionary<string, string> Licenses { get; set; }
		public Dictionary<string, string> Sources { get; set; }

		public Dictionary<string, ImageResource[]> Logos { get; set; }
	}

	public class ImageResource
	{
		public enum SourceType
		{
			Base64,
			Local,
			Remote
		}

		public enum Theme
		{
			Dark,
			Light
		}

		public string Source { get; set; }
		public SourceType Type { get; set; }
		public float Scale { get; set; }
		public Theme? TargetTheme { get; set; }
	}
}
