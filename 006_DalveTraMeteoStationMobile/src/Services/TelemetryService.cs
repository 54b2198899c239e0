/*
 * Sends error, navigation and inspection telemetry records to the server, each as a POST through
 * the base service using the token given at construction, with the post results discarded.
 */
using System;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Services
{
    internal class TelemetryService : BaseService
    {
        public TelemetryService(string token) : base(token)
        {
        }

        public async Task Error(Web.Models.Telemetry.Error error)
        {
            await PostAsync(Urls.Telemetry_Error, error);
        }

        public async Task Navigation(Web.Models.Telemetry.Navigation navigation)
        {
            await PostAsync(Urls.Telemetry_Navigation, navigation);
        }

        public async Task Inspection(Web.Models.Telemetry.Inspection inspection)
        {
            await PostAsync(Urls.Telemetry_Inspection, inspection);
        }
    }
}
