/*
 * Challenge data with an error string, the list of challenge type names and a challenge token;
 * ApiMFAException carries one of these alongside the HTTP status.
 */
using System.Collections.Generic;
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiMFAChallenge
    {
        [JsonProperty("error")]
        public string Error { get; set; }
        [JsonProperty("userChallengeTypes")]
        public List<string> UserChallengeTypes { get; set; }
        [JsonProperty("userChallengeToken")]
        public string UserChallengeToken { get; set; }
    }
}
