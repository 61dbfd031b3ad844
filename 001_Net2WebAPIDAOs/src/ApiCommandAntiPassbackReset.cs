/*
 * Command input carrying only a user ID, serialized as userId.
 */
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiCommandAntiPassbackReset
    {
        [JsonProperty("userId")]
        public int? UserID { get; set; }
    }
}
