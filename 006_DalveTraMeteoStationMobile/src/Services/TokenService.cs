/*
 * Logs the app in with the installation token from IdentityServiceHelper. It form-encodes the
 * token as the password of a password grant, posts it to the token URL, and on success passes the
 * access token to UpdateToken.
 */
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Platform;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace DalveTra.MeteoStation.Mobile.Services
{
    internal class TokenService : BaseService
    {
        internal virtual async Task<StatusModel<TokenModel>> Login()
        {
            var installationMetadata = await IdentityServiceHelper.GetInstallationTokenAsync();

            var content = new FormUrlEncodedContent(
                new Dictionary<string, string>
                {
                    { "password", installationMetadata },
                    { "grant_type", "password" }
                });

            var response = await GetResultAsync<TokenModel>(client.PostAsync(Urls.Token, content), false);

            // The token is stored only on success; a failed response is returned as is, and
            // TokenServiceHelper checks Success and Data itself.
            if (response.Success)
                UpdateToken(response.Data.AccessToken);

            return response;
        }
    }
}
