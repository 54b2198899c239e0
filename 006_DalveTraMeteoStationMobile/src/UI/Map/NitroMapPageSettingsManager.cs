using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Web.Models;
using Location = DalveTra.MeteoStation.Web.Models.Location;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
	/// <summary>
	/// Persists the last probe map camera in local storage as "lat lon zoom" text, the same way
	/// MeteoMapPageSettingsManager keeps the device and field cameras.
	/// </summary>
	internal class NitroMapPageSettingsManager
	{
		readonly ILocalStorage localStorage;

		static readonly string probeCameraKey = "NitroMapPage:camera:probes";

		public NitroMapPageSettingsManager()
		{
			localStorage = DependencyService.Get<ILocalStorage>();
		}

		public void SaveProbeCamera(CameraView camera)
		{
			var value = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", camera.Center.Latitude, camera.Center.Longitude, camera.Zoom);
			localStorage.SaveAsync(probeCameraKey, value);
		}

		/// <summary>
		/// Returns null when nothing is stored or the stored text cannot be parsed.
		/// </summary>
		public Tuple<Location, decimal> LoadProbeCamera()
		{
			try
			{
				var value = localStorage.Load(probeCameraKey);
				if (!string.IsNullOrWhiteSpace(value))
				{
					var vals = value.Split(' ');
					var lat = Decimal.Parse(vals[0], CultureInfo.InvariantCulture);
					var lon = Decimal.Parse(vals[1], CultureInfo.InvariantCulture);
					var zoom = Decimal.Parse(vals[2], CultureInfo.InvariantCulture);
					return Tuple.Create(new Location(lat, lon), zoom);
				}
			}
			catch (Exception ex)
			{
				(Application.Current as App).Trace.WriteLine(ex.ToString());
			}
			return null;
		}
	}
}
