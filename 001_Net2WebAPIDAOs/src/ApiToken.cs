/*
 * Token record: a numeric ID, type and value strings, and a nullable isLost flag; the token value
 * is kept as a string.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiToken
    {
        [JsonProperty("id")]
        public int? ID { get; set; }
        [JsonProperty("tokenType")]
        public string TokenType { get; set; }
        [JsonProperty("tokenValue")]
        public string TokenValue { get; set; }
        [JsonProperty("isLost")]
        public bool? IsLost { get; set; }        
    }
}
