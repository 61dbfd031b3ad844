/*
 * Command input with one nullable flag, serialized as lockdown, so a null value stays distinct
 * from false.
 */
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiCommandControlLockdown
    {
        [JsonProperty("lockdown")]
        public bool? Lockdown { get; set; }
    }
}
