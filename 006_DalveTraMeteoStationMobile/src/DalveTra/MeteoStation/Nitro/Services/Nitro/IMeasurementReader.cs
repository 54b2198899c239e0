using System;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Nitro.Services.Nitro
{
	/// <summary>
	/// One source of readings for a probe collection (GPS or the tester). The connection page
	/// shows its state and runs its default action when tapped.
	/// </summary>
	public interface IMeasurementReader
	{
		/// <summary>
		/// Raised whenever permission, service or connection state changes.
		/// </summary>
		event EventHandler StateChanged;

		/// <summary>
		/// Null while the permission has not been checked yet.
		/// </summary>
		bool? IsPermissionGranted { get; }

		bool IsServiceEnabled { get; }

		/// <summary>
		/// Null while connecting.
		/// </summary>
		bool? IsConnected { get; }

		bool IsReady { get; }

		/// <summary>
		/// Reads the current permission and service state again.
		/// </summary>
		Task DoDefaultRefresh();

		/// <summary>
		/// Does what the reader needs next: asks for the permission, opens the settings of a
		/// disabled service, or connects.
		/// </summary>
		Task DoDefaultAction();
	}
}
