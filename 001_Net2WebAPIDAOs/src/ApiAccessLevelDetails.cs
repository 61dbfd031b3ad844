/*
 * JSON data shapes for an access level: inherited id and name, plus detail rows each pairing an
 * area with a timezone.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiAccessLevelDetail
    {
        [JsonProperty("areaID")]
        public int? AreaID { get; set; }

        [JsonProperty("timezoneID")]
        public int? TimezoneID { get; set; }
    }

    public class ApiAccessLevelDetails : ApiNameId
    {
        [JsonProperty("detailRows")]
        public List<ApiAccessLevelDetail> Details { get; set; }
    }
}
