/*
 * Request pairing a challenge token with a code string, keyed challengeToken and code.
 */
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiMFAChallengeCodeReq
    {
        [JsonProperty("challengeToken")]
        public string ChallengeToken { get; set; }
        [JsonProperty("code")]
        public string Code { get; set; }
    }
}
