/*
 * Carries the input for a nitrogen recommendation: probe readings and their source, crop, variety,
 * development stage, seeding date, minimum yield, area, fertilizer and options, plus optional IDs
 * for a field and an existing recommendation.
 */
using System;
using System.Collections.Generic;

namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    using DalveTra.MeteoStation.Web.Models.Enum;

    public class NitrogenRecommendationRequest
    {
        public string ID { get; set; }
        public int? FieldID { get; set; }
        public int? RecommendationID { get; set; }
        public string Type { get; set; }
        public ChlorophyllDeviceManufacturer? SourceType { get; set; }
        public string SourceID { get; set; }
        public IEnumerable<ProbeReading> Readings { get; set; }
        public string Name { get; set; }
        public CropType? Crop { get; set; }
        public CropVariety? Variety { get; set; }
        public string VarietyName { get; set; }
        public byte? DevelopmentStage { get; set; }
        public DateTime? SeedingDate { get; set; }
        public double? MinimumYield { get; set; }
        public double? Area { get; set; }
        public FertilizerDefinition Fertilizer { get; set; }
        public bool HasAssociatedRecommendation
        {
            // Null and 0 both count as no associated recommendation; any other value, including a
            // negative one, counts as associated.
            get => this.RecommendationID != null && this.RecommendationID != 0;
        }
        public NitrogenRecommendationRequestOptions Options { get; set; }
    }
}
