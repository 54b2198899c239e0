using DalveTra.MeteoStation.Web.Models.Nitro;

namespace DalveTra.MeteoStation.Mobile.Models.Probe
{
    /// <summary>
    /// The nitrogen amount a query returned, with the server's message. Without a query result
    /// (offline) it carries only a message.
    /// </summary>
    public class RecommendationModel
    {
        public double? Value { get; set; }

        public string Message { get; set; }

        public RecommendationModel()
        {
        }

        public RecommendationModel(NitrogenRecommendation recommendation)
        {
            Value = recommendation.Value;
            Message = recommendation.Message;
        }
    }
}
