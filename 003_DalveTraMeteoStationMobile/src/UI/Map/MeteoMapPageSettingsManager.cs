/*
 * Stores and restores map camera positions (center latitude, longitude and zoom) under two storage
 * keys, one for the device view and one for the field view, as a space-separated string. Each save
 * also records the camera in static fields shared by every instance, so GetLastSavedCamera returns
 * the latest save made in this process and otherwise falls back to the stored device camera.
 * Loading traces any parse failure and returns null instead of throwing.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Web.Models;

namespace DalveTra.MeteoStation.Mobile.UI.Map
{
	internal class MeteoMapPageSettingsManager
	{
		readonly ILocalStorage localStorage;

		static readonly string deviceCameraKey = "MeteoMapPage:camera:devices";
		static readonly string fieldCameraKey = "MeteoMapPage:camera:fields";

		static string lastCameraKey = deviceCameraKey;
		/// <summary>
		/// Static, so it is shared across all instances; it stays null until the first save in this
		/// process.
		/// </summary>
		static CameraView lastCameraView = null;

		public MeteoMapPageSettingsManager()
		{
			localStorage = DependencyService.Get<ILocalStorage>();
		}

		public void SaveDeviceCamera(CameraView camera)
		{
			SaveCamera(deviceCameraKey, camera);
		}

		public void SaveFieldCamera(CameraView camera)
		{
			SaveCamera(fieldCameraKey, camera);
		}

		void SaveCamera(string key, CameraView camera)
		{
			// With latitude 45.5, longitude 9.2 and zoom 12 this gives "45.5 9.2 12". Invariant
			// culture keeps '.' as the decimal separator, which LoadCamera needs for its Split('
			// ') and Parse.
			var value = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", camera.Center.Latitude, camera.Center.Longitude, camera.Zoom);
			localStorage.SaveAsync(key, value);

			lastCameraKey = key;
			lastCameraView = camera;
		}

		public CameraView GetLastSavedCamera()
		{
			var camera = lastCameraView;
			if (camera is null)
			{
				// Only the device key is used as a fallback, even when the last save was a field
				// camera.
				var tuple = LoadDeviceCamera();
				if (tuple is not null)
				{
					camera = new CameraView(tuple.Item1, tuple.Item2);
				}
			}
			return camera;
		}

		public Tuple<Location, decimal> LoadDeviceCamera()
		{
			return LoadCamera(deviceCameraKey);
		}

		public Tuple<Location, decimal> LoadFieldCamera()
		{
			return LoadCamera(fieldCameraKey);
		}

		Tuple<Location, decimal> LoadCamera(string key)
		{
			try
			{
				var value = localStorage.Load(key);
				if (!string.IsNullOrWhiteSpace(value))
				{
					// A value with fewer than three tokens throws IndexOutOfRangeException, and a
					// bad number throws FormatException; both are caught below.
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
			// Reached for a missing or blank value and after any caught exception.
			return null;
		}

		public void Reset()
		{
			// Only stored values are cleared; the static lastCameraView is kept, so
			// GetLastSavedCamera still returns it afterwards.
			localStorage.Clear(deviceCameraKey);
			localStorage.Clear(fieldCameraKey);
		}
	}
}
