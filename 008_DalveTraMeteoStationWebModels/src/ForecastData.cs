/*
 * Shapes one forecast row for display, deriving day, hour, icon file name and a two-line date
 * label from its timestamp and icon code. Also defines a forecast info model with a time span and
 * a helper that builds image codes.
 */
using System;
using System.Globalization;

namespace DalveTra.MeteoStation.Web.Models
{
	/// <summary>
	/// Forecast row data.
	/// </summary>
	public class ForecastData
	{
		public DateTimeOffset Time { get; set; }
		/// <summary>
		/// Dates more than six days after today's UTC date show as month and day ("M"); nearer ones
		/// show the weekday plus the day of month in literal brackets.
		/// </summary>
		public string Day => Time.Date > DateTime.UtcNow.Date.AddDays(6)
				? Time.ToString("M", CultureInfo.CurrentCulture)
				: Time.ToString("ddd [d]", CultureInfo.CurrentCulture);

		public string Hour => Time.ToString("HH tt", CultureInfo.CurrentCulture);

		public string Air_Temperature { get; set; }
		public string Precipitation { get; set; }
		public string Precipitation_Probability { get; set; }
		public string Wind_Speed { get; set; }

		public byte? Icon { get; set; }
		/// <summary>
		/// Icon code 7 yields "w07.png" and 12 yields "w12.png"; with no icon the result is null.
		/// </summary>
		public string IconResource { get => Icon.HasValue ? $"w{Icon.Value:0#}.png" : default; }

		public string DateTimeText => $"{Day}\n{Hour}";
	}

	/// <summary>
	/// Forecast measure model.
	/// </summary>
	public class ForecastInfoModel : BaseInfoModel
	{
		public string TimeSpanTitle { get; set; }
		public TimeSpan? TimeSpan { get; set; }

		/// <summary>
		/// Builds the same two-digit, w-prefixed code as IconResource, without the file extension;
		/// null in gives null out.
		/// </summary>
		public static string GetImageCode(int? code) {
			if (code.HasValue)
				return $"w{code.Value:0#}";
			else
				return null;
		}
	}

}
