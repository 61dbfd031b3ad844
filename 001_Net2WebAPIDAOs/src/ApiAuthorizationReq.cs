/*
 * Holds login fields for an authorization request, with each property mapped to a lowercase or
 * snake_case JSON key such as grant_type.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiAuthorizationReq
    {
        [JsonProperty("username")]
        public string UserName { get; set; }
        [JsonProperty("password")]
        public string Password { get; set; }
        [JsonProperty("grant_type")]
        public string GrantType { get; set; }
        [JsonProperty("client_id")]
        public string ClientID { get; set; }
    }
}
