using System;
using System.Collections.Generic;
using System.Linq;

namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    public class FertilizedField
    {
        public Location[][] Contours { get; set; }
        public CropVarietyDefinition CropVariety { get; set; }
        public DateTime? AsOf { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? SeedingDate { get; set; }
        public string Name { get; set; }
        public double? Area { get; set; }
        public double? TargetYield { get; set; }
        public int? ID { get; set; }

        public FertilizedField()
        {
        }

        public FertilizedField(Field field)
        {
            Set(field);
        }

        /// <summary>
        /// A null argument clears every copied property; AsOf and TargetYield are never touched
        /// here.
        /// </summary>
        public void Set(FertilizedField field)
        {
            Contours = field?.Contours;
            CropVariety = field?.CropVariety;
            EndDate = field?.EndDate;
            SeedingDate = field?.SeedingDate;
            Name = field?.Name;
            Area = field?.Area;
            ID = field?.ID;
        }

        public void Set(Field field)
        {
            Contours = field?.Contours;

            // Without contours, a non-empty Bounds ring becomes the only contour.
            if ((Contours == null) && ((field?.Bounds != null) && (field.Bounds.Any())))
                Contours = new Location[][] { field.Bounds };

            // A new variety with no type or variety set is rebuilt from the crop, so its crop ID
            // becomes the type.
            if ((field?.Crop != null) && (field?.CropVariety?.IsNew == true) && (field != null) && (field.CropVariety?.Type == Models.Enum.CropType.None) && (field != null) && (field.CropVariety?.Variety == Models.Enum.CropVariety.Unspecified))
                CropVariety = new CropVarietyDefinition()
                {
                    InternationalName = field.Crop.Variety,
                    LocalizedName = field.Crop.Variety,
                    Type = field.Crop.ID
                };
            else
                CropVariety = field?.CropVariety;

            EndDate = field?.Crop?.EndDate;
            SeedingDate = field?.Crop?.StartDate;
            Name = field?.Name;
            Area = (double?)field?.Area;
            ID = field?.ID;
        }

        public Field ToField()
        {
            return CopyTo(new Field());
        }

        /// <summary>
        /// Crop is replaced only when CropVariety is set; otherwise the target keeps its existing
        /// Crop.
        /// </summary>
        public Field CopyTo(Field field)
        {
            // Bounds takes only the first contour ring.
            field.Bounds = Contours?.FirstOrDefault();
            field.Contours = Contours;
            field.CropVariety = CropVariety;

            if (CropVariety != null)
            {
                field.Crop = new Crop()
                {
                    ID = CropVariety.Type,
                    Variety = CropVariety.InternationalName,
                    StartDate = SeedingDate,
                    EndDate = EndDate
                };
            }

            field.Name = Name;
            field.Area = (decimal?)Area;
            // A new field without an ID keeps the target's ID (0 in a new Field, not stored yet).
            field.ID = ID ?? field.ID;

            return field;
        }

        /// <summary>
        /// Get the business year for one date.
        /// </summary>
        /// <param name="businessYears">The fertilized field dictionary for all business years mapped to its seeding date.</param>
        /// <param name="date">The date to get the business year for.</param>
        /// <returns>The specific business year at the timestamp - otherwise 'null'.</returns>
        public static FertilizedField GetBusinessYear(Dictionary<int, FertilizedField> businessYears, DateTime date)
        {
            // Null seeding dates fail the comparison and are dropped. The field with the latest
            // seeding date on or before the date wins, and null comes back when none qualify. The
            // dictionary keys are ignored.
            return businessYears.
                        OrderBy(x => x.Value.SeedingDate).
                        Where(x => (x.Value.SeedingDate <= date)).
                        Select(x => (x.Value)).LastOrDefault();
        }

        /// <summary>
        /// Get the business year for one seeding year.
        /// </summary>
        /// <param name="businessYears">The fertilized field dictionary for all business years mapped to its seeding date.</param>
        /// <param name="seedingYear">The seeding year to get the business year for.</param>
        /// <returns>The specific business year at the timestamp - otherwise 'null'.</returns>
        public static FertilizedField GetBusinessYear(Dictionary<int, FertilizedField> businessYears, int seedingYear)
        {
            // Only the seeding year is compared; for 2023, the latest field seeded in 2023 or
            // earlier is returned.
            return businessYears.
                        OrderBy(x => x.Value.SeedingDate).
                        Where(x => (x.Value.SeedingDate?.Year <= seedingYear)).
                        Select(x => (x.Value)).LastOrDefault();
        }
    }
}
