/*
 * Reads, switches and edits a device's remote outputs, addressing the device either by
 * serial-number string or by integer id, and returns only each call's payload.
 */
using DalveTra.MeteoStation.Web.Models.RemoteControl;

namespace DalveTra.MeteoStation.Mobile.Services
{
    internal class RemoteControlService : BaseService
    {
        public RemoteControlService(string token) : base(token)
        {
            // Replaces the inherited cacheExpiration with three seconds for every instance of this
            // service.
            cacheExpiration = TimeSpan.FromSeconds(3);
        }

        public async Task<OutputReport?> Get(string id)
        {
            var status = await GetAsync<OutputReport>(Urls.Remote_OutputSerialNumber, id);
            return status.Data;
        }

        /// <summary>
        /// Posts the string-keyed map of nullable switch values for the device and returns the
        /// report from the reply, or null.
        /// </summary>
        public async Task<OutputReport?> Set(string id, Dictionary<string, bool?> model)
        {
            var result = await PostAsync<OutputReport>(Urls.Remote_OutputSerialNumber, id, model);
            return result.Data;
        }

        public async Task<OutputReport?> Get(int id)
        {
            var status = await GetAsync<OutputReport>(Urls.Remote_Output, id);
            return status.Data;
        }

        public async Task<OutputReport?> Set(int id, Dictionary<string, bool?> model)
        {
            var result = await PostAsync<OutputReport>(Urls.Remote_Output, id, model);
            return result.Data;
        }

        /// <summary>
        /// Posts the whole list of output definitions for the device and returns the list the
        /// server sends back, or null.
        /// </summary>
        public async Task<IEnumerable<OutputModel>?> Edit(int id, IEnumerable<OutputModel> model)
        {
            var result = await PostAsync<IEnumerable<OutputModel>>(Urls.Remote_Edit, id, model);
            return result.Data;
        }
        public async Task<OutputReport?> History(int id)
        {
            var status = await GetAsync<OutputReport>(Urls.Remote_History, id);
            return status.Data;
        }
    }
}
