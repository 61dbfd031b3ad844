/*
 * Command input holding an ACU address and a reader ID, serialized as acuAddress and readerId.
 */
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiCommandFlash
    {
        [JsonProperty("acuAddress")]
        public int? ACUAddress { get; set; }
        [JsonProperty("readerId")]
        public int? ReaderID { get; set; }
    }
}
