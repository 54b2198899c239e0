/*
 * Describes a fertilizer by type, nitrogen percentage, liquid flag and optional density, and keeps
 * ready-made instances in Definitions. The key/value conversion carries only type and nitrogen
 * percentage, so a round trip through ToKeyValuePair and FromKeyValuePair drops IsLiquid and
 * Density.
 */
namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    using DalveTra.MeteoStation.Web.Models.Enum;

    public class FertilizerDefinition
    {
        /// <summary>
        /// These are shared static instances with public setters, so changing a property on one
        /// changes it for every user of that instance.
        /// </summary>
        public static readonly FertilizerDefinition Other = new FertilizerDefinition(FertilizerType.Other, 0);
        public static readonly FertilizerDefinition Nitrogen = new FertilizerDefinition(FertilizerType.Nitrogen, 100);
        public static readonly FertilizerDefinition AmmoniumNitrate = new FertilizerDefinition(FertilizerType.AmmoniumNitrate, 34);
        public static readonly FertilizerDefinition AmmoniumSulphate = new FertilizerDefinition(FertilizerType.AmmoniumSulphate, 21);
        public static readonly FertilizerDefinition Urea = new FertilizerDefinition(FertilizerType.Urea, 46);
        /// <summary>
        /// Only the two urea ammonium nitrate variants are marked liquid and given a density of
        /// 1.33; every other entry keeps density null.
        /// </summary>
        public static readonly FertilizerDefinition UreaAmmoniumNitrate = new FertilizerDefinition(FertilizerType.UreaAmmoniumNitrate, 32, true, 1.33);
        public static readonly FertilizerDefinition DiammoniumPhosphate = new FertilizerDefinition(FertilizerType.DiammoniumPhosphate, 18);
        public static readonly FertilizerDefinition NPK = new FertilizerDefinition(FertilizerType.NPK, 16);
        public static readonly FertilizerDefinition CalciumAmmoniumNitrate = new FertilizerDefinition(FertilizerType.CalciumAmmoniumNitrate, 27);
        public static readonly FertilizerDefinition UreaAmmoniumNitrateSulphur = new FertilizerDefinition(FertilizerType.UreaAmmoniumNitrateSulphur, 28, true, 1.33);
        /// <summary>
        /// Declared after the instances because static fields initialize in textual order; placed
        /// above them, the array would be filled with nulls. It holds the same references as the
        /// fields.
        /// </summary>
        public static readonly FertilizerDefinition[] Definitions =
        {
            Other,
            Nitrogen,
            AmmoniumNitrate,
            AmmoniumSulphate,
            Urea,
            UreaAmmoniumNitrate,
            DiammoniumPhosphate,
            NPK,
            CalciumAmmoniumNitrate,
            UreaAmmoniumNitrateSulphur
        };

        public virtual FertilizerType Type { get; set; }
        public virtual double NitrogenPercent { get; set; }
        public virtual bool IsLiquid { get; set; }
        public virtual double? Density { get; set; }
        
        /// <summary>
        /// Leaves Type at the enum's zero value, NitrogenPercent at 0, IsLiquid false and Density
        /// null.
        /// </summary>
        public FertilizerDefinition()
        {
        }

        public FertilizerDefinition(
            FertilizerType type,
            double nitrogenPercent,
            bool isLiquid = false,
            double? density = null)
        {
            this.Type = type;
            this.NitrogenPercent = nitrogenPercent;
            this.IsLiquid = isLiquid;
            this.Density = density;
        }

        public KeyValueModel<FertilizerType, double> ToKeyValuePair()
        {
            return new KeyValueModel<FertilizerType, double>(this.Type, this.NitrogenPercent);
        }

        /// <summary>
        /// Always builds a non-liquid definition with null density, whatever the matching
        /// ready-made entry says: a UreaAmmoniumNitrate pair with 32 comes back with IsLiquid false
        /// and no density.
        /// </summary>
        public static FertilizerDefinition FromKeyValuePair(KeyValueModel<FertilizerType, double> kvp)
        {
            return new FertilizerDefinition(kvp.Key, kvp.Value);
        }
    }
}
