/*
 * PlantDevelopmentStageModel describes one numbered plant development stage with an optional range
 * of stages and a display title. Create pairs each stage number with the first range that contains
 * it and lazily yields one model per stage. The title comes from the range, then the supplied
 * text, then a localized name resource keyed by the stage number. GetStages runs this over the
 * default stages and ranges from DevelopmentStageResponse.
 */
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Web.Models.Nitro;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.Models
{
    using Nitro = DalveTra.MeteoStation.Localization.Text.Nitro;
    public class PlantDevelopmentStageModel
    {
        private string title;

        public PlantDevelopmentStageModel(byte stage, string title = null, DevelopmentStageRange? range = null)
        {
            Stage = stage;
            Title = title;
            Range = range;
        }

        /// <summary>
        /// Deferred by yield, so the ranges are scanned again for each stage on every enumeration.
        /// </summary>
        public static IEnumerable<PlantDevelopmentStageModel> Create(
            IDictionary<byte, string> stages, IEnumerable<DevelopmentStageRange> ranges)
        {
            foreach (var stage in stages)
            {
                var rangeValues = ranges.Where(z => z.Contains(stage.Key));
                if (rangeValues.Any())
                {
                    // If ranges overlap, only the first matching one is used.
                    var range = rangeValues.First();
                    yield return new PlantDevelopmentStageModel(
                        stage.Key,
                        range.Title ?? stage.Value,
                        range);
                }
                else
                {
                    yield return new PlantDevelopmentStageModel(stage.Key, stage.Value);
                }
            }
        }

        public byte Stage { get; private set; }

        /// <summary>
        /// The stage is padded to two digits, so stage 5 reads DevelopmentStageGDDNU05.
        /// </summary>
        public string Name => Nitro.ResourceManager.GetString($"DevelopmentStageGDDNU{Stage:00}");

        public DevelopmentStageRange? Range { get; private set; }

        /// <summary>
        /// Shows "Start-End" for a ranged stage, otherwise the bare stage number.
        /// </summary>
        public string RangeTitle => Range.HasValue ? $"{Range.Value.Start}-{Range.Value.End}" : Stage.ToString();

        public string Title
        {
            get => title ?? Name;
            set => title = value;
        }

        public static IEnumerable<PlantDevelopmentStageModel> GetStages() => 
            Create(DevelopmentStageResponse.DefaultStages.ToDictionary(x => x, x => (string)null), DevelopmentStageResponse.DefaultRanges);
    }
}
