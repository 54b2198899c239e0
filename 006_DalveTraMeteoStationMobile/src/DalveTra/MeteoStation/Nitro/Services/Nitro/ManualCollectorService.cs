using System;
using System.Collections.Generic;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Nitro.Services.Nitro
{
	/// <summary>
	/// Collector for a chlorophyll meter that is read by hand (e.g. Dualex): there is no tester to
	/// connect, so the only reader is GPS and the readings are typed in.
	/// </summary>
	public class ManualCollectorService : ICollectorService
	{
		private readonly PositionReader positionReader = new PositionReader();

		public event EventHandler Restarted;

		public ManualCollectorService(ChlorophyllDeviceManufacturer manufacturer)
		{
			DeviceManufacturer = manufacturer;
		}

		public IEnumerable<IMeasurementReader> Readers => new IMeasurementReader[] { positionReader };

		public PositionReader PositionReader => positionReader;

		public string DeviceName => DeviceManufacturer.ToString();

		public ChlorophyllDeviceManufacturer DeviceManufacturer { get; }

		public bool IsDemo => false;

		public void Start()
		{
		}

		public void Stop()
		{
		}

		public void Restart() => Restarted?.Invoke(this, EventArgs.Empty);

		public void RestartQuick() => Restart();

		public void Filter(string name = null)
		{
		}

		public void Dispose() => positionReader.Dispose();
	}
}
