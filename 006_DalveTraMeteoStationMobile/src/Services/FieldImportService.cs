/*
 * Uploads a shape file stream through the inherited multipart upload, which refreshes the token on
 * 401. Inspect posts the stream alone and returns its fields; Import posts it together with an
 * import request.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Web.Models.ClientUserRequest;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Services
{
    internal class FieldImportService : BaseService
    {
        public FieldImportService(string token) : base(token)
        {
            // This ten-second lifetime applies only to results saved through the inherited cache
            // helpers; neither upload method writes to the cache.
            cacheExpiration = TimeSpan.FromSeconds(10);
        }

        public async Task<StatusModel<IEnumerable<Field>>> Inspect(Stream stream)
        {
            return await UploadAsync<IEnumerable<Field>>(Urls.ImportShape_Inspect, null, stream);
        }

        public async Task<StatusModel> Import(FieldShapeImportRequest request, Stream stream)
        {
            return await UploadAsync<string>(Urls.ImportShape_Import, request, stream);
        }
    }
}
