/*
 * Extends ApiNameId with a numeric type code and a maximum length, both nullable.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiCustomFieldName : ApiNameId
    {
        [JsonProperty("type")]
        public int? Type { get; set; }

        [JsonProperty("maxLength")]
        public int? MaxLength { get; set; }
    }
}
