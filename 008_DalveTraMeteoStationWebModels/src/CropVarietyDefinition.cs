/*
 * Describes a crop variety with international and localized names, manufacturer names and
 * calibration and new flags, and maps each listed CropVariety to a CropType. GetCropType reads
 * that fixed shared map and falls back to CropType.None for any variety that is not listed. The
 * Type and Variety properties are set on their own and are not checked against the map here. The
 * two title properties add the manufacturer name in parentheses, and leave it out when it is
 * blank.
 */
using System;
using System.Collections.Generic;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models
{
    public class CropVarietyDefinition
    {
        /// <summary>
        /// Most entries map to Wheat, and Filante and Funky map to Barley. Because the map is
        /// exposed as IReadOnlyDictionary, callers cannot add entries through this property.
        /// </summary>
        public static readonly IReadOnlyDictionary<CropVariety, CropType> TypeMap = new Dictionary<CropVariety, CropType>
        {
            [CropVariety.Avenue] = CropType.Wheat,
            [CropVariety.Alcantara] = CropType.Wheat,
            [CropVariety.Alhambra] = CropType.Wheat,
            [CropVariety.Anapurna] = CropType.Wheat,
            [CropVariety.Apilco] = CropType.Wheat,
            [CropVariety.Basmati] = CropType.Wheat,
            [CropVariety.Enola] = CropType.Wheat,
            [CropVariety.Airbus] = CropType.Wheat,
            [CropVariety.Lazuli] = CropType.Wheat,
            [CropVariety.Modern] = CropType.Wheat,
            [CropVariety.Moisson] = CropType.Wheat,
            [CropVariety.Silverio] = CropType.Wheat,
            [CropVariety.Solehio] = CropType.Wheat,
            [CropVariety.Sorrial] = CropType.Wheat,
            [CropVariety.Sofru] = CropType.Wheat,
            [CropVariety.Stromboli] = CropType.Wheat,
            [CropVariety.Falado] = CropType.Wheat,
            [CropVariety.Forcali] = CropType.Wheat,
            [CropVariety.Apolon] = CropType.Wheat,
            [CropVariety.Gabrio] = CropType.Wheat,
            [CropVariety.Extreme] = CropType.Wheat,
            [CropVariety.Eternel] = CropType.Wheat,
            [CropVariety.Zebrets] = CropType.Wheat,
            [CropVariety.Zemela] = CropType.Wheat,
            [CropVariety.Ingenio] = CropType.Wheat,
            [CropVariety.Lazur] = CropType.Wheat,
            [CropVariety.Passion] = CropType.Wheat,
            [CropVariety.Pibrac] = CropType.Wheat,
            [CropVariety.Porticcio] = CropType.Wheat,
            [CropVariety.Starlord] = CropType.Wheat,
            [CropVariety.Teres] = CropType.Wheat,
            [CropVariety.Thracian] = CropType.Wheat,
            [CropVariety.Ultim] = CropType.Wheat,
            [CropVariety.Exaltation] = CropType.Wheat,
            [CropVariety.Filante] = CropType.Barley,
            [CropVariety.Flavor] = CropType.Wheat,
            [CropVariety.Funky] = CropType.Barley,
            [CropVariety.KR395] = CropType.Wheat,
            [CropVariety.Rocinante] = CropType.Wheat,
            [CropVariety.Sobbel] = CropType.Wheat,
            [CropVariety.Sosthene] = CropType.Wheat,
        };

        public CropType Type { get; set; }

        public CropVariety Variety { get; set; }

        public string ID { get; set; }
        public string InternationalName { get; set; }
        public string LocalizedName { get; set; }
        public string ManufacturerInternationalName { get; set; }
        public string ManufacturerLocalizedName { get; set; }
        /// <summary>
        /// With LocalizedName "A" and ManufacturerLocalizedName "B" the title is "A (B)". With a
        /// null, empty or whitespace manufacturer it is just "A". InternationalTitle below follows
        /// the same rule.
        /// </summary>
        public string LocalizedTitle => string.IsNullOrWhiteSpace(this.ManufacturerLocalizedName) ? this.LocalizedName : this.LocalizedName + " (" + this.ManufacturerLocalizedName + ")";
        public string InternationalTitle => string.IsNullOrWhiteSpace(this.ManufacturerInternationalName) ? this.InternationalName : this.InternationalName + " (" + this.ManufacturerInternationalName + ")";
        public bool IsCalibrated { get; set; }
        public bool IsNew { get; set; }

        public CropVarietyDefinition()
        {
        }

        /// <summary>
        /// Copies all nine stored properties, and the two computed titles follow from them. item
        /// must not be null.
        /// </summary>
        public CropVarietyDefinition(CropVarietyDefinition item)
        {
            this.Type = item.Type;
            this.Variety = item.Variety;
            this.ID = item.ID;
            this.InternationalName = item.InternationalName;
            this.LocalizedName = item.LocalizedName;
            this.ManufacturerInternationalName = item.ManufacturerInternationalName;
            this.ManufacturerLocalizedName = item.ManufacturerLocalizedName;
            this.IsCalibrated = item.IsCalibrated;
            this.IsNew = item.IsNew;
        }
        
        /// <summary>
        /// A variety with no entry in TypeMap returns CropType.None instead of throwing as the bare
        /// indexer would.
        /// </summary>
        public static CropType GetCropType(CropVariety variety)
        {
            if (TypeMap.ContainsKey(variety))
            {
                return TypeMap[variety];
            }
            return CropType.None;
        }
    }
}
