/*
 * Creates the card for a probe map marker, copying its pending flag, a title derived from the
 * probe location's field, and a nitrogen reading taken from the marker's active recommendation.
 */
using DalveTra.MeteoStation.Mobile.UI.Nitro.Map;

namespace DalveTra.MeteoStation.Mobile.Models.Probe
{
    public class ProbeCardModel
    {
        public bool IsPending { get; set; } = false;
        public string LocationName { get; set; }
        public ProbeMeasureModel Nitrogen { get; set; }

        public static ProbeCardModel FromProbeLocation(ProbeMarker marker)
        {
            if (marker == null)
            {
                return null;
            }

            ProbeCardModel model = new ProbeCardModel
            {
                IsPending = marker.IsPending,
                LocationName = ProbeMeasureModel.GetFieldTitle(marker.ProbeLocation?.Field)
            };

            // Without an active recommendation, Nitrogen stays null.
            if (marker.ActiveRecommendation != null)
            {
                model.Nitrogen = ProbeMeasureModel.FromRecommendation(marker.ActiveRecommendation);
            }

            return model;
        }
    }
}
