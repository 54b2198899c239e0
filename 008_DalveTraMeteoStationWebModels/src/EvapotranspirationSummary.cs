using System;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models
{

	/// <summary>
	/// Evapotranspiration model.
	/// </summary>
	public class EvapotranspirationSummary
	{

		/// <summary>
		/// Default constructor.
		/// </summary>
		public EvapotranspirationSummary() { }
		
		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="evapotranspiration">Another instance of <see cref="EvapotranspirationSummary"/>.</param>
		public EvapotranspirationSummary(EvapotranspirationSummary evapotranspiration)
		{
			// The Since sequence is shared with the source, not copied.
			Today = evapotranspiration.Today;
			Since = evapotranspiration.Since;
		}

		/// <summary>
		/// Evapotranspiration today.
		/// </summary>
		public KeyValueModel<DateTime, decimal> Today { get; set; }

		/// <summary>
		/// Evapotranspiration since first measurement.
		/// </summary>
		public IEnumerable<KeyValueModel<DateTime, decimal>> Since { get; set; }

	}

}
