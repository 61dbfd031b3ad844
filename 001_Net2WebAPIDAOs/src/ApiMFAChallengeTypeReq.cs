/*
 * Request pairing a challenge token with the chosen challenge type, keyed challengeToken and
 * challengeType.
 */
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiMFAChallengeTypeReq
    {
        [JsonProperty("challengeToken")]
        public string ChallengeToken { get; set; }
        [JsonProperty("challengeType")]
        public string ChallengeType { get; set; }
    }
}
