/*
 * Key and value pair mapping a token type name to a nullable integer.
 */
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiTokenType
    {
        [JsonProperty("key")]
        public string Key { get; set; }
        [JsonProperty("value")]
        public int? Value { get; set; }
    }
}
