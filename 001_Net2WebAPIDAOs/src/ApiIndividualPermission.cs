/*
 * The JSON key id fills AreaID, which is paired with a nullable timezone ID.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiIndividualPermission
    {
        [JsonProperty("id")]
        public int? AreaID { get; set; }

        [JsonProperty("timezoneId")]
        public int? TimezoneID { get; set; }
    }
}
