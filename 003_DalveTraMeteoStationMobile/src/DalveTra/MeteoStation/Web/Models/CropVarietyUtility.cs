/*
 * Builds CropVarietyDefinition objects for enum varieties and free-text custom names. Localized
 * and invariant names come from resource managers, and manufacturer names are filled only for
 * calibrated varieties. GetDefinition, Parse and GetUniversal produce single definitions, and
 * IdentifyVariety re-resolves an existing one. GetDefaultVarieties lists all non-obsolete enum
 * values, and Merge orders those with custom items.
 */
using DalveTra.MeteoStation.Utility.Comparers;
using DalveTra.MeteoStation.Web.Models.Enum;
using System.Collections.ObjectModel;
using System.Globalization;

namespace DalveTra.MeteoStation.Web.Models
{
    public class CropVarietyUtility
    {
        /// <summary>
        /// Empty, so GetDefaultVarieties currently filters out no variety.
        /// </summary>
        private static readonly ReadOnlyCollection<CropVariety> ObsoleteVarieties = new ReadOnlyCollection<CropVariety>(new CropVariety[] { });

        public static CropVarietyDefinition GetDefinition(CropVariety variety)
        {
            // Takes the type from the variety and uses the default calibration rule, under which
            // every variety except Unspecified is calibrated.
            var cropType = CropVarietyDefinition.GetCropType(variety);
            var isCalibrated = IsCalibrated(variety);
            return new CropVarietyDefinition
            {
                LocalizedName = GetLocalizedName(variety),
                InternationalName = GetLocalizedName(variety, CultureInfo.InvariantCulture),
                ManufacturerLocalizedName = GetManufacturerName(variety, isCalibrated),
                ManufacturerInternationalName = GetManufacturerName(variety, isCalibrated, CultureInfo.InvariantCulture),
                Type = cropType,
                Variety = variety,
                IsCalibrated = isCalibrated,
            };
        }

        public static CropVarietyDefinition GetDefinition(CropType type, CropVariety variety, bool isCalibrated)
        {
            return new CropVarietyDefinition
            {
                LocalizedName = GetLocalizedName(variety),
                InternationalName = GetLocalizedName(variety, CultureInfo.InvariantCulture),
                ManufacturerLocalizedName = GetManufacturerName(variety, isCalibrated),
                ManufacturerInternationalName = GetManufacturerName(variety, isCalibrated, CultureInfo.InvariantCulture),
                Type = type,
                Variety = variety,
                IsCalibrated = isCalibrated,
            };
        }

        /// <summary>
        /// Quick definition by substituting CorpType by CropVariety and then getting other info
        /// </summary>
        public static CropVarietyDefinition IdentifyVariety(CropVarietyDefinition definition)
        {
            // Enum varieties are rebuilt from the enum value. A Custom definition is parsed from
            // its LocalizedName and keeps its type, so a name that matches an enum identifier
            // becomes that variety.
            if (definition.Variety != CropVariety.Custom)
            {
                return GetDefinition(definition.Variety);
            }

            return Parse(definition.Type, definition.LocalizedName);
        }

        /// <summary>
        /// Quick definition by substituting CorpType by CropVariety to get CorpVariety name
        /// </summary>
        public static string IdentifyVarietyName(CropVarietyDefinition definition)
        {
            definition = IdentifyVariety(definition);

            // For an uncalibrated variety this returns the localized name, which for a custom
            // entry is the user's text. For a calibrated variety it returns the enum identifier.
            if (!definition.IsCalibrated)
            {
                return definition.LocalizedName;
            }
            else
            {
                return definition.Variety.ToString();
            }
        }

        /// <summary>
        /// A Custom variety with type None, marked IsNew and uncalibrated, so it has no
        /// manufacturer names.
        /// </summary>
        public static CropVarietyDefinition GetUniversal()
        {
            var type = CropType.None;
            var variety = CropVariety.Custom;
            var isCalibrated = false;
            return new CropVarietyDefinition
            {
                LocalizedName = GetLocalizedName(variety),
                InternationalName = GetLocalizedName(variety, CultureInfo.InvariantCulture),
                ManufacturerLocalizedName = GetManufacturerName(variety, isCalibrated),
                ManufacturerInternationalName = GetManufacturerName(variety, isCalibrated, CultureInfo.InvariantCulture),
                Type = type,
                Variety = variety,
                IsCalibrated = isCalibrated,
                IsNew = true,
            };
        }

