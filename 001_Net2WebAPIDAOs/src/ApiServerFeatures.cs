/*
 * Server feature flags; AntiPassbackEnabled reads the JSON key enableAPB, so its C# name and wire
 * name differ. Each flag is nullable, so an absent key gives null rather than false.
 */
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiServerFeatures
    {
        [JsonProperty("rollCallEnabled")]
        public bool? RollCallEnabled { get; set; }        
        [JsonProperty("enableAPB")]
        public bool? AntiPassbackEnabled { get; set; }
        [JsonProperty("securityLockdownEnabled")]
        public bool? SecurityLockdownEnabled { get; set; }
        [JsonProperty("useAdvancedPermissions")]
        public bool? UseAdvancedPermissions { get; set; }
    }
}
