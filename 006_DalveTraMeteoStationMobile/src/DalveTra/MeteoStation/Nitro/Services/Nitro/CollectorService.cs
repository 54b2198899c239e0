using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using Splat;
using Plugin.BluetoothLE;
using DalveTra.MeteoStation.Localization;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Models.NitroTester;
using Microsoft.Maui.Controls;

namespace DalveTra.MeteoStation.Nitro.Services.Nitro
{
	public enum ConnectionState
	{
		/// <summary>
		/// Unknown is 0, the default value of an unset ConnectionState field.
		/// </summary>
		Unknown,
		Connected,
		NotConnected
	}

	public interface ICollectorService : IDisposable
	{
		event EventHandler Restarted;
		void Restart();
        void RestartQuick();
        void Start();
		void Stop();
		/// <summary>
		/// The name parameter defaults to null, so callers may call Filter() with no argument.
		/// </summary>
		void Filter(string name = null);
		IEnumerable<IMeasurementReader> Readers { get; }
		PositionReader PositionReader { get; }
		string DeviceName { get; }
        ChlorophyllDeviceManufacturer DeviceManufacturer { get; }
		bool IsDemo { get; }
	}

    /// <summary>
    /// Adds a typed, read-only Items list on top of the non-generic reader that Readers exposes.
    /// </summary>
    public interface IMeasurementReader<T> : IMeasurementReader
    {
        IReadOnlyList<T> Items { get; }
    }

	/// <summary>
	/// Collects leaf readings from the Bluetooth tester, each paired with the phone's position.
	/// Readers lists GPS first, then the tester, as the connection page shows them. A record is
	/// passed on through RecordReceived only while the service is started.
	/// </summary>
	public class CollectorService : ICollectorService
	{
		/// <summary>
		/// The number of leaves one collection takes.
		/// </summary>
		public const int MaxMeasurementCount = 30;

		private readonly PositionReader positionReader = new PositionReader();
		private readonly TesterReader testerReader = new TesterReader();
		private string deviceFilter;
		private bool isStarted;

		public event EventHandler Restarted;
		public event EventHandler DemoRequested;
		public event EventHandler<TimestampedItem<TesterRecord>> RecordReceived;

		public CollectorService()
		{
			testerReader.ItemReceived += TesterReader_ItemReceived;

			// Skipping the connection step runs the collection as a demo.
			DemoCommand = new Command(() =>
			{
				IsDemo = true;
				DemoRequested?.Invoke(this, EventArgs.Empty);
			});
		}

		public Command DemoCommand { get; }

		public IEnumerable<IMeasurementReader> Readers => new IMeasurementReader[] { positionReader, testerReader };

		public PositionReader PositionReader => positionReader;

		public TesterReader TesterReader => testerReader;

		public string DeviceName => testerReader.DeviceName;

		public ChlorophyllDeviceManufacturer DeviceManufacturer => ChlorophyllDeviceManufacturer.Meteobot;

		public bool IsDemo { get; private set; }

		public int CurrentMaxMeasurementCount => MaxMeasurementCount;

		public void Start() => isStarted = true;

		public void Stop() => isStarted = false;

		public void Restart()
		{
			Stop();
			Start();
			Restarted?.Invoke(this, EventArgs.Empty);
		}

		public void RestartQuick() => Restart();

		/// <summary>
		/// Only records of the tester with this name are passed on; null takes every tester.
		/// </summary>
		public void Filter(string name = null) => deviceFilter = name;

		private void TesterReader_ItemReceived(object sender, TimestampedItem<TesterRecord> e)
		{
			if (isStarted && (deviceFilter == null || deviceFilter == e.Data?.Device))
			{
				RecordReceived?.Invoke(this, e);
			}
		}

		public void Dispose()
		{
			isStarted = false;
			testerReader.ItemReceived -= TesterReader_ItemReceived;
			testerReader.Dispose();
			positionReader.Dispose();
		}
	}
}
