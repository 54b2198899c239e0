/*
 * Holds access criteria as an All switch and five optional flags, where null leaves a flag unset.
 * Also exposes two shared, preset DeviceAccessFilter instances.
 */
namespace DalveTra.MeteoStation.Web.Models
{
	public class ProbeAccessFilter
	{
		/// <summary>
		/// The two presets differ only in their second argument: true here, false in Default.
		/// </summary>
		public static readonly DeviceAccessFilter Supervisor = new DeviceAccessFilter(false, true, true, null, true, true);
		public static readonly DeviceAccessFilter Default = new DeviceAccessFilter(false, false, true, null, true, true);


		public bool All { get; set; } = false;

		public bool? Supervised { get; set; }
		public bool? Own { get; set; }
		public bool? Grant { get; set; }
		public bool? Shared { get; set; }
		public bool? Open { get; set; }


		public ProbeAccessFilter() { }

		/// <summary>
		/// Flags left out stay null, and All stays false unless requireAll is passed.
		/// </summary>
		public ProbeAccessFilter(bool requireAll = false, bool? supervised = null, bool? own = null, bool? grant = null, bool? shared = null, bool? open = null)
		{
			this.All = requireAll;

			this.Supervised = supervised;
			this.Own = own;
			this.Grant = grant;
			this.Shared = shared;
			this.Open = open;
		}
	}
}
