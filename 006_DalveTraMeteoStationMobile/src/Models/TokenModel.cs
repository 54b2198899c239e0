using Newtonsoft.Json;

namespace DalveTra.MeteoStation.Mobile.Models
{
    /// <summary>
    /// The answer of the Token endpoint (password grant): the bearer token and its lifetime in
    /// seconds. IsInstallationTokenInvalid is set by BaseService when the endpoint rejects the
    /// installation token.
    /// </summary>
    public class TokenModel
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("expires_in")]
        public double ExpiresIn { get; set; }

        [JsonIgnore]
        public bool IsInstallationTokenInvalid { get; set; }
    }
}
