using DalveTra.MeteoStation.Web.Models.Enum;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace DalveTra.MeteoStation.Web.Models.Settings
{
    /// <summary>
    /// Growing Degree Day, sumator of average day temperature over temperature brought by a plant, seasonal feature.
    /// </summary>
    public class GrowingDegreeDay
    {
        /// <summary>
        /// Upper bound a threshold may take, in the unit given by Unit; the default range 5 to 35
        /// sits inside 0 to 50.
        /// </summary>
        public const decimal AbsoluteMaximum = 50m;

        public const decimal AbsoluteMinimum = 0m;

        /// <summary>
        /// Default range used for CropType.None, and the lower bound reused by several crop
        /// presets.
        /// </summary>
        public const decimal DefaultMaximum = 35m;

        public const decimal DefaultMinimum = 5m;

        /// <summary>
        /// Static preset for common crops.
        /// </summary>
        public static readonly ReadOnlyDictionary<CropType, Range> Thresholds = new ReadOnlyDictionary<CropType, Range>(new Dictionary<CropType, Range>
        {
            [CropType.None] = new Range(DefaultMinimum, DefaultMaximum),
            [CropType.Wheat] = new Range(DefaultMinimum), // Z–41, Z-51, Z-58
            [CropType.Barley] = new Range(DefaultMinimum), // Z-39, Z–41, Z-51
            [CropType.Maize] = new Range(10m), // Z-49, Z-69
            [CropType.Sunflower] = new Range(7m), // Z-69
            [CropType.Rapeseed] = null,
            [CropType.Triticale] = null,
            [CropType.Sorgo] = null,
            [CropType.Rye] = new Range(DefaultMinimum), // Z-41, Z-57
            [CropType.Oats] = new Range(DefaultMinimum), // Z-65
            [CropType.Soya] = null,
            [CropType.Peas] = new Range(DefaultMinimum), // Z-41, Z-71
            [CropType.Beans] = null,
            [CropType.Chickpeas] = null,
            [CropType.Potatoes] = null,
            [CropType.Rice] = new Range(15m), // Z-45
            [CropType.Beet] = null,
            [CropType.Cotton] = new Range(15m), // “Vegetative Phase”
            [CropType.Tobacco] = null,
            [CropType.Vineyards] = null,
            [CropType.Apples] = null, // 6 C to 12 C
            [CropType.Pears] = null, // 6 C to 12 C
            [CropType.Plums] = null, // 9 C to 13 C
            [CropType.PeachesNectarines] = null, // 10 C
            [CropType.Apricots] = null, // 10 C to 15 C
            [CropType.Cherries] = null, // 10 C to 14 C
            [CropType.SourCherries] = null, // 10 C to 14 C
            [CropType.Walnuts] = null, // 10 C to 20 C
            [CropType.Almonds] = null, // 8–12 C
            [CropType.Hazelnuts] = null, // 13 C to 15 C
            [CropType.Strawberries] = null, // 5 C to 10 C
            [CropType.Raspberries] = null, // 5 C to 10 C
            [CropType.Blackberries] = null, // 5 C to 10 C
            [CropType.Citrus] = null // 9–13 C
        });

        /// <summary>
        /// Leaves Crops null, so Crop throws until Crops is assigned.
        /// </summary>
        public GrowingDegreeDay()
        {
        }

        /// <summary>
        /// Copies the entries into a new dictionary, so later changes to the argument do not reach
        /// this instance; a null argument throws.
        /// </summary>
        public GrowingDegreeDay(IDictionary<Int32, Range> dictionary)
        {
            this.Crops = new Dictionary<Int32, Range>(dictionary);
        }

        /// <summary>
        /// Unit used for thresholds.
        /// </summary>
        public TemperatureUnit? Unit { get; set; }

        /// <summary>
        /// Crop thresholds.
        /// </summary>
        public Dictionary<Int32, Range> Crops { get; set; }

        /// <summary>
        /// Threshold access by crop type.
        /// </summary>
        /// <param name="cropType">Crop type</param>
        /// <returns>Threshold range or <c>null</c> if not defined for the crop type or the provided type invalid</returns>
        public Range Crop(CropType cropType)
        {
            Range ret;
            // Keys are the integer values of CropType, so a crop stored under a number missing
            // from the enum can still be found this way. A missing key leaves ret null.
            Crops.TryGetValue(((Int32)cropType), out ret);
            return ret;
        }

        /// <summary>
        /// A null Min or Max means that side has no threshold; presets built with one argument set
        /// only Min.
        /// </summary>
        public class Range
        {
            /// <summary>
            /// Temperature threshold.
            /// </summary>
            public Decimal? Min { get; set; }

            /// <summary>
            /// Temperature threshold.
            /// </summary>
            public Decimal? Max { get; set; }

            public Range() { }

            /// <summary>
            /// Passing only min leaves Max null, for example new Range(10m) gives Min 10 and no
            /// Max.
            /// </summary>
            public Range(Decimal? min, Decimal? max = null)
            {
                this.Min = min;
                this.Max = max;
            }
        }
    }
}
