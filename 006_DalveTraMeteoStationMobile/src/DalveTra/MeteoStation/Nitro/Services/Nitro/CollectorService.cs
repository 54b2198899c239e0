using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.Enum;
using Splat;
using Plugin.BluetoothLE;
using DalveTra.MeteoStation.Localization;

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


}
