/*
 * Two optional flags whose unset values CoalesceDefault fills in: RecalculateProbes becomes true
 * and RecalculateStages false.
 */
namespace DalveTra.MeteoStation.Web.Models.Nitro
{
    public class NitrogenRecommendationRequestOptions
    {
        public bool? RecalculateProbes { get; set; }
        public bool? RecalculateStages { get; set; }

        public NitrogenRecommendationRequestOptions CoalesceDefault()
        {
            this.RecalculateProbes = this.RecalculateProbes ?? true;
            this.RecalculateStages = this.RecalculateStages ?? false;
            return this;
        }

        /// <summary>
        /// Creates a new instance for null; otherwise it changes and returns the same object that
        /// was passed in.
        /// </summary>
        public static NitrogenRecommendationRequestOptions CoalesceOrDefault(NitrogenRecommendationRequestOptions options)
        {
            return (options ?? new NitrogenRecommendationRequestOptions()).CoalesceDefault();
        }
    }
}
