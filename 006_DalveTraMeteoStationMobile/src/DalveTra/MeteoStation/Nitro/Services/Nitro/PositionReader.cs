/*
 * Tracks the phone's GPS position as a measurement reader for the connection page. It subscribes
 * to the platform geolocation service at construction. Each location change reads the last known
 * fix into Items, and the permission callbacks, refresh and default action update the permission
 * state and raise StateChanged. Connection state is derived: the reader counts as connected once
 * Items holds any fix. Dispose unsubscribes before disposing the geolocation instance.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Permissions = Microsoft.Maui.ApplicationModel.Permissions;
using Microsoft.Maui.Controls;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.NitroTester;
using DalveTra.MeteoStation.Mobile.Platform;
using ILauncher = DalveTra.MeteoStation.Mobile.Platform.ILauncher;

namespace DalveTra.MeteoStation.Nitro.Services.Nitro
{
	/// <summary>
	/// Reads the phone's position through the platform geolocation service (GPS only).
	/// </summary>
	public class PositionReader : IMeasurementReader<TimestampedItem<PositionRecord>>, IDisposable
	{
		private readonly IGeolocation geolocation;
		private readonly List<TimestampedItem<PositionRecord>> items = new List<TimestampedItem<PositionRecord>>();
		private bool? isPermissionGranted;

		public event EventHandler StateChanged;
		public event EventHandler LocationChanged;

		public PositionReader()
		{
			// Asks for a new instance rather than the shared one, so this reader owns it and may
			// dispose it.
			geolocation = DependencyService.Get<IGeolocation>(DependencyFetchTarget.NewInstance);
			geolocation.UseOnlyGps = true;
			geolocation.LocationChanged += Geolocation_LocationChanged;
			geolocation.PermissionGranted += Geolocation_PermissionGranted;
			geolocation.PermissionDenied += Geolocation_PermissionDenied;
		}

		public IReadOnlyList<TimestampedItem<PositionRecord>> Items => items;

		public bool? IsPermissionGranted => isPermissionGranted;

		public bool IsServiceEnabled => geolocation.IsEnabled;

		/// <summary>
		/// True once a fix is known; null while waiting for the first one with the service on.
		/// </summary>
		public bool? IsConnected => items.Count > 0 ? true : IsServiceEnabled ? (bool?)null : false;

		public bool IsReady => IsPermissionGranted == true && IsServiceEnabled && IsConnected == true;

		public async Task DoDefaultRefresh()
		{
			var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
			// Granted maps to true and Denied to false; any other status leaves the state unknown
			// (null).
			isPermissionGranted = status == PermissionStatus.Granted ? true : status == PermissionStatus.Denied ? false : (bool?)null;
			StateChanged?.Invoke(this, EventArgs.Empty);
		}

		public async Task DoDefaultAction()
		{
			if (IsPermissionGranted != true)
			{
				var status = await MainThread.InvokeOnMainThreadAsync(() => Permissions.RequestAsync<Permissions.LocationWhenInUse>());
				// Any answer other than Granted counts as denied here, unlike the three-way
				// mapping in DoDefaultRefresh.
				isPermissionGranted = status == PermissionStatus.Granted;
			}
			else if (!IsServiceEnabled)
			{
				await DependencyService.Get<ILauncher>().Launch(SystemUri.SettingsGPS);
			}

			// When permission and service are both in place, nothing is done beyond raising
			// StateChanged.
			StateChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// The last known fix, or null when there is none yet.
		/// </summary>
		public Task<TimestampedItem<PositionRecord>> ReadAsync()
		{
			var last = geolocation.GetLastKnownLocation();
			if (last?.Data == null)
			{
				return Task.FromResult<TimestampedItem<PositionRecord>>(null);
			}

			var record = new TimestampedItem<PositionRecord>
			{
				TimeStamp = last.TimeStamp,
				Data = new PositionRecord
				{
					Timestamp = last.TimeStamp,
					Latitude = last.Data.Latitude,
					Longitude = last.Data.Longitude
				}
			};
			// Every successful read is kept, so Items grows with each fix, and the first fix makes
			// IsConnected true.
			items.Add(record);
			return Task.FromResult(record);
		}

		/// <summary>
		/// Runs as async void from the event. ReadAsync completes synchronously, so both events
		/// follow within this call.
		/// </summary>
		private async void Geolocation_LocationChanged(object sender, EventArgs e)
		{
			// The state is captured before the read so that StateChanged is raised only while no
			// fix was known, which means on the first one. Later changes raise only
			// LocationChanged.
			var wasConnected = IsConnected == true;
			await ReadAsync();
			LocationChanged?.Invoke(this, EventArgs.Empty);
			if (!wasConnected)
			{
				StateChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		private void Geolocation_PermissionGranted(object sender, EventArgs e)
		{
			isPermissionGranted = true;
			StateChanged?.Invoke(this, EventArgs.Empty);
		}

		private void Geolocation_PermissionDenied(object sender, EventArgs e)
		{
			isPermissionGranted = false;
			StateChanged?.Invoke(this, EventArgs.Empty);
		}

		public void Dispose()
		{
			geolocation.LocationChanged -= Geolocation_LocationChanged;
			geolocation.PermissionGranted -= Geolocation_PermissionGranted;
			geolocation.PermissionDenied -= Geolocation_PermissionDenied;
			geolocation.Dispose();
		}
	}
}
