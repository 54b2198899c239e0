/*
 * Holds fixed chart settings per measure type and builds one series definition from them.
 * Dictionaries map a MeasureType, or a sensor trait string for particulates, to value regions,
 * axis ranges and colour lists. The second constructor reads all of these for one measure, lets
 * the alternative tables win when useAlternative is set, and copies the result into the public
 * properties. The first constructor takes a raw type key and chart type and fills only the naming,
 * aggregation and code fields. GetColor reads the same Colors table without building an instance,
 * and every instance shares the static arrays by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalveTra.MeteoStation.Web.Models.Enum;

namespace DalveTra.MeteoStation.Web.Models.Chart
{
    /// <summary>
    /// One chart series: the static tables supply defaults and the instance properties carry the
    /// resolved values for a single measure, sensor port and aggregation.
    /// </summary>
    public class C3DataPointDefinition
    {
        /// <summary>
        /// Base value regions, used when useAlternative is false or when the alternative table has
        /// no entry for the measure. Adjacent regions share their boundary value, so 70 is the
        /// MaxValue of the first EarthHumidity region and the MinValue of the second. Measures
        /// missing here give ValueRegions null.
        /// </summary>
        public static readonly Dictionary<MeasureType, RegionDefinition[]> ValueRegionDefinitions =
            new Dictionary<MeasureType, RegionDefinition[]>
            {
                {
                    MeasureType.EarthHumidity,
                    new[]
                    {
                        new RegionDefinition{MinValue = 0, MaxValue = 70, CssClass="red"},
                        new RegionDefinition{MinValue = 70, MaxValue = 90, CssClass="green"},
                        new RegionDefinition{MinValue = 90, MaxValue = 100, CssClass="blue"},
                    }
                },
                {
                    MeasureType.HeatIndex,
                    new[]
                    {
                        new RegionDefinition{MinValue = null, MaxValue = 26m, CssClass="good-fade"},
                        new RegionDefinition{MinValue = 26m, MaxValue = 28m, CssClass="good"},
                        new RegionDefinition{MinValue = 28, MaxValue = 30, CssClass="warning"},
                        new RegionDefinition{MinValue = 30, MaxValue = 32, CssClass="critical"},
                        new RegionDefinition{MinValue = 32, MaxValue = null, CssClass="critical-stripe"}
                    }
                },
            };

        /// <summary>
        /// Shared by both AirTemperature regions in the alternative table, so changing it changes
        /// both at once.
        /// </summary>
        internal const decimal opacityAirTemperature = 0.57M;

        /// <summary>
        /// Replaces a ValueRegionDefinitions entry when useAlternative is true and the measure has
        /// a key here. EarthHumidity maps to an empty array, so the alternative mode yields zero
        /// regions instead of the base three. AirTemperature and SoilWaterContent appear only here,
        /// so in base mode they get null.
        /// </summary>
        public static readonly Dictionary<MeasureType, RegionDefinition[]> ValueRegionDefinitions_Alternative =
            new Dictionary<MeasureType, RegionDefinition[]>
            {
                {
                    MeasureType.AirTemperature,
                    new[]
                    {
                        new RegionDefinition { MinValue = null, MaxValue = 0, CssClass="critical", Opacity = opacityAirTemperature },
                        new RegionDefinition { MinValue = 0, MaxValue = 5, CssClass="warning", Opacity = opacityAirTemperature }
                    }
                },
                {
                    MeasureType.HeatIndex,
                    new[]
                    {
                        new RegionDefinition { MinValue = null, MaxValue = 26m, Color="#00000000" },
                        new RegionDefinition { MinValue = 26m, MaxValue = 28m, Color="#45AC48" },
                        new RegionDefinition { MinValue = 28, MaxValue = 30, Color="#F1B81B" },
                        new RegionDefinition { MinValue = 30, MaxValue = 32, Color="#EE312F" },
                        new RegionDefinition { MinValue = 32, MaxValue = null, Color="#FF3333", CssClass="black" },
                    }
                },
                {MeasureType.EarthHumidity, new RegionDefinition[0]},
                {
                    MeasureType.SoilWaterContent,
                    new[]
                    {
                        new RegionDefinition{MinValue = 0, MaxValue = 55, CssClass="blue"},
                    }
                },
            };
        /// <summary>
        /// Keyed by the sensorTrait string rather than by MeasureType, and read only for
        /// ParticulateMatterConcentration in alternative mode. The indexer is used, not
        /// TryGetValue, so sensorTrait must be exactly "1", "2.5", "4" or "10". A null key throws
        /// ArgumentNullException and any other string throws KeyNotFoundException. Entries "1" and
        /// "4" hold a single region with both bounds null and no colour or class.
        /// </summary>
        public static readonly Dictionary<string, RegionDefinition[]> ValueRegionDefinitions_Particulates_EAQI =
            new Dictionary<string, RegionDefinition[]>
            {
                {
                    "1",
                    new[]
                    {
                        new RegionDefinition { MinValue = null, MaxValue = null, },
                    }
                },
                {
                    "2.5",
                    new[]
                    {
                        new RegionDefinition { MinValue = null, MaxValue = 5m, Color="#50f0e6", CssClass="pmGood" },
                        new RegionDefinition { MinValue = 5m, MaxValue = 15m, Color="#50ccaa", CssClass="pmFair" },
                        new RegionDefinition { MinValue = 15, MaxValue = 50, Color="#efe641", CssClass="pmModerate" },
                        new RegionDefinition { MinValue = 50, MaxValue = 90, Color="#fe504f", CssClass="pmPoor" },
                        new RegionDefinition { MinValue = 90, MaxValue = 140, Color="#970033", CssClass="pmVeryPoor" },
                        new RegionDefinition { MinValue = 140, MaxValue = null, Color="#7c2180", CssClass="pmExtremelyPoor" },

                    }
                },
                {
                    "4",
                    new[]
                    {
                        new RegionDefinition { MinValue = null, MaxValue = null, },
                    }
                },
                {
                    "10",
                    new[]
                    {
                        new RegionDefinition { MinValue = null, MaxValue = 15m, Color="#50f0e6", CssClass="pmGood" },
                        new RegionDefinition { MinValue = 15m, MaxValue = 45m, Color="#50ccaa", CssClass="pmFair" },
                        new RegionDefinition { MinValue = 45, MaxValue = 120, Color="#efe641", CssClass="pmModerate" },
                        new RegionDefinition { MinValue = 120, MaxValue = 160, Color="#fe504f", CssClass="pmPoor" },
                        new RegionDefinition { MinValue = 160, MaxValue = 180, Color="#970033", CssClass="pmVeryPoor" },
                        new RegionDefinition { MinValue = 180, MaxValue = null, Color="#7c2180", CssClass="pmExtremelyPoor" },

                    }
                },
            };

        /// <summary>
        /// Used in place of the SoilWaterContent regions when useAlternative is set and no sensor
        /// port is given. It overrides even the alternative SoilWaterContent region with MaxValue
        /// 55.
        /// </summary>
        internal static readonly RegionDefinition[] ValueRegionDefinitionsSoilWaterContentSum =
            new[]
            {
                new RegionDefinition
                {
                    MinValue = 0,
                    MaxValue = null,
                    CssClass = "blue",
                },
            };

        /// <summary>
        /// Positional arguments fill MinValue, MaxValue, ValueRange and RoundingStep, then
        /// MinPadding, MaxPadding, MinPaddingFraction and MaxPaddingFraction. For Precipitation,
        /// (0, null, 5, 1, 0, 1, null, null) sets MinValue 0, ValueRange 5, RoundingStep 1,
        /// MinPadding 0 and MaxPadding 1, which makes it the only entry with padding. A measure
        /// with no key here leaves Range null in base mode.
        /// </summary>
        internal static readonly Dictionary<MeasureType, RangeDefinition> Ranges =
            new Dictionary<MeasureType, RangeDefinition>
            {
                {MeasureType.BatteryVoltage, new RangeDefinition(0, null, 15, null)},
                {MeasureType.SolarPanelVoltage, new RangeDefinition(0, null, 24, null)},
                {MeasureType.WindDirection, new RangeDefinition(null, null, null, null)},
                {MeasureType.LeafWetness, new RangeDefinition(0, 100, null, null)},
                {MeasureType.AirHumidity, new RangeDefinition(0, 100, null, null)},
                {MeasureType.AirPressure, new RangeDefinition(null, null, 20, null)},
                {MeasureType.AirTemperature, new RangeDefinition(null, null, 20, null)},
                {MeasureType.DewPoint, new RangeDefinition(null, null, 20, null)},
                {MeasureType.HeatIndex, new RangeDefinition(null, null, 20, null)},
                {MeasureType.RadiantTemperature, new RangeDefinition(null, null, 20, null)},
                {MeasureType.WetBulb, new RangeDefinition(null, null, 20, null)},

                {MeasureType.WindChill, new RangeDefinition(0, null, 5, null)},
                {MeasureType.Precipitation, new RangeDefinition(0, null, 5, 1, 0, 1, null, null)},
                {MeasureType.PrecipitationProbability, new RangeDefinition(null, null, null, null)},
                {MeasureType.WindSpeed, new RangeDefinition(0, null, 5, null)},
                {MeasureType.EarthHumidity, new RangeDefinition(0, 100, null, null)},
                {MeasureType.EarthTemperature, new RangeDefinition(null, null, 10, null)},
                {MeasureType.SoilSalinity, new RangeDefinition(null, null, 250, null)},
                {MeasureType.SoilWaterContent, new RangeDefinition(null, null, 5, null)},
                {MeasureType.Lightness, new RangeDefinition(null, null, null, null)},
                {MeasureType.WeatherCondition, new RangeDefinition(null, null, null, null)},
                {MeasureType.SolarRadiation, new RangeDefinition(0, 1050, null, null)},
                {MeasureType.Evapotranspiration, new RangeDefinition(0, null, 1, null)},
                {MeasureType.SolarEnergy, new RangeDefinition(0, null, 1, null)},
                {MeasureType.SunshineDuration, new RangeDefinition(0, null, 1, null)},
                {MeasureType.ParticulateMatterSize, new RangeDefinition(0, null, 2, null)},
                {MeasureType.ParticulateMatterConcentration, new RangeDefinition(0, null, 3, null)},
                {MeasureType.ChemicalSubstranceConcentration, new RangeDefinition(null, null, 20, null)},
                {MeasureType.HydrostaticLevel, new RangeDefinition(null, null, 1, null)},
                {MeasureType.WaterTemperature, new RangeDefinition(null, null, 10, null)},
            };

        /// <summary>
        /// Overrides single entries of Ranges only when useAlternative is true. For example,
        /// WindDirection goes from no bounds to 0..360, and SoilWaterContent goes from ValueRange 5
        /// to the fixed bounds 0..55.
        /// </summary>
        internal static readonly Dictionary<MeasureType, RangeDefinition> Ranges_Alternative =
            new Dictionary<MeasureType, RangeDefinition>
            {
                {MeasureType.SoilWaterContent, new RangeDefinition(0, 55, null, null) },
                {MeasureType.WindDirection, new RangeDefinition(0, 360, null, null) },
                {MeasureType.PrecipitationProbability, new RangeDefinition(0, 100, null, null) },
                {MeasureType.HydrostaticLevel, new RangeDefinition(0, null, 1, null) },

            };
        /// <summary>
        /// Applied together with ValueRegionDefinitionsSoilWaterContentSum in the same port-less
        /// SoilWaterContent case. It sets only ValueRange 5, with no MinValue or MaxValue.
        /// </summary>
        internal static readonly RangeDefinition RangeSoilWaterContentSum = new RangeDefinition(
            null,
            null,
            5,
            null);

        /// <summary>
        /// The constructor and GetColor index these lists differently. For AirTemperature and
        /// AirHumidity, slots 0, 1 and 2 are picked by aggregation method. For other measures the
        /// sensor port is the index, and it wraps to 0 when out of range. Measures without a key
        /// get no Color from the constructor and null from GetColor.
        /// </summary>
        internal static readonly Dictionary<MeasureType, string[]> Colors =
            new Dictionary<MeasureType, string[]>
            {
                {
                    MeasureType.EarthHumidity,
                    new[]
                    {
                        "#98df8a",
                        "#aec7e8",
                        "#c5b0d5",
                        "#ffbb78"
                    }
                },
                {
                    MeasureType.EarthTemperature,
                    new[]
                    {
                        "#c7e9c0",
                        "#a1d99b",
                        "#74c476",
                        "#31a354",
                        "#c6dbef",
                        "#9ecae1",
                        "#6baed6",
                        "#3182bd",
                        "#dadaeb",
                        "#bcbddc",
                        "#9e9ac8",
                        "#756bb1",
                    }
                },
                {
                    MeasureType.SoilSalinity,
                    new[]
                    {
                        "#c7e9c0",
                        "#a1d99b",
                        "#74c476",
                        "#31a354",
                        "#c6dbef",
                        "#9ecae1",
                        "#6baed6",
                        "#3182bd",
                        "#dadaeb",
                        "#bcbddc",
                        "#9e9ac8",
                        "#756bb1",
                    }
                },
                {
                    MeasureType.SoilWaterContent,
                    new[]
                    {
                        "#c7e9c0",
                        "#a1d99b",
                        "#74c476",
                        "#31a354",
                        "#c6dbef",
                        "#9ecae1",
                        "#6baed6",
                        "#3182bd",
                        "#dadaeb",
                        "#bcbddc",
                        "#9e9ac8",
                        "#756bb1",
                    }
                },
                {
                    MeasureType.AirTemperature,
                    new[]
                    {
                        "#98df8a",
                        "#ffbb78",
                        "#aec7e8",
                    }
                },
                {
                    MeasureType.AirHumidity,
                    new[]
                    {
                        "#98df8a",
                        "#aec7e8",
                        "#ffbb78",
                    }
                },
                { MeasureType.WetBulb, new[] { "#45abd9" } },
                {
                    MeasureType.Precipitation,
                    new[]
                    {
                        "#3182bd",
                        "#9ecae1",
                    }
                },
                { MeasureType.PrecipitationProbability, new[] { "#9ecae1" } },
                { MeasureType.ParticulateMatterSize, new[] { "#8f8d8e" } },
                { MeasureType.ParticulateMatterConcentration, new[] { "#8f8d8e" } },
                { MeasureType.ChemicalSubstranceConcentration, new[] { "#f48d1c" } },
            };

        /// <summary>
        /// Static lookup that needs no instance. A null aggregationMethod, or a list with only one
        /// colour, returns the first entry. Max returns the second and Min the third, but Min on a
        /// two-entry list such as Precipitation returns null through FirstOrDefault. Any other
        /// method falls through to the first entry.
        /// </summary>
        public static string GetColor(MeasureType measureType, AggregationMethod? aggregationMethod = default)
        {
            if (Colors.ContainsKey(measureType))
            {
                var colors = Colors[measureType];
                // The default of a nullable enum is null, so this test only checks that a method
                // was passed. Skip(1).Any() requires at least two colours.
                if (aggregationMethod != default && colors.Skip(1).Any())
                {
                    switch (aggregationMethod)
                    {
                        case Models.Enum.AggregationMethod.Min:
                            return colors.Skip(2).FirstOrDefault();
                        case Models.Enum.AggregationMethod.Max:
                            return colors.Skip(1).FirstOrDefault();
                    }
                }
                // First() is safe because every list in Colors has at least one entry.
                return colors.First();
            }
            // A measure with no colour list returns null rather than throwing.
            return null;
        }

        /// <summary>
        /// Both constructors set this from Type, appending ":" and the port when a port is given.
        /// For example, AirTemperature on port 2 gives "AirTemperature:2".
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Comes from C3DataPoint.GetPropertyCode, fed the same measure, method, port and trait
        /// that the data points use.
        /// </summary>
        public string Code { get; set; }
        public string Type { get; set; }
        public string AggregationInterval { get; set; }
        public string AggregationMethod { get; set; }
        public string Meta { get; set; }
        public string Axis { get; set; }
        public string AxisTitle { get; set; }
        public string Color { get; set; }
        public string Fill { get; set; }
        public string Stroke { get; set; }
        /// <summary>
        /// Holds property codes of related series. It is set only by the second constructor, so an
        /// instance from the first constructor leaves it null.
        /// </summary>
        public string[] Children { get; set; }
        /// <summary>
        /// Settable only inside this class, and both constructors assign it from their isForecasted
        /// argument.
        /// </summary>
        public bool IsForecasted { get; private set; }
        public string ChartType { get; set; }
        public decimal? IntervalOffset { get; set; }
        public decimal? BarWidth { get; set; }
        public string AreaY0 { get; set; }
        public string AreaY1 { get; set; }
        public int? AreaFillSign { get; set; }
        /// <summary>
        /// The second constructor fills this from Ranges, Ranges_Alternative or
        /// RangeSoilWaterContentSum. The object is shared, not copied.
        /// </summary>
        public RangeDefinition Range { get; set; }
        /// <summary>
        /// Refers directly to a static array, so editing an element changes the regions of every
        /// later definition for that measure.
        /// </summary>
        public RegionDefinition[] ValueRegions { get; set; }
        public string SortKey { get; set; }
        public string CssLookupKey { get; set; }
        public string TransformLookupKey { get; set; }
        public string TitleLookupKey { get; set; }
        public string TitleLookupDependency { get; set; }
        public string ValueLookupKey { get; set; }
        public string ValueTooltipTemplate { get; set; }
        public bool LimitAxisTicks { get; set; }
        public bool NoTooltip { get; set; }
        public bool NoFloatLabel { get; set; }
        public bool ConnectLine { get; set; }
        public bool InvertAxis { get; set; }
        public string ElementKey { get; set; }
        public string SourceID { get; set; }
        public string[] Sources { get; set; }

        /// <summary>
        /// Lighter path for a series known only by a string key. Type and Name use the key as
        /// given, and ChartType is the enum's name. Range, ValueRegions, Children and Color are not
        /// assigned here and stay null.
        /// </summary>
        public C3DataPointDefinition(string measureTypeKey, Models.Chart.ChartType chartType, AggregationInterval aggregationInterval, AggregationMethod aggregationMethod,
            int? sensorPort = default, string sensorTrait = null, string metadata = null, string axis = null, bool isForecasted = false, decimal? barWidth = default, decimal? intervalOffset = default)
        {
            Type = measureTypeKey;
            ChartType = chartType.ToString();

            AggregationInterval = aggregationInterval.ToString();
            AggregationMethod = aggregationMethod.ToString();
            Meta = metadata;

            Axis = axis;

            Name = Type;
            // A null port leaves Name equal to the type key, and a port of 0 still appends ":0".
            if (sensorPort != null)
                Name += ":" + sensorPort;

            Code = C3DataPoint.GetPropertyCode(measureTypeKey, aggregationMethod, sensorPort, sensorTrait);

            IsForecasted = isForecasted;
            BarWidth = barWidth;
            IntervalOffset = intervalOffset;
        }
        
        /// <summary>
        /// Resolves everything from the measure in a fixed order: chart type, range, value regions,
        /// the port-less SoilWaterContent override, code, children, then colour. Later steps
        /// overwrite earlier ones, so the SoilWaterContent override must come after both the range
        /// and region lookups.
        /// </summary>
        public C3DataPointDefinition(MeasureType measure, AggregationInterval aggregationInterval, AggregationMethod aggregationMethod,
            int? sensorPort, string sensorTrait, string metadata, string axis, bool isForecasted, bool useAlternative = false, decimal? barWidth = default, decimal? intervalOffset = default)
        {

            ChartType chartType;
            // WindDirection and PrecipitationProbability show as text unless useAlternative is
            // set, and then they become lines. Any measure not listed, such as WindSpeed or
            // BatteryVoltage, becomes area.
            switch (measure)
            {
                case MeasureType.AirTemperature:
                case MeasureType.AirHumidity:
                case MeasureType.EarthHumidity:
                case MeasureType.EarthTemperature:
                case MeasureType.SoilWaterContent:
                case MeasureType.SoilSalinity:
                case MeasureType.ChemicalSubstranceConcentration:
                case MeasureType.WetBulb:
                case MeasureType.HeatIndex:
                    chartType = Models.Chart.ChartType.line;
                    break;
                case MeasureType.SunshineDuration:
                case MeasureType.SolarEnergy:
                case MeasureType.Precipitation:
                case MeasureType.Evapotranspiration:
                    chartType = Models.Chart.ChartType.bar;
                    break;
                case MeasureType.WindDirection:
                case MeasureType.PrecipitationProbability:
                    chartType = useAlternative ? Models.Chart.ChartType.line : Models.Chart.ChartType.text;
                    break;
                default:
                    chartType = Models.Chart.ChartType.area;
                    break;
            }

            // TryGetValue leaves range null when the measure has no key, so missing measures end
            // with a null Range instead of throwing.
            Ranges.TryGetValue(measure, out var range);

            if (useAlternative)
            {
                if (Ranges_Alternative.TryGetValue(measure, out var alternarive))
                    range = alternarive;
            }
            Range = range;

            // Same pattern as the ranges: a base lookup that may give null, then an alternative
            // override.
            ValueRegionDefinitions.TryGetValue(measure, out var valueRegions);

            if (useAlternative)
            {
                if (ValueRegionDefinitions_Alternative.TryGetValue(measure, out var alternative))
                    valueRegions = alternative;

                // ParticulateMatterConcentration has no key in either MeasureType region table. In
                // alternative mode its regions come only from the sensor trait lookup, and in base
                // mode they stay null.
                if (measure == MeasureType.ParticulateMatterConcentration)
                    valueRegions = ValueRegionDefinitions_Particulates_EAQI[sensorTrait];
            }
            ValueRegions = valueRegions;

            // A null sensorPort is the only trigger, so a SoilWaterContent series with any port
            // keeps the alternative range of 0..55 and the single region up to 55.
            if (useAlternative && measure == MeasureType.SoilWaterContent && sensorPort == null)
            {
                Range = RangeSoilWaterContentSum;
                ValueRegions = ValueRegionDefinitionsSoilWaterContentSum;
            }

            var code = C3DataPoint.GetPropertyCode(measure, aggregationMethod, sensorPort, sensorTrait);

            // Precipitation always links to PrecipitationProbability with Max, whatever
            // aggregationMethod was passed in. WindSpeed links to WindDirection with the caller's
            // method. Neither child code gets the sensor port or trait. Every other measure gets
            // an empty array, not null.
            string[] children;
            switch (measure)
            {
                case MeasureType.Precipitation:
                    children = new[]
                    {
                        C3DataPoint.GetPropertyCode(MeasureType.PrecipitationProbability, Models.Enum.AggregationMethod.Max),
                    };
                    break;
                case MeasureType.WindSpeed:
                    children = new[]
                    {
                        C3DataPoint.GetPropertyCode(MeasureType.WindDirection, aggregationMethod),
                    };
                    break;
                default:
                    children = new string[0];
                    break;
            }

            AggregationInterval = aggregationInterval.ToString();
            AggregationMethod = aggregationMethod.ToString();
            Meta = metadata;

            Axis = axis;

            // Type is the enum's name here, while the first constructor keeps the caller's raw
            // string.
            Type = measure.ToString();
            Name = Type;
            if (sensorPort != null)
                Name += ":" + sensorPort;
            Code = code;
            Children = children;
            ChartType = chartType.ToString();

            IsForecasted = isForecasted;

            if (Colors.ContainsKey(measure))
            {
                // Both measures have exactly three colours, so index 2 is always in range. Average
                // gives 0 and Max gives 1. Min, and any other method, gives 2.
                if (measure == MeasureType.AirTemperature || measure == MeasureType.AirHumidity)
                {
                    var colorIndex = aggregationMethod == Models.Enum.AggregationMethod.Average
                        ? 0
                        : aggregationMethod == Models.Enum.AggregationMethod.Max
                            ? 1
                            : 2;
                    Color = Colors[measure][colorIndex];
                }
                else
                {
                    // The port doubles as a colour index so that sensors on different ports get
                    // different colours. For example, EarthTemperature on port 3 gets entry 3,
                    // while port 12 is not below the length of 12 and falls back to entry 0. A
                    // null port uses entry 0.
                    var index = sensorPort ?? 0;
                    if (Colors[measure].Length <= index)
                        index = 0;
                    Color = Colors[measure][index];
                }
            }
            BarWidth = barWidth;
            IntervalOffset = intervalOffset;
        }

        /// <summary>
        /// Mutable, and its instances live in the static tables, so it is shared by every series
        /// that uses them. In the shown tables a null MinValue appears only on the first region of
        /// a list and a null MaxValue only on the last, apart from the particulate "1" and "4"
        /// entries with both bounds null.
        /// </summary>
        public class RegionDefinition
        {
            public decimal? MaxValue { get; set; }
            public decimal? MinValue { get; set; }
            public string Color { get; set; }
            public string CssClass { get; set; }
            public string Id { get; set; }
            public decimal? Opacity { get; set; }
        }

        /// <summary>
        /// Immutable: every value is fixed by the constructor through get-only properties, so
        /// sharing one instance across series cannot change it.
        /// </summary>
        public class RangeDefinition
        {
            public decimal? MinValue { get; }
            public decimal? MaxValue { get; }
            public decimal? MinPadding { get; }
            public decimal? MaxPadding { get; }
            public decimal? MinPaddingFraction { get; }
            public decimal? MaxPaddingFraction { get; }
            public decimal? ValueRange { get; }
            public decimal? RoundingStep { get; }

            /// <summary>
            /// Only the first three parameters are required, and every later one defaults to null.
            /// Arguments map one-to-one onto the properties.
            /// </summary>
            public RangeDefinition(decimal? minValue, decimal? maxValue, decimal? valueRange, decimal? roundingStep = null, decimal? minPadding = default,
                decimal? maxPadding = default, decimal? minPaddingFraction = default, decimal? maxPaddingFraction = default)
            {
                MinValue = minValue;
                MaxValue = maxValue;
                ValueRange = valueRange;
                RoundingStep = roundingStep;
                MinPadding = minPadding;
                MaxPadding = maxPadding;
                MinPaddingFraction = minPaddingFraction;
                MaxPaddingFraction = maxPaddingFraction;
            }
        }
    }
}
