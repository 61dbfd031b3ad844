/*
 * Command response carrying the plain door command input under the key input.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiCommandDoorResponse : ApiCommandResponse
    {
        [JsonProperty("input")]
        public ApiCommandDoor Input { get; set; }
    }
}
