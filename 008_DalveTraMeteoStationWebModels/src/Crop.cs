/*
 * Models a crop with a type, variety text and optional start and end dates, and keeps a shared
 * table of seasonal windows per crop type. EstimateEndDate moves an end that falls before the
 * start forward by whole years, and EndDateEstimate recomputes it on every read. CropPeriod stores
 * each window as a day and month in year 1, so comparing Start with End shows whether the window
 * stays inside one calendar year.
 */
using System;
using System.Collections.Generic;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models
{
    public class Crop
    {
        public Crop()
        {
        }

        /// <summary>
        /// Copies the four properties from crop, which must not be null.
        /// </summary>
        public Crop(Crop crop)
        {
            this.ID = crop.ID;
            this.Variety = crop.Variety;
            this.StartDate = crop.StartDate;
            this.EndDate = crop.EndDate;
        }

        public CropType ID { get; set; }
        public string Variety { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// An end earlier than start is moved to the year after start's year: start 2023-10-01 and
        /// end 2023-07-15 add 1 + 2023 - 2023 = 1 year, giving 2024-07-15. With end set but start
        /// null, the lifted comparison is false, so end comes back unchanged. With end null, start
        /// is returned, which may itself be null.
        /// </summary>
        public static DateTime? EstimateEndDate(DateTime? start, DateTime? end)
        {
            if (end.HasValue)
            {
                if (end < start)
                {
                    return end.Value.AddYears(1 + start.Value.Year - end.Value.Year);
                }
                return end.Value;
            }
            return start;
        }

        public DateTime? EndDateEstimate => EstimateEndDate(this.StartDate, this.EndDate);
    }

    public class CropPeriod
    {
        /// <summary>
        /// Each value is built as (startDay, startMonth, endDay, endMonth), so Wheat runs from 1
        /// October to 15 July. The dictionary and its CropPeriod objects are shared by every
        /// caller, so changing one entry changes it for all.
        /// </summary>
        public static readonly Dictionary<CropType, CropPeriod> All = new Dictionary<CropType, CropPeriod>()
        {
            [CropType.None] = new CropPeriod(1, 10, 30, 9),
            [CropType.Wheat] = new CropPeriod(1, 10, 15, 7),
            [CropType.Barley] = new CropPeriod(15, 9, 20, 6),
            [CropType.Maize] = new CropPeriod(15, 4, 15, 10),
            [CropType.Sunflower] = new CropPeriod(1, 4, 1, 9),
            [CropType.Rapeseed] = new CropPeriod(1, 9, 20, 6),
            [CropType.Triticale] = new CropPeriod(1, 10, 15, 7),
            [CropType.Sorgo] = new CropPeriod(1, 5, 15, 10),
            [CropType.Rye] = new CropPeriod(1, 10, 20, 6),
            [CropType.Oats] = new CropPeriod(1, 3, 15, 7),
            [CropType.Soya] = new CropPeriod(15, 4, 15, 9),
            [CropType.Peas] = new CropPeriod(1, 3, 15, 9),
            [CropType.Beans] = new CropPeriod(15, 4, 15, 9),
            [CropType.Chickpeas] = new CropPeriod(1, 3, 15, 9),
            [CropType.Potatoes] = new CropPeriod(1, 4, 15, 9),
            [CropType.Rice] = new CropPeriod(1, 5, 15, 9),
            [CropType.Beet] = new CropPeriod(15, 5, 15, 9),
            [CropType.Cotton] = new CropPeriod(20, 4, 15, 9),
            [CropType.Tobacco] = new CropPeriod(15, 3, 15, 9),
            [CropType.Vineyards] = new CropPeriod(1, 2, 1, 11),
            [CropType.Apples] = new CropPeriod(1, 2, 1, 11),
            [CropType.Pears] = new CropPeriod(1, 2, 1, 11),
            [CropType.Plums] = new CropPeriod(1, 2, 1, 11),
            [CropType.PeachesNectarines] = new CropPeriod(1, 2, 1, 11),
            [CropType.Apricots] = new CropPeriod(1, 2, 1, 11),
            [CropType.Cherries] = new CropPeriod(1, 2, 1, 11),
            [CropType.SourCherries] = new CropPeriod(1, 2, 1, 11),
            [CropType.Walnuts] = new CropPeriod(1, 2, 1, 11),
            [CropType.Almonds] = new CropPeriod(1, 2, 1, 11),
            [CropType.Hazelnuts] = new CropPeriod(1, 2, 1, 11),
            [CropType.Strawberries] = new CropPeriod(1, 2, 1, 11),
            [CropType.Raspberries] = new CropPeriod(1, 2, 1, 11),
            [CropType.Blackberries] = new CropPeriod(1, 2, 1, 11),
            [CropType.Citrus] = new CropPeriod(1, 2, 1, 11),
        };

        public CropPeriod(DateTime start, DateTime end)
        {
            this.Start = start;
            this.End = end;
        }

        /// <summary>
        /// Both dates are placed in year 1 so that only the day and month count when they are
        /// compared. A day that does not exist in its month makes the DateTime constructor throw.
        /// </summary>
        public CropPeriod(int startDay, int startMonth, int endDay, int endMonth)
        {
            this.Start = new DateTime(1, startMonth, startDay);
            this.End = new DateTime(1, endMonth, endDay);
        }

        /// <summary>
        /// Maize's 15 April to 15 October gives true, while Wheat's 1 October to 15 July gives
        /// false. A type with no entry in All also gives false.
        /// </summary>
        public static bool IsSeedingFollowingYear(CropType type)
        {
            return All.TryGetValue(type, out CropPeriod period) && period.Start < period.End;
        }

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
    }
}
