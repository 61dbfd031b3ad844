/*
 * Token request body whose JSON keys use snake_case: grant_type, client_id and challenge_token,
 * set from GrantType, ClientID and ChallengeToken.
 */
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiMFAAccessTokenReq
    {        
        [JsonProperty("grant_type")]
        public string GrantType { get; set; }
        [JsonProperty("client_id")]
        public string ClientID { get; set; }
        [JsonProperty("challenge_token")]
        public string ChallengeToken { get; set; }        
    }
}
