/*
 * Bundles a requireAll flag with five optional access flags, all fixed at construction because the
 * properties have no setters. Three shared presets are kept: Accessible and Widget hold the same
 * values, while OwnOrShared sets supervised and open to false. All three presets leave grant null.
 */
namespace DalveTra.MeteoStation.Web.Models
{
    public class DeviceAccessFilter
    {
        public bool All { get; }
        public bool? Supervised { get; }
        public bool? Own { get; }
        public bool? Grant { get; }
        public bool? Shared { get; }
        public bool? Open { get; }

        /// <summary>
        /// Any flag that is not passed stays null, which is different from an explicit false.
        /// </summary>
        public DeviceAccessFilter(bool requireAll = false, bool? supervised = null, bool? own = null, bool? grant = null, bool? shared = null, bool? open = null)
        {
            this.All = requireAll;
            this.Supervised = supervised;
            this.Own = own;
            this.Grant = grant;
            this.Shared = shared;
            this.Open = open;
        }

        public static readonly DeviceAccessFilter Accessible = new DeviceAccessFilter(supervised: true, own: true, grant: null, shared: true, open: true);
        public static readonly DeviceAccessFilter Widget = new DeviceAccessFilter(supervised: true, own: true, grant: null, shared: true, open: true);
        public static readonly DeviceAccessFilter OwnOrShared = new DeviceAccessFilter(supervised: false, own: true, grant: null, shared: true, open: false);
    }
}
