/*
 * Common base of the command responses, holding the command name, its output and a nullable ID;
 * each shown subclass adds its own Input.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiCommandResponse
    {
        [JsonProperty("commandName")]
        public string CommandName { get; set; }
        [JsonProperty("output")]
        public ApiCommandOutput Output { get; set; }
        [JsonProperty("id")]
        public int? ID { get; set; }
    }
}
