/*
 * Command response carrying the lockdown input under the JSON key input.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiCommandControlLockdownResponse : ApiCommandResponse
    {
        [JsonProperty("input")]
        public ApiCommandControlLockdown Input { get; set; }
    }
}
