/*
 * Roll call report header: nested area group, creation timestamp and ID, each null when absent
 * from JSON.
 */
using System;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiRollCallReport
    {
        [JsonProperty("areaGroup")]
        public ApiNameId AreaGroup {get; set;}        
        [JsonProperty("dateTimeCreated")]
        public DateTime? DateTimeCreated {get; set;}
        [JsonProperty("id")]
        public int? ID {get; set;}        
    }
}
