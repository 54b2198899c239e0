/*
 * Builds CropVarietyDefinition records for CropVariety enum values, taking names and manufacturer
 * names from resources in both the current and the invariant culture. Parse turns a stored name
 * into a calibrated known variety, or into an uncalibrated custom entry. GetDefaultVarieties lists
 * every enum value not marked obsolete as a grapevine variety and flags DefaultVariety with IsNew.
 * Merge orders defaults and custom entries for display using InvariantAfterNativeComparer.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using DalveTra.MeteoStation.Common;
using DalveTra.MeteoStation.Localization.Text;

namespace DalveTra.MeteoStation.Web.Models
{
	public class CropVarietyUtility
	{
		/// <summary>
		/// Empty, so GetDefaultVarieties excludes nothing.
		/// </summary>
		static readonly ReadOnlyCollection<Enum.CropVariety> ObsoleteVarieties = new ReadOnlyCollection<Enum.CropVariety>(new Enum.CropVariety[] {});

		static CropVarietyDefinition GetDefinition(Enum.CropType type, Enum.CropVariety variety, bool isCalibrated)
		{
			return new CropVarietyDefinition
			{
				LocalizedName = GetLocalizedName(variety),
				InternationalName = GetLocalizedName(variety, CultureInfo.InvariantCulture),
				ManufacturerLocalizedName = GetManufacturerName(variety),
				ManufacturerInternationalName = GetManufacturerName(variety, CultureInfo.InvariantCulture),
				Type = type,
				Variety = variety,
				IsCalibrated = isCalibrated
			};
		}

		public static CropVarietyDefinition Parse(Enum.CropType type, string varietyName)
		{
			// Enum.TryParse is case-sensitive, and numeric text also parses.
			if (System.Enum.TryParse(varietyName, out Enum.CropVariety variety))
			{
				return GetDefinition(type, variety, true);
			}
			else
			{
				// Unknown names become an uncalibrated DefaultVariety entry whose text serves as
				// both names; the manufacturer names stay unset.
				return new CropVarietyDefinition
				{
					LocalizedName = varietyName,
					InternationalName = varietyName,
					Type = type,
					Variety = Enum.CropVariety.DefaultVariety,
					IsCalibrated = false
				};
			}
		}

		static string GetLocalizedName(Enum.CropVariety variety, CultureInfo culture = null)
		{
			// A null culture makes ResourceManager use the current UI culture; a missing key
			// yields null.
			return CropVariety.ResourceManager.GetString(variety.ToString(), culture);
		}

		static string GetManufacturerName(Enum.CropVariety variety, CultureInfo culture = null)
		{
			return CropVarietyManufacturer.ResourceManager.GetString(variety.ToString(), culture);
		}

		public static IEnumerable<CropVarietyDefinition> GetDefaultVarieties(IEnumerable<string> calibratedVarieties = null)
		{
			var items = System.Enum.GetValues(typeof(Enum.CropVariety)).Cast<Enum.CropVariety>().Where(x => !ObsoleteVarieties.Contains(x)).Select(x =>
			{
				return GetDefinition(Enum.CropType.Grapevine, x, IsCalibrated(x, calibratedVarieties));
			}).ToArray();
			// Designate DefaultVariety
			items.Single(x => x.Variety == Enum.CropVariety.DefaultVariety).IsNew = true;
			return items;
		}

		/// <summary>
		/// With a list, the check is an exact, case-sensitive match on the enum name; without one,
		/// every variety except DefaultVariety counts as calibrated.
		/// </summary>
		static bool IsCalibrated(Enum.CropVariety variety, IEnumerable<string> calibratedVarieties = null)
		{
			if (calibratedVarieties != null)
			{
				return calibratedVarieties.Contains(variety.ToString());
			}
			return variety != Enum.CropVariety.DefaultVariety;
		}

		/// <summary>
		/// The first default keeps the top spot, custom items follow in sorted order, then the
		/// remaining defaults sorted. Defaults [A, C, B] and custom [Y, X] give A, X, Y, B, C. In a
		/// non-Latin culture, Latin names sort after native ones.
		/// </summary>
		public static IEnumerable<CropVarietyDefinition> Merge(IEnumerable<CropVarietyDefinition> defaultItems, IEnumerable<CropVarietyDefinition> customItems, CultureInfo culture)
		{
			var comparer = new InvariantAfterNativeComparer(culture);
			var items = defaultItems.Take(1)
					.Concat(customItems.OrderBy(x => x.LocalizedName, comparer))
					.Concat(defaultItems.Skip(1).OrderBy(x => x.LocalizedName, comparer)).ToArray();
			return items;
		}
	}
}
