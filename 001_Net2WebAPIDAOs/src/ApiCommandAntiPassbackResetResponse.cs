/*
 * Extends the common command response with the reset command's input, keyed input in JSON.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiCommandAntiPassbackResetResponse : ApiCommandResponse
    {
        [JsonProperty("input")]
        public ApiCommandAntiPassbackReset Input { get; set; }
    }
}
