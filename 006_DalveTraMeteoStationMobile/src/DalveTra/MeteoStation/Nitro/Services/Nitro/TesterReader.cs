/*
 * Turns the chlorophyll tester's Bluetooth LE advertisements into timestamped records for the
 * connection page. The default action steps through permission, then the adapter, then scanning.
 * Scan results from BLEService are parsed into Items, and each record is raised through
 * ItemReceived. Connection state is kept in a field: false at start, null while scanning, true
 * once a record is heard, and false again when the adapter leaves the powered-on state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Permissions = Microsoft.Maui.ApplicationModel.Permissions;
using Microsoft.Maui.Controls;
using Plugin.BluetoothLE;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.NitroTester;
using DalveTra.MeteoStation.Mobile.Platform;
using ILauncher = DalveTra.MeteoStation.Mobile.Platform.ILauncher;
using DalveTra.MeteoStation.Nitro.Services.Wireless;

namespace DalveTra.MeteoStation.Nitro.Services.Nitro
{
	/// <summary>
	/// Reads the chlorophyll tester: it advertises each measurement as Bluetooth LE service data,
	/// which TesterRecord parses. The tester counts as connected once one of its advertisements
	/// has been received.
	/// </summary>
	public class TesterReader : IMeasurementReader<TimestampedItem<TesterRecord>>, IDisposable
	{
		private readonly BLEService bleService = new BLEService();
		private readonly List<TimestampedItem<TesterRecord>> items = new List<TimestampedItem<TesterRecord>>();
		private bool? isPermissionGranted;
		/// <summary>
		/// Starts as false rather than null, so the page shows not connected until the default
		/// action starts a scan.
		/// </summary>
		private bool? isConnected = false;

		public event EventHandler StateChanged;

		/// <summary>
		/// Raised for each record parsed from the tester's advertisements.
		/// </summary>
		public event EventHandler<TimestampedItem<TesterRecord>> ItemReceived;

		public TesterReader()
		{
			bleService.DeviceFound += BleService_DeviceFound;
			bleService.AdapterStatusChanged += BleService_AdapterStatusChanged;
		}

		public IReadOnlyList<TimestampedItem<TesterRecord>> Items => items;

		/// <summary>
		/// The advertised name of the tester last heard from.
		/// </summary>
		public string DeviceName { get; private set; }

		public bool? IsPermissionGranted => isPermissionGranted;

		public bool IsServiceEnabled => bleService.IsEnabled;

		public bool? IsConnected => isConnected;

		public bool IsReady => IsPermissionGranted == true && IsServiceEnabled && IsConnected == true;

		public async Task DoDefaultRefresh()
		{
			var status = await Permissions.CheckStatusAsync<Permissions.Bluetooth>();
			// Uses the same three-way mapping as location: Granted is true, Denied is false, and
			// anything else is unknown.
			isPermissionGranted = status == PermissionStatus.Granted ? true : status == PermissionStatus.Denied ? false : (bool?)null;
			StateChanged?.Invoke(this, EventArgs.Empty);
		}

		public async Task DoDefaultAction()
		{
			if (IsPermissionGranted != true)
			{
				var status = await MainThread.InvokeOnMainThreadAsync(() => Permissions.RequestAsync<Permissions.Bluetooth>());
				isPermissionGranted = status == PermissionStatus.Granted;
			}
			else if (!IsServiceEnabled)
			{
				await DependencyService.Get<ILauncher>().Launch(SystemUri.SettingsBluetooth);
			}
			else
			{
				// Scanning until the tester is heard; the connection state shows "connecting" meanwhile.
				isConnected = null;
				bleService.StartScan();
			}

			StateChanged?.Invoke(this, EventArgs.Empty);
		}

		private void BleService_DeviceFound(object sender, IScanResult e)
		{
			var received = false;
			foreach (var data in e.AdvertisementData.ServiceData)
			{
				foreach (var record in TesterRecord.ParseAll(data))
				{
					// Each record gets the phone's local time of receipt and the advertised local
					// name, and is raised as soon as it is added.
					record.Timestamp = DateTime.Now;
					record.Device = e.AdvertisementData.LocalName;
					var item = new TimestampedItem<TesterRecord> { TimeStamp = DateTimeOffset.Now, Data = record };
					items.Add(item);
					received = true;
					ItemReceived?.Invoke(this, item);
				}
			}

			// Only an advertisement that yielded at least one record connects the reader. Other
			// advertisements, and later records once connected, leave the state and DeviceName
			// unchanged.
			if (received && isConnected != true)
			{
				DeviceName = e.AdvertisementData.LocalName;
				isConnected = true;
				StateChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		private void BleService_AdapterStatusChanged(object sender, AdapterStatus e)
		{
			if (e != AdapterStatus.PoweredOn)
			{
				// Powering back on leaves the state false until a scan hears the tester again.
				isConnected = false;
			}

			StateChanged?.Invoke(this, EventArgs.Empty);
		}

		public void Dispose()
		{
			bleService.DeviceFound -= BleService_DeviceFound;
			bleService.AdapterStatusChanged -= BleService_AdapterStatusChanged;
			// Handlers are removed first, so no scan result reaches this reader while the scan
			// stops.
			bleService.StopScan();
			bleService.Dispose();
		}
	}
}
