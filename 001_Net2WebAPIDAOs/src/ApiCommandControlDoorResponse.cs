/*
 * Command response carrying the control-door input under the JSON key input.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiCommandControlDoorResponse : ApiCommandResponse
    {
        [JsonProperty("input")]
        public ApiCommandControlDoor Input { get; set; }
    }
}
