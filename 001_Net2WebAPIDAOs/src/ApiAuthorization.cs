using System;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    /// <summary>
    /// Token answer to a login; JSON names follow the server's token response fields.
    /// </summary>
    public class ApiAuthorization
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
        [JsonProperty("token_type")]
        public string TokenType { get; set; }
        [JsonProperty(".expires")]
        public DateTime? ExpiryDatetime { get; set; }
    }
}
