/*
 * Receives the access token string from the JSON key access_token.
 */
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiMFAAccessTokenResp
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
    }
}
