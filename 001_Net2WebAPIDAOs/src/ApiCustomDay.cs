/*
 * Adds a nullable date, a sendToACU flag, a customDayTypeID and a repeated flag to the inherited
 * ApiNameId members.
 */
using System;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiCustomDay : ApiNameId
    {
        [JsonProperty("date")]
        public DateTime? Date { get; set; }

        [JsonProperty("sendToACU")]
        public bool? SendToACU { get; set; }

        [JsonProperty("customDayTypeID")]
        public int? CustomDayTypeID { get; set; }

        [JsonProperty("repeated")]
        public bool? Repeated { get; set; }
    }
}
