/*
 * Result holding one nullable flag, keyed set, for a temporary-access update.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiSetTemporaryAccessResponse
    {
        [JsonProperty("set")]
        public bool? Set { get; set; }
    }
}