        public static CropVarietyDefinition Parse(string varietyName)
        {
            // Enum.TryParse is case-sensitive and also accepts numeric strings. Text that does not
            // parse becomes a Custom definition that has the text as both names, type None and no
            // manufacturer names.
            if (System.Enum.TryParse(varietyName, out CropVariety cropVariety))
            {
                return GetDefinition(CropVarietyDefinition.GetCropType(cropVariety), cropVariety, IsCalibrated(cropVariety));
            }
            else
            {
                return new CropVarietyDefinition
                {
                    LocalizedName = varietyName,
                    InternationalName = varietyName,
                    Type = CropType.None,
                    Variety = CropVariety.Custom,
                    IsCalibrated = false,
                };
            }
        }

        /// <summary>
        /// Same as the overload above, but keeps the caller's crop type in both branches.
        /// </summary>
        public static CropVarietyDefinition Parse(CropType type, string varietyName)
        {
            if (System.Enum.TryParse(varietyName, out CropVariety cropVariety))
            {
                return GetDefinition(type, cropVariety, IsCalibrated(cropVariety));
            }
            else
            {
                return new CropVarietyDefinition
                {
                    LocalizedName = varietyName,
                    InternationalName = varietyName,
                    Type = type,
                    Variety = CropVariety.Custom,
                    IsCalibrated = false,
                };
            }
        }

        private static string? GetLocalizedName(CropVariety variety, CultureInfo? culture = null)
        {
            // Looks up the resource by enum name. A null culture means the current UI culture, and
            // a missing entry returns null.
            return DalveTra.MeteoStation.Localization.Text.CropVariety.ResourceManager.GetString(variety.ToString(), culture);
        }

        private static string? GetManufacturerName(CropVariety variety, bool isCalibrated, CultureInfo? culture = null)
        {
            if (isCalibrated)
            {
                // A calibrated variety without its own manufacturer entry falls back to the
                // Unspecified text.
                return DalveTra.MeteoStation.Localization.Text.CropVarietyManufacturer.ResourceManager.GetString(variety.ToString(), culture) ?? DalveTra.MeteoStation.Localization.Text.CropVarietyManufacturer.Unspecified;
            }

            return null;
        }

        public static IEnumerable<CropVarietyDefinition> GetDefaultVarieties(IEnumerable<string>? calibratedVarieties = null)
        {
            var definitions = System.Enum.GetValues(typeof(CropVariety))
                                .Cast<CropVariety>()
                                .Where(x => !ObsoleteVarieties.Contains(x))
                                .Select(x => GetDefinition(CropVarietyDefinition.GetCropType(x), x, IsCalibrated(x, calibratedVarieties)))
                                .ToArray();

            // ToArray is needed so this IsNew change stays on the returned objects. Single throws
            // unless exactly one Custom entry remains after filtering.
            definitions.Single(x => x.Variety == CropVariety.Custom).IsNew = true;

            return definitions;
        }

        private static bool IsCalibrated(CropVariety variety, IEnumerable<string>? calibratedVarieties = null)
        {
            if (calibratedVarieties != null)
            {
                // When a list is given, it decides calibration alone by exact match against enum
                // names, so Unspecified can also count as calibrated.
                return calibratedVarieties.Contains(variety.ToString());
            }

            return variety != CropVariety.Unspecified;
        }

        public static IEnumerable<CropVarietyDefinition> Merge(IEnumerable<CropVarietyDefinition> defaultItems, IEnumerable<CropVarietyDefinition> customItems, CultureInfo culture)
        {
            var comparer = new InvariantAfterNativeComparer(culture);
            // The first default item stays first. The custom items come next, then the remaining
            // defaults, each group sorted by LocalizedName with the comparer.
            return defaultItems.Take(1)
                .Concat(customItems.OrderBy(x => x.LocalizedName, comparer))
                .Concat(defaultItems.Skip(1).OrderBy(x => x.LocalizedName, comparer))
                .ToArray();
        }
    }
}
