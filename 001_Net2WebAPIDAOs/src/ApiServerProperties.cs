/*
 * Server settings: the lcid value as a string in LanguageID, plus PIN length and inactive session
 * timeout as integers that may be null.
 */
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiServerProperties
    {
		[JsonProperty("lcid")]
        public string LanguageID { get; set; }
        [JsonProperty("pinLength")]
        public int? PINLength { get; set; }
        [JsonProperty("inactiveSessionTimeout")]
        public int? InactiveSessionTimeout { get; set; }
    }
}
